/*
 * Converts termbase entities (concepts, terms, users, definitions and lookup values) into
 * TBX-style XML nodes. Concept.ToXml builds a termEntry: entry-level data comes first, then the
 * concept's terms are grouped by language into langSet elements. Each langSet holds that
 * language's definition and one tig per term, built by Term.ToXml. Ids carry fixed prefixes ("eid"
 * for concepts, "tid" for terms, "uid" for users), and the cross-reference and responsibility
 * targets written here reuse those same prefixes so they point at the matching ids. Every node is
 * created through XmlNodeCreator.SafeCreate and returned to the caller to append.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Data.Objects;
using System.Linq;
using System.Xml;
using TELTATRO.XmlKit;

#endregion

namespace TELTATRO.LingoTermbaseKit.GeneratedDatabaseModel
{
	public static class ExtensionMethods
	{
		#region Concept extensions

		/// <summary>
		/// Returns a deferred LINQ query over ConceptTerms, so the collection is read again each
		/// time the result is enumerated.
		/// </summary>
		public static IEnumerable<Term> GetTerms(this Concept concept) {
			IEnumerable<Term> terms = from ct in concept.ConceptTerms
									  select ct;
			return terms;
		}

		#endregion

		#region Term extensions

		/// <summary>
		/// Like GetTerms, this is a deferred query over ConceptTerms that is re-evaluated on every
		/// enumeration.
		/// </summary>
		public static IEnumerable<Concept> GetConcepts(this Term term) {
			IEnumerable<Concept> concepts = from ct in term.ConceptTerms
											select ct;
			return concepts;
		}

		/// <summary>
		/// Builds a tig element whose id is "tid" plus the term id, which is the form
		/// GetReferenceTermXml and the reference targets below point at. For each optional lookup,
		/// the setter receives either the lookup's code or name, or null when the lookup is absent.
		/// </summary>
		public static XmlNode ToXml(this Term term)
		{
			XmlNode node = XmlNodeCreator.SafeCreate("tig").Node;
			node.SetID("tid" + term.id);

			node.SetTbxTermText(term.Phrase);

			if (term.PartOfSpeech != null)
				node.SetTbxPartOfSpeech(term.PartOfSpeech.Code);
			else
				node.SetTbxPartOfSpeech(null);

			if (term.TermType != null)
				node.SetTbxTermType(term.TermType.Code);
			else
				node.SetTbxTermType(null);

			if (term.Gender != null)
				node.SetTbxGender(term.Gender.Code);
			else
				node.SetTbxGender(null);

			node.SetTbxGeography(term.Geography);
			if (term.Location != null)
				node.SetTbxLocation(term.Location.Code);
			else
				node.SetTbxLocation(null);
			
			node.SetTbxContext(term.Context);

			// A transaction group is added when either the user or the date is present;
			// GetTransactionInfoXml then leaves out whichever part is missing.
			if (term.Creator != null || term.CreationDate != null)
				node.AppendChild(GetCreationInfoXml(term.Creator, term.CreationDate));

			if (term.Editor != null || term.EditDate != null)
				node.AppendChild(GetEditInfoXml(term.Editor, term.EditDate));

			// A referenced term takes precedence over a referenced concept. The target is first
			// set to null, then replaced by an "eid" target only when a concept is referenced.
			// With neither reference, the reference text setter is never called.
			if (term.ReferenceTerm != null) {
				node.SetTbxReferenceTarget("tid" + term.ReferenceTerm.id);
				node.SetTbxReferenceText(term.ReferenceTerm.ToString());
			}
			else {
				node.SetTbxReferenceTarget(null);
				if (term.ReferenceConcept != null) {
					node.SetTbxReferenceTarget("eid" + term.ReferenceConcept.id);
					node.SetTbxReferenceText(term.ReferenceConcept.ToString());
				}
			}
			if (term.ExternalReference != null)
				node.AppendChild(GetExternalReferenceXml(term.ExternalReference));

			node.SetTbxSource(term.Source);
			if (term.Customer != null)
				node.SetTbxCustomer(term.Customer.Name);
			else
				node.SetTbxCustomer(null);

			if (term.Project != null)
				node.SetTbxProject(term.Project.Name);
			else
				node.SetTbxProject(null);

			if (term.Usage != null)
				node.SetTbxUsage(term.Usage.Code);
			else
				node.SetTbxUsage(null);

			return node;
		}

		#endregion

		#region Location extensions

		/// <summary>
		/// This and the other lookup ToXml methods share one shape: an element whose type attribute
		/// names the data category and whose text is the code or name.
		/// </summary>
		public static XmlNode ToXml(this Location loc)
		{
			XmlNode node = XmlNodeCreator.SafeCreate("termNote").Node;
			node.SetAttributeString("type", "termLocation");
			node.InnerText = loc.Code;
			return node;
		}

		#endregion

		#region Customer extensions

		public static XmlNode ToXml(this Customer customer)
		{
			XmlNode node = XmlNodeCreator.SafeCreate("admin").Node;
			node.SetAttributeString("type", "customerSubset");
			node.InnerText = customer.Name;
			return node;
		}

		#endregion

		#region Project extensions

		public static XmlNode ToXml(this Project project)
		{
			XmlNode node = XmlNodeCreator.SafeCreate("admin").Node;
			node.SetAttributeString("type", "projectSubset");
			node.InnerText = project.Name;
			return node;
		}

		#endregion

		#region Gender extensions

		public static XmlNode ToXml(this Gender gender)
		{
			XmlNode node = XmlNodeCreator.SafeCreate("termNote").Node;
			node.SetAttributeString("type", "grammaticalGender");
			node.InnerText = gender.Code;
			return node;
		}

		#endregion

		#region Usage extensions

		public static XmlNode ToXml(this Usage usage)
		{
			XmlNode node = XmlNodeCreator.SafeCreate("termNote").Node;
			node.SetAttributeString("type", "administrativeStatus");
			node.InnerText = usage.Code;
			return node;
		}

		#endregion

		#region PartOfSpeech extensions

		public static XmlNode ToXml(this PartOfSpeech pos)
		{
			XmlNode node = XmlNodeCreator.SafeCreate("termNote").Node;
			node.SetAttributeString("type", "partOfSpeech");
			node.InnerText = pos.Code;
			return node;
		}

		#endregion

		#region TermType extensions

		public static XmlNode ToXml(this TermType t)
		{
			XmlNode node = XmlNodeCreator.SafeCreate("termNote").Node;
			node.SetAttributeString("type", "termType");
			node.InnerText = t.Code;
			return node;
		}

		#endregion

		#region Concept extensions

		/// <summary>
		/// Builds a termEntry whose id is "eid" plus the concept id. The entry-level definition is
		/// the first definition with no language.
		/// </summary>
		public static XmlNode ToXml(this Concept c)
		{
			XmlNode node = XmlNodeCreator.SafeCreate("termEntry").Node;
			node.SetAttributeString("id", "eid" + c.id);
			Definition def = c.Definitions.Where(d => d.Language == null)
				.FirstOrDefault();
			if (def != null)
				node.AppendChild(def.ToXml());
			if (c.Subject != null)
				node.AppendChild(c.Subject.ToXml());
			if (c.Creator != null || c.CreationDate != null) {
				node.AppendChild(GetCreationInfoXml(c.Creator, c.CreationDate));
			}
			if (c.Editor != null || c.EditDate != null) {
				node.AppendChild(GetEditInfoXml(c.Editor, c.EditDate));
			}
			if (c.ReferenceConcept != null)
				node.AppendChild(GetReferenceConceptXml(c.ReferenceConcept));
			if (c.ReferenceTerm != null)
				node.AppendChild(GetReferenceTermXml(c.ReferenceTerm));

			if (c.Image != null)
				node.AppendChild(GetImageXml(c.Image));
			if (c.Xref != null)
				node.AppendChild(GetExternalReferenceXml(c.Xref));

			// Group by language
			var grouped = from t in c.ConceptTerms
						  group t by t.Language
							  into g
							  select new { Lang = g.Key, Terms = g };
			foreach (var tig in grouped) {
				if (tig.Lang == null)
					continue;

				// Create XML langset for the group-by key
				XmlNode langSet = node.AddChild("langSet");
				langSet.SetAttributeString("xml:lang", tig.Lang.Code);

				// If any definition for this language, append this element
				def = c.Definitions.Where(d => d.Language == tig.Lang).FirstOrDefault();
				if (def != null)
					langSet.AppendChild(def.ToXml());

				// Now for each term in this language, generate a tig in the langSet.
				foreach (Term t in tig.Terms) {
					langSet.AppendChild(t.ToXml());
				}
			}

			return node;
		}

		/// <summary>
		/// Writes an xref element of type externalCrossReference; GetImageXml builds the same shape
		/// with type xGraphic.
		/// </summary>
		private static XmlNode GetExternalReferenceXml(ExternalReference externalReference)
		{
			XmlNode node = XmlNodeCreator.SafeCreate("xref").Node;
			node.SetAttributeString("type", "externalCrossReference");
			node.SetAttributeString("target", externalReference.Target);
			node.InnerText = externalReference.DisplayText;
			return node;
		}

		private static XmlNode GetImageXml(ExternalReference image)
		{
			XmlNode node = XmlNodeCreator.SafeCreate("xref").Node;
			node.SetAttributeString("type", "xGraphic");
			node.SetAttributeString("target", image.Target);
			node.InnerText = image.DisplayText;
			return node;
		}

		/// <summary>
		/// The "tid" target matches the id that Term.ToXml assigns to the referenced term's tig.
		/// </summary>
		private static XmlNode GetReferenceTermXml(Term term)
		{
			XmlNode node = XmlNodeCreator.SafeCreate("ref").Node;
			node.SetAttributeString("type", "crossReference");
			node.SetAttributeString("target", "tid" + term.id);
			node.InnerText = term.Phrase;
			return node;
		}

		private static XmlNode GetReferenceConceptXml(Concept concept)
		{
			XmlNode node = XmlNodeCreator.SafeCreate("ref").Node;
			node.SetAttributeString("type", "crossReference");
			node.SetAttributeString("target", "eid" + concept.id);
			node.InnerText = "-FIX-";
			return node;
		}

		#endregion

		#region Subject extensions

		public static XmlNode ToXml(this Subject subject)
		{
			XmlNode node = XmlNodeCreator.SafeCreate("descrip").Node;
			node.SetAttributeString("type", "subjectField");
			node.InnerText = subject.Name;
			return node;
		}

		#endregion

		#region User extensions

		/// <summary>
		/// Builds a refObject with id "uid" plus the user id, which transacNote targets point at.
		/// Item children are added only for a non-empty name, email and role, in that order, so a
		/// user with all three empty yields an empty refObject.
		/// </summary>
		public static XmlNode ToXml(this User u)
		{
			XmlNode node = XmlNodeCreator.SafeCreate("refObject").Node;
			node.SetID("uid" + u.id);
			if (!String.IsNullOrEmpty(u.Name)) {
				XmlNode x = node.AddChild("item");
                x.SetAttributeString("type", "fn");
                x.InnerText = u.Name;
			}
			if (!String.IsNullOrEmpty(u.Email)) {
				XmlNode x = node.AddChild("item");
                x.SetAttributeString("type", "email");
                x.InnerText = u.Email;
			}
			if (!String.IsNullOrEmpty(u.Role)) {
				XmlNode x = node.AddChild("item");
                x.SetAttributeString("type", "role");
                x.InnerText = u.Role;
			}
			return node;
		}

		#endregion

		#region Definition extensions

		/// <summary>
		/// Returns a bare descrip when the source is null or empty. Otherwise it returns a
		/// descripGrp holding the descrip followed by an admin source element, so callers receive
		/// one element or the other.
		/// </summary>
		public static XmlNode ToXml(this Definition def)
		{
			XmlNode node = XmlNodeCreator.SafeCreate("descrip").Node;
			node.SetAttributeString("type", "definition");
			node.InnerText = def.Content;
			if (!String.IsNullOrEmpty(def.Source)) {
				XmlNode grp = XmlNodeCreator.SafeCreate("descripGrp").Node;
				grp.AppendChild(node);
				grp.AppendChild(GetSourceInfoXml(def.Source));
				return grp;
			}
			return node;
		}

		private static XmlNode GetSourceInfoXml(string text)
		{
			XmlNode source = XmlNodeCreator.SafeCreate("admin").Node;
			source.SetAttributeString("type", "source");
			source.InnerText = text;
			return source;
		}

		#endregion

		/// <summary>
		/// Edit information is written as a "modification" transaction; GetCreationInfoXml writes
		/// an "origination" one.
		/// </summary>
		private static XmlNode GetEditInfoXml(User user, DateTime? nullable) {
			return GetTransactionInfoXml(user, nullable, "modification");
		}

		private static XmlNode GetCreationInfoXml(User user, DateTime? nullable) {
			return GetTransactionInfoXml(user, nullable, "origination");
		}

		/// <summary>
		/// The transacGrp always contains a transac element naming the transaction type. A
		/// transacNote is added only when a user is given, and a date only when one is given,
		/// formatted by TBXFile.ToDateTimeString.
		/// </summary>
		private static XmlNode GetTransactionInfoXml(User user, DateTime? datetime, string type)
		{
			XmlNode grp = XmlNodeCreator.SafeCreate("transacGrp").Node;
			{
				XmlNode transac = XmlNodeCreator.SafeCreate("transac").Node;
				transac.SetAttributeString("type", "transactionType");
				transac.InnerText = type;
				grp.AppendChildWithClone(transac);
			}
			if (user != null) {
				XmlNode note = grp.AddChild("transacNote");
				note.SetAttributeString("type", "responsibility");
				note.SetAttributeString("target", "uid" + user.id);
				note.InnerText = user.Name;
			}
			if (datetime != null) {
				XmlNode date = grp.AddChild("date");
				date.InnerText = TBXFile.ToDateTimeString(datetime);
			}
			return grp;
		}
	}
}
