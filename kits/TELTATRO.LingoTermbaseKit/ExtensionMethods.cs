/*
 * Extension methods that read and write TBX termbase data held in XmlNode trees. Most getters find
 * a child by element name plus a fixed "type" attribute value and return its inner text or
 * "target" attribute, giving an empty string when the child is absent. Setters write through the
 * Aquire helpers, and many of them remove the child when given a null or empty value. Language is
 * read from the node that owns "xml:lang", and dates and users come from "transacGrp" groups
 * matched by the text of their "transac" child. The summary methods combine langSets and their
 * tigs into bracketed text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using TELTATRO.CoreKit;
using TELTATRO.XmlKit;
using System.Data.Linq.Mapping;
using System.Data.Linq;
using System.Text.RegularExpressions;
using TELTATRO.SqlKit;

namespace TELTATRO.LingoTermbaseKit {
    public static class ExtensionMethods {

		/// <summary>
		/// Returns the run of digits at the very end of the string, with 0 as the fallback:
		/// "term42" gives 42, "t-0012" matches "0012" and gives 12, and "abc", null or empty all
		/// give 0.
		/// </summary>
		internal static int ExtractID(this string str) {
			if (string.IsNullOrEmpty(str)) {
				return 0;
			}
			Regex idex = new Regex(@"(\d+)$", RegexOptions.Compiled);
			Match m = idex.Match(str);
			if (!m.Success) {
				return 0;
			}
			return Value.GetIntValue(m.Groups[1].Value, 0);
		}

		#region tbx element access - general

		/// <summary>
		/// The result can hold no keys, only "Source", only "Definition", or both. A direct descrip
		/// with type "definition" wins. Failing that, the first descripGrp is used and its source
		/// is recorded even when that group holds no definition.
		/// </summary>
		public static IDictionary<string, string> GetTbxDefinition(this XmlNode node)
		{
			var def = new Dictionary<string, string>(2);
			XmlNode ndef = ((XmlNode)node).LookupChildWithAttribute("descrip", "type", "definition");
			if (ndef == null) {
				var ngrp = node.LookupChild("descripGrp");
				if (ngrp == null) {
					return def;
				}
				ndef = ngrp.LookupChildWithAttribute("descrip", "type", "definition");
				// "Source" is filled in only on this grouped path, so a direct definition never
				// reports a source.
				def["Source"] = ngrp.GetTbxSource();
				if (ndef == null) {
					return def;
				}
			}
			def["Definition"] = ndef.InnerText;
			return def;
		}

		/// <summary>
		/// Writes the definition as a direct child of this node, which is the layout
		/// GetTbxDefinition checks first.
		/// </summary>
		public static void SetTbxDefinition(this XmlNode node, string def)
		{
			XmlNode ndef = ((XmlNode)node).AquireChildWithAttribute("descrip", "type", "definition");
			ndef.InnerText = def;
		}

		/// <summary>
		/// With a source, the definition is moved into a descripGrp next to that source. The direct
		/// definition is removed so that GetTbxDefinition, which prefers a direct child, reads the
		/// grouped copy.
		/// </summary>
		public static void SetTbxDefinition(this XmlNode node, string def, string src)
		{
			if (string.IsNullOrEmpty(src)) {
				node.SetTbxDefinition(def);
				return;
			}
			var ngrp = node.AquireChild("descripGrp");
			ngrp.SetTbxSource(src);
			// Without this removal, an older direct definition would shadow the new grouped one on
			// the next read.
			node.RemoveChildWithAttribute("descrip", "type", "definition");
			ngrp.SetTbxDefinition(def);
		}

		/// <summary>
		/// Only a "tig" is accepted; any other element throws. A tig without a "term" child reads
		/// as an empty string.
		/// </summary>
		public static string GetTbxTermText(this XmlNode node)
		{
			if (node.Name != "tig") {
				throw new ArgumentOutOfRangeException();
			}
			XmlNode nterm = node.LookupChild("term");
			if (nterm == null) {
				return string.Empty;
			}
			return nterm.InnerText;
		}

		public static void SetTbxTermText(this XmlNode node, string value)
		{
			if (node.Name != "tig") {
				throw new ArgumentOutOfRangeException();
			}
			XmlNode nterm = node.AquireChild("term");
			nterm.InnerText = value;
		}

		/// <summary>
		/// Only a "termEntry" is accepted here, so subjects are read at entry level and not from
		/// langSets or tigs.
		/// </summary>
		public static string GetTbxSubject(this XmlNode node)
		{
			if (node.Name != "termEntry") {
				throw new ArgumentOutOfRangeException();
			}
			XmlNode nsub = ((XmlNode)node).LookupChildWithAttribute("descrip", "type", "subjectField");
			if (nsub == null) {
				return string.Empty;
			}
			return nsub.InnerText;
		}
		/// <summary>
		/// Removal runs before the name check, so clearing the subject works on any node, while
		/// setting a non-empty value still requires a termEntry.
		/// </summary>
		public static void SetTbxSubject(this XmlNode node, string value)
		{
			if (String.IsNullOrEmpty(value)) {
				((XmlNode)node).RemoveChildWithAttribute("descrip", "type", "subjectField");
				return;
			}
			if (node.Name != "termEntry") {
				throw new ArgumentOutOfRangeException();
			}
			XmlNode nsub = ((XmlNode)node).AquireChildWithAttribute("descrip", "type", "subjectField");
			nsub.InnerText = value;
		}
		
		/// <summary>
		/// Reads the "target" attribute of the "ref" child whose type is crossReference; it is
		/// empty when there is no such child or no such attribute.
		/// </summary>
		public static string GetTbxReferenceTarget(this XmlNode node)
		{
			XmlNode reference = GetReferenceNode(node);
			if (reference == null) {
				return string.Empty;
			}
			return XmlNodeWrapper.GetAttributeString(reference, "target", string.Empty);
		}
		public static void SetTbxReferenceTarget(this XmlNode node, string value)
		{
			if (string.IsNullOrEmpty(value)) {
				node.RemoveChildWithAttribute("ref", "type", "crossReference");
				return;
			}
			XmlNode reference = node.AquireChildWithAttribute("ref", "type", "crossReference");
			XmlNodeWrapper.SetAttributeString(reference, "target", value);
		}
		public static string GetTbxReferenceText(this XmlNode node)
		{
			XmlNode reference = GetReferenceNode(node);
			if (reference == null) {
				return string.Empty;
			}
			return reference.InnerText;
		}
		/// <summary>
		/// Unlike SetTbxReferenceTarget, an empty value does not remove the element; the
		/// crossReference is still acquired and its text is set to the empty value.
		/// </summary>
		public static void SetTbxReferenceText(this XmlNode node, string value)
		{
			XmlNode reference = node.AquireChildWithAttribute("ref", "type", "crossReference");
			reference.InnerText = value;
		}

		/// <summary>
		/// These three lookups differ only in element name and type value:
		/// "xref"/externalCrossReference, "ref"/crossReference and "xref"/xGraphic.
		/// </summary>
		private static XmlNode GetExternalReferenceNode(this XmlNode node)
		{
			return  ((XmlNode)node).LookupChildWithAttribute("xref", "type", "externalCrossReference");
		}
		private static XmlNode GetReferenceNode(this XmlNode node)
		{
			return  ((XmlNode)node).LookupChildWithAttribute("ref", "type", "crossReference");
		}
		private static XmlNode GetImageNode(this XmlNode node)
		{
			return  ((XmlNode)node).LookupChildWithAttribute("xref", "type", "xGraphic");
		}

		public static string GetTbxExternalReferenceTarget(this XmlNode node)
		{
			XmlNode reference = GetExternalReferenceNode(node);
			if (reference == null) {
				return string.Empty;
			}
			return XmlNodeWrapper.GetAttributeString(reference, "target", string.Empty);
		}
		/// <summary>
		/// An empty target removes the whole xref element, and its text goes with it.
		/// </summary>
		public static void SetTbxExternalReferenceTarget(this XmlNode node, string value)
		{
			if (string.IsNullOrEmpty(value)) {
				((XmlNode)node).RemoveChildWithAttribute("xref", "type", "externalCrossReference");
				return;
			}
			var reference = node.AquireChildWithAttribute("xref", "type", "externalCrossReference");
			XmlNodeWrapper.SetAttributeString(reference, "target", value);
		}
		public static string GetTbxExternalReferenceText(this XmlNode node)
		{
			var reference = node.GetExternalReferenceNode();
			if (reference == null) {
				return string.Empty;
			}
			return reference.InnerText;
		}
		/// <summary>
		/// Like the other text setters, this keeps the element even for empty text.
		/// </summary>
		public static void SetTbxExternalReferenceText(this XmlNode node, string value)
		{
			XmlNode reference = node.AquireChildWithAttribute("xref", "type", "externalCrossReference");
			reference.InnerText = value;
		}
					
		public static string GetTbxImageTarget(this XmlNode node)
		{
			XmlNode image = GetImageNode(node);
			if (image== null) {
				return string.Empty;
			}
			return XmlNodeWrapper.GetAttributeString(image, "target", string.Empty);
		}
		/// <summary>
		/// The image is stored as an "xref" of type xGraphic, and the picture location is kept in
		/// "target".
		/// </summary>
		public static void SetTbxImageTarget(this XmlNode node, string value)
		{
			if (string.IsNullOrEmpty(value)) {
				node.RemoveChildWithAttribute("xref", "type", "xGraphic");
				return;
			}
			var image = node.AquireChildWithAttribute("xref", "type", "xGraphic");
			XmlNodeWrapper.SetAttributeString(image, "target", value);
		}
		public static string GetTbxImageText(this XmlNode node)
		{
			XmlNode image = node.GetImageNode();
			if (image == null) {
				return string.Empty;
			}
			return image.InnerText;
		}
		public static void SetTbxImageText(this XmlNode node, string value)
		{
			XmlNode image = node.AquireChildWithAttribute("xref", "type", "xGraphic");
			image.InnerText = value;
		}
		
		#endregion

		#region tbx element access - languages

		/// <summary>
		/// Finds the node that carries "xml:lang". A langSet is used as is and a tig uses its
		/// parent. Any other node, such as a "term" or "descrip" below a tig, uses the nearest
		/// ancestor that defines the attribute, or the node itself when there is none.
		/// </summary>
		private static XmlNode GetLangSetNode(this XmlNode node)
		{
			XmlNode ln;
			switch (node.Name) {
				case "langSet":
					ln = node;
					break;
				case "tig":
					ln = node.ParentNode;
					break;
				default:
					ln = ((XmlNode)node).LookupAncestorWithDefinedAttribute("xml:lang") ?? node;
					break;
			}
			return ln;
		}
		
		/// <summary>
		/// Returns null rather than a language when no code is set. Otherwise the code is resolved
		/// through the shared XmlLanguageManager.
		/// </summary>
		public static XmlLanguage GetTbxLanguage(this XmlNode node)
		{
			XmlNode ln = GetLangSetNode(node);
			string code = XmlNodeWrapper.GetAttributeString(ln, "xml:lang", string.Empty);
			if (string.IsNullOrEmpty(code)) {
				return null;
			}
			return XmlLanguageManager.Shared[code];
		}
		/// <summary>
		/// A null node is ignored, and a null language clears "xml:lang" on the owning node rather
		/// than on the given node.
		/// </summary>
		public static void SetTbxLanguage(this XmlNode node, XmlLanguage lang)
		{
			if (node == null) {
				return;
			}
			var ln = node.GetLangSetNode();
			if (ln == null) {
				return;
			}
			if (lang == null) {
				XmlNodeWrapper.RemoveAttribute(ln, "xml:lang");
				return;
			}
			XmlNodeWrapper.SetAttributeString(ln, "xml:lang", lang.Code);
		}
		
		#endregion
		
		#region admininfo
	
		/// <summary>
		/// Customer, project and source live in "admin" children. Their setters never remove the
		/// child, so an empty value leaves an empty element.
		/// </summary>
		public static string GetTbxCustomer(this XmlNode node)
		{
			XmlNode n = ((XmlNode)node).LookupChildWithAttribute("admin", "type", "customerSubset");
			if (n == null) {
				return string.Empty;
			}
			return n.InnerText;
		}
		public static void SetTbxCustomer(this XmlNode node, string customer)
		{
			XmlNode n = ((XmlNode)node).AquireChildWithAttribute("admin", "type", "customerSubset");
			n.InnerText = customer;
		}

		public static string GetTbxProject(this XmlNode node)
		{
			XmlNode n = ((XmlNode)node).LookupChildWithAttribute("admin", "type", "projectSubset");
			if (n == null) {
				return string.Empty;
			}
			return n.InnerText;
		}
		public static void SetTbxProject(this XmlNode node, string project)
		{
			XmlNode n = ((XmlNode)node).AquireChildWithAttribute("admin", "type", "projectSubset");
			n.InnerText = project;
		}

		public static string GetTbxSource(this XmlNode node)
		{
			XmlNode n = ((XmlNode)node).LookupChildWithAttribute("admin", "type", "source");
			if (n == null) {
				return string.Empty;
			}
			return n.InnerText;
		}
		public static void SetTbxSource(this XmlNode node, string source)
		{
			XmlNode n = ((XmlNode)node).AquireChildWithAttribute("admin", "type", "source");
			n.InnerText = source;
		}

		/// <summary>
		/// Term notes are told apart only by their "type" value. From part of speech onward, each
		/// setter removes its note when given null or empty.
		/// </summary>
		public static string GetTbxLocation(this XmlNode node)
		{
			XmlNode n = ((XmlNode)node).LookupChildWithAttribute("termNote", "type", "termLocation");
			if (n == null) {
				return string.Empty;
			}
			return n.InnerText;
		}
		public static void SetTbxLocation(this XmlNode node, string termLocation)
		{
			XmlNode n = ((XmlNode)node).AquireChildWithAttribute("termNote", "type", "termLocation");
			n.InnerText = termLocation;
		}
		
		public static string GetTbxPartOfSpeech(this XmlNode node)
		{
			XmlNode n = ((XmlNode)node).LookupChildWithAttribute("termNote", "type", "partOfSpeech");
			if (n == null) {
				return string.Empty;
			}
			return n.InnerText;
		}
		public static void SetTbxPartOfSpeech(this XmlNode node, string poscode)
		{
			if (string.IsNullOrEmpty(poscode)) {
				node.RemoveChildWithAttribute("termNote", "type", "partOfSpeech");
				return;
			}
			XmlNode n = ((XmlNode)node).AquireChildWithAttribute("termNote", "type", "partOfSpeech");
			n.InnerText = poscode;
		}

		public static string GetTbxGender(this XmlNode node)
		{
			XmlNode n = ((XmlNode)node).LookupChildWithAttribute("termNote", "type", "grammaticalGender");
			if (n == null) {
				return string.Empty;
			}
			return n.InnerText;
		}
		public static void SetTbxGender(this XmlNode node, string code)
		{
			if (string.IsNullOrEmpty(code)) {
				node.RemoveChildWithAttribute("termNote", "type", "grammaticalGender");
				return;
			}
			XmlNode n = ((XmlNode)node).AquireChildWithAttribute("termNote", "type", "grammaticalGender");
			n.InnerText = code;
		}

		public static string GetTbxGeography(this XmlNode node)
		{
			XmlNode n = node.LookupChildWithAttribute("termNote", "type", "geographicalUsage");
			if (n == null) {
				return string.Empty;
			}
			return n.InnerText;
		}
		public static void SetTbxGeography(this XmlNode node, string code)
		{
			if (string.IsNullOrEmpty(code)) {
				node.RemoveChildWithAttribute("termNote", "type", "geographicalUsage");
				return;
			}
			XmlNode n = ((XmlNode)node).AquireChildWithAttribute("termNote", "type", "geographicalUsage");
			n.InnerText = code;
		}

		public static string GetTbxUsage(this XmlNode node)
		{
			XmlNode n = node.LookupChildWithAttribute("termNote", "type", "administrativeStatus");
			if (n == null) {
				return string.Empty;
			}
			return n.InnerText;
		}
		public static void SetTbxUsage(this XmlNode node, string code)
		{
			if (string.IsNullOrEmpty(code)) {
				node.RemoveChildWithAttribute("termNote", "type", "administrativeStatus");
				return;
			}
			XmlNode n = ((XmlNode)node).AquireChildWithAttribute("termNote", "type", "administrativeStatus");
			n.InnerText = code;
		}

		public static string GetTbxTermType(this XmlNode node)
		{
			XmlNode n = ((XmlNode)node).LookupChildWithAttribute("termNote", "type", "termType");
			if (n == null) {
				return string.Empty;
			}
			return n.InnerText;
		}
		public static void SetTbxTermType(this XmlNode node, string code)
		{
			if (string.IsNullOrEmpty(code)) {
				node.RemoveChildWithAttribute("termNote", "type", "termType");
				return;
			}
			XmlNode n = ((XmlNode)node).AquireChildWithAttribute("termNote", "type", "termType");
			n.InnerText = code;
		}

		public static string GetTbxContext(this XmlNode node)
		{
			XmlNode n = ((XmlNode)node).LookupChildWithAttribute("descrip", "type", "context");
			if (n == null) {
				return string.Empty;
			}
			return n.InnerText;
		}
		public static void SetTbxContext(this XmlNode node, string text)
		{
			if (string.IsNullOrEmpty(text)) {
				node.RemoveChildWithAttribute("descrip", "type", "context");
				return;
			}
			XmlNode n = ((XmlNode)node).AquireChildWithAttribute("descrip", "type", "context");
			n.InnerText = text;
		}

		#endregion
		
		#region tig attributes

		/// <summary>
		/// Unlike the other getters, a missing id gives null, not an empty string.
		/// </summary>
		public static string GetID(this XmlNode node)
		{
			return XmlNodeWrapper.GetAttributeString(node, "id", null);
		}
		/// <summary>
		/// An empty id removes the attribute, so GetID then returns null.
		/// </summary>
		public static void SetID(this XmlNode node, string id)
		{
			if (string.IsNullOrEmpty(id)) {
				XmlNodeWrapper.RemoveAttribute(node, "id");
				return;
			}
			XmlNodeWrapper.SetAttributeString(node, "id", id);
		}

		#endregion
		
		#region transac, transacGrp
		
		/// <summary>
		/// Finds or creates the group for this transaction type, then writes the date text in the
		/// form given by TBXFile.ToDateTimeString.
		/// </summary>
		private static void SetTransactionDate(this XmlNode node, string type, DateTime? dt)
		{
			XmlNode ntrans = node.AcquireTransactionGroup(type);
			XmlNode ndt = ntrans.AquireChild("date");
			ndt.InnerText = TBXFile.ToDateTimeString(dt);
		}

		/// <summary>
		/// Gives null both when the group is missing and when it has no "date" child; otherwise the
		/// text goes through TBXFile.ParseDateTime.
		/// </summary>
		private static DateTime? GetTransactionDate(this XmlNode node, string type)
		{
			XmlNode ntrans = node.GetTransactionGroup(type);
			if (ntrans == null) {
				return null;
			}
			DateTime? dt = null;
			XmlNode ndt = ntrans.LookupChild("date");
			if (ndt != null) {
				dt = TBXFile.ParseDateTime(ndt.InnerText);
			}
			return dt;
		}

		/// <summary>
		/// The user of a transaction is the transacNote of type responsibility: its "target" holds
		/// the id (GetUserID) and its text holds the name (GetUserName).
		/// </summary>
		private static XmlNode GetUserNode(this XmlNode node, string type)
		{
			XmlNode ntrans = node.GetTransactionGroup(type);
			if (ntrans == null) {
				return null;
			}
			return ((XmlNode)ntrans).LookupChildWithAttribute("transacNote", "type", "responsibility");
		}

		private static string GetUserID(this XmlNode node, string type)
		{
			XmlNode u = node.GetUserNode(type);
			if (u == null) {
				return string.Empty;
			}
			return XmlNodeWrapper.GetAttributeString(u, "target", string.Empty);
		}
		
		/// <summary>
		/// Picks the first direct transacGrp whose "transac" text equals the type, such as
		/// "origination" or "modification"; any later group with the same type is ignored.
		/// </summary>
		private static XmlNode GetTransactionGroup(this XmlNode node, string type)
		{
			XmlNode nx = XmlNodeWrapper.LookupChildren((node), "transacGrp").
				Cast<XmlNode>().
				Where(xn => GetTransactionType(xn) == type).FirstOrDefault();
			return nx;
		}
		/// <summary>
		/// A newly created group gets a "transac" child holding the type. That lets
		/// GetTransactionGroup find it on later calls, so repeated date writes reuse one group.
		/// </summary>
		private static XmlNode AcquireTransactionGroup(this XmlNode node, string type)
		{
			XmlNode ng = node.GetTransactionGroup(type);
			if (ng == null) {
				ng = ((XmlNode)node).AddChild("transacGrp");
				XmlNode nt = ng.AddChild("transac");
				nt.InnerText = type;
			}
			return ng;
		}
		
		/// <summary>
		/// Creation data is read from the "origination" group, and edit data from the
		/// "modification" group.
		/// </summary>
		public static string GetTbxCreatorID(this XmlNode node)
		{
			return node.GetUserID("origination");
		}
		public static DateTime? GetTbxCreationDate(this XmlNode node)
		{
			return node.GetTransactionDate("origination");
		}
		public static void SetTbxCreationDate(this XmlNode node, DateTime dt)
		{
			node.SetTransactionDate("origination", dt);
		}

		public static string GetTbxEditorID(this XmlNode node)
		{
			return node.GetUserID("modification");
		}
		public static DateTime? GetTbxEditDate(this XmlNode node)
		{
			return node.GetTransactionDate("modification");
		}
		public static void SetTbxEditDate(this XmlNode node, DateTime dt)
		{
			node.SetTransactionDate("modification", dt);
		}

		private static string GetUserName(this XmlNode node, string type)
		{
			XmlNode u = node.GetUserNode(type);
			if (u == null) {
				return string.Empty;
			}
			return u.InnerText;
		}
		
		/// <summary>
		/// Non-group nodes give an empty string, which never equals the types used above, so
		/// GetTransactionGroup skips them.
		/// </summary>
		private static string GetTransactionType(this XmlNode node)
		{
			if ("transacGrp" != node.Name) {
				return string.Empty;
			}
			XmlNode ntype = XmlNodeWrapper.LookupChild(node, "transac");
			return ntype.InnerText;
		}
		
		#endregion
		
		#region node tagging
		
		/// <summary>
		/// Deletion is only flagged with a "Deleted" attribute on the node; nodes stay in the tree,
		/// and ShouldDelete reads the flag back with false as the default.
		/// </summary>
		public static void MarkForDeletion(this XmlNode node)
		{
			XmlNodeWrapper.SetAttribute(node, "Deleted", true);
		}

		public static bool ShouldDelete(this XmlNode node)
		{
			return XmlNodeWrapper.GetAttributeBool(node, "Deleted", false);
		}
		
		#endregion

		/// <summary>
		/// Passes an empty exclusion list, so every langSet is included.
		/// </summary>
		public static string ToTbxTermEntrySummary(this XmlNode termentry)
		{
			return termentry.ToTbxTermEntrySummary(new XmlLanguage[0]);
		}
		/// <summary>
		/// Any node that is not a termEntry gives an empty string. Each langSet whose language is
		/// not excluded adds "[language: terms]", and entries are joined by ", " in document order.
		/// An entry with two langSets therefore reads "[X: a/b], [Y: c]" when the StringList joins
		/// on '/'.
		/// </summary>
		public static string ToTbxTermEntrySummary(this XmlNode termentry, IEnumerable<XmlLanguage> excludedlanguages)
		{
			if (!termentry.LocalName.Equals("termEntry")) {
				return string.Empty;
			}
			var sb = new StringBuilder();
			var langsets = ((XmlNode)termentry).LookupChildren("langSet");
			// The language is looked up once per langSet and kept with its node, so the exclusion
			// test and the output use the same value.
			var combinables = langsets.Cast<XmlNode>().
				Select(node => new {node = node, lang = node.GetTbxLanguage()}).
				Where(c => !excludedlanguages.Contains(c.lang)).
				Select(c => new {lang=c.lang, node=c.node});
            foreach( var c in combinables ) {
				XmlLanguage lang = c.lang;
				XmlNode langset = c.node;
				if (sb.Length > 0) {
					sb.Append(", ");
				}
				sb.AppendFormat("[{0}: {1}]", lang.Language, langset.GetTbxTermList());
			} 
			return sb.ToString();
		}

		/// <summary>
		/// Any node that is not a langSet gives an empty string. Each tig contributes its term text
		/// in document order, collected into a StringList built with '/'.
		/// </summary>
		public static string GetTbxTermList(this XmlNode langset)
		{
			if (!langset.LocalName.Equals("langSet")) {
				return string.Empty;
			}
			var tigs = ((XmlNode)langset).LookupChildren("tig");
			var terms = new StringList('/');
			foreach (XmlNode tig in tigs) {
				terms.Add(tig.GetTbxTermText());
			}
			return terms.ToString();
		}

		/// <summary>
		/// Any node that is not a tig gives an empty string. The language comes from the parent
		/// langSet, so the tig must sit directly inside a langSet that has "xml:lang".
		/// </summary>
		public static string ToTbxTermSummary(this XmlNode tig)
		{
			if (!tig.LocalName.Equals("tig")) {
				return string.Empty;
			}
			XmlNode langset = tig.ParentNode;
			return string.Format("[{0}: {1}]", langset.GetTbxLanguage().Language, tig.GetTbxTermText());
		}
		
    }
}
