/*
 * Wraps a TBX-Basic XML document in memory. The document is loaded from a URL or an existing
 * XmlDocument and must have a martif root of type TBX-Basic. It is then edited through its body
 * and back elements: concepts go in as imported nodes under body, and users go under a respPerson
 * list in back. Saving calls the Uncache hook, serializes the document as UTF-8 to memory and
 * writes it to disk, and Cache runs after each load. FreshenIDs renames entry and term IDs so the
 * entries can be merged into another file, and static helpers convert dates to and from the
 * yyyy-MM-dd form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using TELTATRO.CoreKit;
using TELTATRO.XmlKit;
using TELTATRO.LingoTermbaseKit.DatabaseModel;
using TELTATRO.LingoTermbaseKit.GeneratedDatabaseModel;
using TELTATRO.LingoMdiEditorApi;



namespace TELTATRO.LingoTermbaseKit
{
	#region TbxFile
	public partial class TBXFile : Controller
	{
		internal void AddConceptOld(DatabaseModel.Concept c)
		{
			// ImportNode is needed because the concept's XML belongs to another document; the deep
			// copy is what gets appended to body.
			XmlNode importedElement = Document.ImportNode(c.ToXml(), true);
			Body.AppendChild(importedElement);
		}
		internal void AddUserOld(DatabaseModel.User u)
		{
			// Every user goes under the back element's refObjectList whose type is respPerson, so
			// all users end up in that single list.
			XmlNode respPersonRefObjectList = Back.AquireChildWithAttribute("refObjectList", "type", "respPerson");
			XmlNode importedElement = Document.ImportNode(u.ToXml(), true);
			respPersonRefObjectList.AppendChild(importedElement);
		}
		internal IEnumerable<XmlNode> UserNodes
		{
			get
			{
				// A document without a back element yields an empty sequence instead of failing.
				if (Back == null) return new CustomXmlNodeList(new XmlNodeList[0]);
				return from XmlNode n in Back.LookupDecendants("refObject") select n;
			}
		}

		/// <summary>
		/// Changes the IDs of all termEntry/id and tig/id 
		/// elements of this TBXFile instance.
		/// The function prefixes the string literal "new" to the existing ID;
		/// elements without an ID get one built from a running number.
		/// References to a changed ID through a target attribute are updated.
		/// This is useful if we are going to insert the termEntry and tig elements 
		/// into an existing TBXFile so to avoid ID conflicts.
		/// </summary>
		internal void FreshenIDs()
		{
			XmlNodeList termEntries = Root.LookupDecendants("termEntry");
			// The fixed seed gives the same starting number on every run; IDs then count up from
			// it, one per termEntry and one per tig, in document order.
			int r = new Random(4747).Next();
			foreach (XmlNode termEntry in termEntries)
			{
				FreshenID(termEntry, string.Format("e{0}", r++));
				XmlNodeList ees = termEntry.LookupDecendants("tig");
				foreach (XmlNode t in ees)
				{
					FreshenID(t, string.Format("t{0}", r++));
				}
			}
		}

		private void FreshenID(XmlNode node, string defid)
		{
			// Example: an entry with id c1 becomes newc1, and every element whose target is c1 is
			// pointed at newc1. An entry without an id takes its default, for instance e57, and
			// becomes newe57; the target search is skipped because nothing can refer to an ID that
			// did not exist.
			string id = node.GetAttributeString("id", defid);
			string nid = string.Format("new{0}", id);
			node.SetAttributeString("id", nid);
			if (defid != id)
			{
				XmlNodeList ees = Root.LookupDescendantsWithAttribute(null, "target", id);
				foreach (XmlNode t in ees)
				{
					t.SetAttributeString("target", nid);
				}
			}
		}

		internal void AddConcept(GeneratedDatabaseModel.Concept c)
		{
			XmlNode importedElement = Document.ImportNode(c.ToXml(), true);
			Body.AppendChild(importedElement);
		}
		internal void AddUser(GeneratedDatabaseModel.User u)
		{
			XmlNode respPersonRefObjectList = Back.AquireChildWithAttribute("refObjectList", "type", "respPerson");
			XmlNode importedElement = Document.ImportNode(u.ToXml(), true);
			respPersonRefObjectList.AppendChild(importedElement);
		}

	}

	#endregion
	public partial class TBXFile : Controller
	{
		#region fields
		private static IUrl smTemplateUrl;

		#endregion
		#region extensiosn
		public static string Extension { get { return "tbx"; } }
		#endregion
		#region static properties
		public static IUrl TemplateUrl
		{
			get
			{
				if (smTemplateUrl != null)
				{
					return smTemplateUrl;
				}
				// Created on first use and then kept in the static field for all instances.
				smTemplateUrl = new Url("resources:Templates/Template.tbx");
				return smTemplateUrl;
			}
		}

		#endregion
		#region public properties
		public IUrl SourceUrl { get; internal set; }
		public XmlDocument Document { get; internal set; }
		public XmlNode Root { get { return Document == null ? null : Document.DocumentElement; } }

		/// <summary>
		/// Both are looked up again on each access, and Root is null until a document is loaded, so
		/// these need a loaded document.
		/// </summary>
		private XmlElement Body { get { return Root.LookupDecendant("body") as XmlElement; } }
		private XmlElement Back { get { return Root.LookupDecendant("back") as XmlElement; } }

		public IEnumerable<XmlNode> TermEntries
	{
		get
		{
			// Only direct children of body count, and the query is deferred, so it reflects body
			// at the time it is enumerated.
			var ee = from XmlNode child in Body.ChildNodes
					 where child.Name == "termEntry"
					 select child;
			return ee as IEnumerable<XmlNode>;
		}
		set
		{
			// Setting replaces every existing termEntry with clones of the given nodes; null just
			// removes them.
			Body.RemoveChildren("termEntry");
			if (value == null) return;
			foreach (XmlNode n in value)
			{
				Body.AppendChildWithClone(n);
			}
		}
	}

		#endregion
		#region methods
		public XmlDocument ToXml()
		{
			Uncache();
			return Document;
		}

		protected virtual void Cache()
		{

		}

		public void Reload()
		{
			Load(SourceUrl);
		}
		public void Load(IUrl url)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(url);
			LoadDocument(doc);
		}

		public void LoadDocument(XmlDocument doc)
		{
			// SourceUrl and Document are assigned before validation, so an invalid document still
			// names its source in the error message.
			SourceUrl = new Url(doc.BaseURI);
			Document = doc;
			if (Document == null || Document.DocumentElement == null || Document.DocumentElement.Name != "martif")
			{
				throw new ApplicationException(string.Format("Invalid TBX Basic file: {0}", SourceUrl.ToUIString()));
			}
			string type = Document.DocumentElement.GetAttributeString("type", null);
			// The type check is case sensitive, and a missing attribute counts as a mismatch.
			if (!"TBX-Basic".Equals(type))
			{
				throw new ApplicationException("Not a TBX Basic file. Lingo currently only supports TBX Basic.");
			}
			Cache();
		}

		public void LoadTemplate()
		{
			Load(TemplateUrl);
		}

		public virtual void Save()
		{
			// The bundled template is never overwritten: a file that was only loaded from the
			// template, or never loaded, must first get a target through SaveTo.
			if (SourceUrl == null || SourceUrl.Equals(TemplateUrl))
			{
				return;
			}
			using (MemoryStream newDoc = SaveToMemory(SourceUrl))
			{
				FileSystem.Shared.WriteToDisk(newDoc, SourceUrl);
			}
		}

		public virtual bool SaveTo(IUrl url)
		{
			// SourceUrl switches to the new target before writing, so a later Save goes to the
			// same file even if this write failed.
			SourceUrl = url;
			MemoryStream newDoc = SaveToMemory(url);
			bool succeeded = FileSystem.Shared.TryWriteToDisk(newDoc, url);
			return succeeded;
		}

		public virtual MemoryStream SaveToMemory(IUrl url)
		{
			Uncache();
			return XmlDocumentWrapper.SaveToMemory(Document, Encoding.UTF8);
		}

		public static DateTime? ParseDateTime(string dt)
		{
			if (String.IsNullOrEmpty(dt)) return null;
			// ParseExact throws FormatException for any other shape of string, while null or empty
			// input returns null.
			return DateTime.ParseExact(dt, "yyyy-MM-dd", System.Globalization.DateTimeFormatInfo.InvariantInfo);
		}

		public static string ToDateTimeString(DateTime? dt)
		{
			if (dt == null) return null;
			return dt.Value.ToString("yyyy-MM-dd", System.Globalization.DateTimeFormatInfo.InvariantInfo);
		}
		protected virtual void Uncache()
		{

		}
		#endregion
	}
}
