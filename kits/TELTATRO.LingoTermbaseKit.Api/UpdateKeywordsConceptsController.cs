using System.Collections.Generic;
using System.Linq;
using System.Xml;
using TELTATRO.CoreKit;
using TELTATRO.LingoProjectKit;
using TELTATRO.XliffKit;
using TELTATRO.XmlKit;

namespace TELTATRO.LingoTermbaseKit.Api {
	/// <summary>
	/// Puts the translated index keywords and concepts (the project's index and concept maps) into the topics: each term of
	/// a keyword or concept element's term attribute ("a;b") that has a translation is replaced, in the topic and its skeleton.
	/// </summary>
	public class UpdateKeywordsConceptsController : Controller {
		readonly LingoProject mProject;

		/// <summary>An updater of project's topics.</summary>
		public UpdateKeywordsConceptsController(LingoProject project) {
			mProject = project;
		}

		/// <summary>The number of terms replaced by the last scan.</summary>
		public int ChangeCount { get; private set; }

		/// <summary>Replaces the translated terms in the project's topics.</summary>
		public void ScanProject() {
			ChangeCount = 0;
			if (!mProject.SupportsKeywords)
				return;
			Dictionary<string, string> keywords = Translations(mProject.IndexMapUrl), concepts = Translations(mProject.ConceptMapUrl);
			foreach (IUrl file in mProject.CollectFiles().Where(XmlDocumentWrapper.IsXmlFile)) {
				ExecContext.ThrowOnAborted();
				ExecContext.SetStatus(file.ToUIString());
				XliffFile xliff = XliffFile.GetXliff(file);
				Update(file, keywords, concepts);
				if (xliff != null && xliff.Skeleton.DoesFileExist())
					Update(xliff.Skeleton, keywords, concepts);
			}
		}

		// the translated terms of the map at url (from its XLIFF), by source
		static Dictionary<string, string> Translations(IUrl url) {
			Dictionary<string, string> terms = new Dictionary<string, string>();
			XliffFile xliff = XliffFile.GetXliff(url);
			if (xliff != null)
				foreach (TranslationUnit unit in xliff.TranslationUnits.Where(u => !u.Target.TokenizedString.IsEmpty))
					terms[unit.Source.DisplayString] = unit.Target.DisplayString;
			return terms;
		}

		void Update(IUrl url, Dictionary<string, string> keywords, Dictionary<string, string> concepts) {
			XmlDocument doc = new XmlDocument { PreserveWhitespace = true };
			doc.Load(url.ToFileSystemPath());
			int before = ChangeCount;
			foreach (XmlElement e in doc.GetElementsByTagName("*").Cast<XmlElement>().Where(e => e.NamespaceURI == XmlDocumentWrapper.TorbeTraURI && e.HasAttribute("term")).ToList()) {
				Dictionary<string, string> map = e.LocalName == "keyword" ? keywords : e.LocalName == "concept" ? concepts : null;
				if (map == null)
					continue;
				string[] terms = e.GetAttribute("term").Split(';');
				for (int i = 0; i < terms.Length; i++) {
					string translation;
					if (map.TryGetValue(terms[i].Trim(), out translation) && translation != terms[i].Trim()) {
						terms[i] = translation;
						ChangeCount++;
					}
				}
				e.SetAttribute("term", string.Join(";", terms));
			}
			if (ChangeCount > before)
				doc.Save(url.ToFileSystemPath());
		}
	}
}
