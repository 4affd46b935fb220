using System;
using System.IO;
using System.Text;
using System.Xml;

using TELTATRO.CoreKit;

namespace TELTATRO.XmlKit {
	/// <summary>
	/// Loading, saving and sniffing XML documents addressed by urls.
	/// </summary>
	public static class XmlDocumentWrapper {
		/// <summary>Namespace URI of the TorbeTra prefix.</summary>
		public const string TorbeTraURI = "http://www.vendor.example/Schemas/TorbeTra";

		private static readonly string[] smVoidElements = { "area", "base", "br", "col", "embed", "hr", "img", "input", "link", "meta", "param", "source", "track", "wbr" };

		#region loading

		private static void Load(XmlDocument doc, IUrl url, DtdProcessing dtd) {
			XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = dtd, XmlResolver = null };
			using (Stream stream = new FileStream(url.ToFileSystemPath(), FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete)) // a reload never blocks the program's own save
			using (XmlReader reader = XmlReader.Create(stream, settings, url.ToString())) {
				doc.Load(reader);
			}
		}

		/// <summary>Loads the file at url into doc (BaseURI becomes the url text).</summary>
		public static void Load(this XmlDocument doc, IUrl url) {
			Load(doc, url, DtdProcessing.Parse);
		}

		/// <summary>Loads doc from text as if it were the file at url.</summary>
		public static void Load(XmlDocument doc, IUrl url, string text, string xmlLang, XmlSpace xmlSpace) {
			XmlParserContext context = new XmlParserContext(null, null, null, null, null, null, url.ToString(), xmlLang, xmlSpace);
			XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Parse, XmlResolver = null };
			using (XmlReader reader = XmlReader.Create(new StringReader(text), settings, context)) {
				doc.Load(reader);
			}
		}

		/// <summary>Loads the file at url into doc, dropping any DOCTYPE.</summary>
		public static void LoadWithoutDocType(this XmlDocument doc, IUrl url) {
			Load(doc, url, DtdProcessing.Ignore);
		}

		/// <summary>Reads a list of urls saved by SaveUrlList.</summary>
		public static UrlList LoadUrlList(IUrl url) {
			XmlDocument doc = new XmlDocument();
			doc.Load(url);
			UrlList list = new UrlList();
			foreach (XmlNode node in doc.DocumentElement.LookupChildren("Url")) {
				list.Add(new Url(node.InnerText));
			}
			return list;
		}

		#endregion

		#region saving

		/// <summary>Saves doc to the file at url.</summary>
		public static void Save(this XmlDocument doc, IUrl url) {
			doc.Save(url.ToFileSystemPath());
		}

		/// <summary>Saves doc to url (making its folder) as XHTML: empty non-void elements get an end tag (&lt;p&gt;&lt;/p&gt;).</summary>
		public static void SaveAsXhtml(this XmlDocument doc, IUrl url) {
			Directory.CreateDirectory(Path.GetDirectoryName(url.ToFileSystemPath()));
			foreach (XmlElement element in doc.GetElementsByTagName("*")) {
				if (!element.HasChildNodes && Array.IndexOf(smVoidElements, element.LocalName) < 0) {
					element.IsEmpty = false;
				}
			}
			using (XmlWriter writer = XmlWriter.Create(url.ToFileSystemPath(), new XmlWriterSettings { Indent = !doc.PreserveWhitespace })) {
				doc.Save(writer);
			}
		}

		/// <summary>Writes doc in the encoding to a new stream positioned at its start.</summary>
		public static MemoryStream SaveToMemory(XmlDocument doc, Encoding encoding) {
			MemoryStream stream = new MemoryStream();
			StreamWriter writer = new StreamWriter(stream, encoding);
			doc.Save(writer);
			writer.Flush();
			stream.Position = 0;
			return stream;
		}

		/// <summary>Writes the urls as an XML list to the file at url.</summary>
		public static void SaveUrlList(UrlList list, IUrl url) {
			XmlDocument doc = new XmlDocument();
			XmlNode root = doc.AppendChild(doc.CreateElement("UrlList"));
			foreach (IUrl item in list) {
				root.AddChild("Url").InnerText = item.ToString();
			}
			doc.Save(url);
		}

		#endregion

		#region inspecting

		private static string RootName(IUrl url) {
			if (!url.DoesFileExist()) return null;
			try {
				using (Stream stream = new FileStream(url.ToFileSystemPath(), FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete)) // a reload never blocks the program's own save
				using (XmlReader reader = XmlReader.Create(stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null })) {
					return reader.MoveToContent() == XmlNodeType.Element ? reader.LocalName : null;
				}
			} catch (XmlException) {
				return null;
			}
		}

		/// <summary>Whether the file at url is well-formed up to its root element.</summary>
		public static bool IsXmlFile(IUrl url) {
			return RootName(url) != null;
		}

		/// <summary>The kind of XML file at url, from its root element.</summary>
		public static KnownXmlFileType GetFileType(IUrl url) {
			switch (RootName(url)) {
				case null: return KnownXmlFileType.None;
				case "xliff": return KnownXmlFileType.XliffFile;
				case "html": return KnownXmlFileType.CatapultTopicFile;
				case "CatapultBrowseSequence": return KnownXmlFileType.CatapultBrowseSequenceFile;
				case "CatapultPageLayout": return KnownXmlFileType.CatapultPageLayoutFile;
				default: return KnownXmlFileType.Unknown;
			}
		}

		/// <summary>The element at the position in document order, or null.</summary>
		public static XmlNode GetElementAt(XmlDocument doc, int position) {
			return doc.GetElementsByTagName("*")[position];
		}

		#endregion
	}
}
