using System.Collections.Generic;
using System.Linq;
using System.Xml;
using TELTATRO.CoreKit;

namespace TELTATRO.LingoTranslationMemoryInterfaceKit {
	/// <summary>A Translation Memory eXchange (TMX 1.4) document: a header and translation units.</summary>
	public class TMXFile {
		/// <summary>An empty document.</summary>
		public TMXFile() {
			TranslationUnits = new List<TranslationUnit>();
			WriteProperties = true;
		}

		/// <summary>The extension of TMX files.</summary>
		public static string Extension {
			get { return "tmx"; }
		}

		/// <summary>The units.</summary>
		public IEnumerable<TranslationUnit> TranslationUnits { get; set; }

		/// <summary>Whether the document keeps the memory's own unit properties (context, confirmation) as x- props.</summary>
		public bool WriteProperties { get; set; }

		/// <summary>The TMX document of the units.</summary>
		public XmlDocument Document {
			get {
				var doc = new XmlDocument();
				doc.AppendChild(doc.CreateXmlDeclaration("1.0", "UTF-8", null));
				XmlElement tmx = doc.CreateElement("tmx");
				tmx.SetAttribute("version", "1.4");
				doc.AppendChild(tmx);
				string[] sources = TranslationUnits.Select(u => u.SourceLanguage).Where(l => l != null).Distinct().Take(2).ToArray();
				XmlElement header = doc.CreateElement("header");
				header.SetAttribute("creationtool", "TorbeTra Lingo");
				header.SetAttribute("creationtoolversion", GlobalVariables.ProgramVersion ?? "");
				header.SetAttribute("segtype", "sentence");
				header.SetAttribute("o-tmf", "Lingo");
				header.SetAttribute("adminlang", "en-US");
				header.SetAttribute("srclang", sources.Length == 1 ? sources[0] : "*all*");
				header.SetAttribute("datatype", "plaintext");
				tmx.AppendChild(header);
				XmlElement body = doc.CreateElement("body");
				tmx.AppendChild(body);
				foreach (TranslationUnit unit in TranslationUnits)
					body.AppendChild(unit.ToXml(doc, WriteProperties));
				return doc;
			}
		}

		/// <summary>The TMX file at url.</summary>
		public static TMXFile Load(IUrl url) {
			var doc = new XmlDocument();
			doc.Load(url.ToFileSystemPath());
			XmlElement header = doc.DocumentElement["header"];
			string srclang = header == null ? null : header.GetAttribute("srclang");
			if (srclang == "*all*")
				srclang = null;
			var units = new List<TranslationUnit>();
			XmlElement body = doc.DocumentElement["body"];
			if (body != null)
				foreach (XmlNode tu in body.SelectNodes("tu"))
					units.Add(new TranslationUnit(tu, srclang));
			return new TMXFile { TranslationUnits = units };
		}

		/// <summary>Writes the document to url.</summary>
		public void Save(IUrl url) {
			Document.Save(url.ToFileSystemPath());
		}
	}
}
