using System.Xml;

namespace TELTATRO.XmlKit {
	/// <summary>
	/// Creates detached nodes in one shared document, so nodes made by different creators can be appended to each other.
	/// </summary>
	public class XmlNodeCreator {
		private static readonly XmlDocument smDocument = new XmlDocument();

		private XmlNodeCreator(XmlNode node) {
			Node = node;
		}

		/// <summary>Creates the node from an XML fragment such as "&lt;langSet&gt;...&lt;/langSet&gt;".</summary>
		public XmlNodeCreator(string xml) {
			lock (smDocument) {
				Node = Parse(xml).FirstChild;
			}
		}

		/// <summary>The created node.</summary>
		public XmlNode Node { get; }

		private static XmlDocumentFragment Parse(string xml) {
			XmlDocumentFragment fragment = smDocument.CreateDocumentFragment();
			fragment.InnerXml = xml;
			return fragment;
		}

		/// <summary>Creates an empty element with the name (thread-safe).</summary>
		public static XmlNodeCreator SafeCreate(string name) {
			lock (smDocument) {
				return new XmlNodeCreator(smDocument.CreateElement(name));
			}
		}

		/// <summary>Sets an attribute of the created element.</summary>
		public void SetAttribute(string name, string value) {
			((XmlElement)Node).SetAttribute(name, value);
		}

		/// <summary>Appends the nodes of an XML fragment to the created node.</summary>
		public void AppendInnerXml(string xml) {
			lock (smDocument) {
				Node.AppendChild(Parse(xml));
			}
		}

		/// <summary>Escapes plain text for use as XML content (&amp;, &lt;, &gt;).</summary>
		public static string ToXmlText(string text) {
			lock (smDocument) {
				XmlElement element = smDocument.CreateElement("t");
				element.InnerText = text;
				return element.InnerXml;
			}
		}

		/// <summary>The plain text of XML content: tags dropped, entities resolved.</summary>
		public static string FromXmlText(string xml) {
			lock (smDocument) {
				return Parse(xml).InnerText;
			}
		}
	}
}
