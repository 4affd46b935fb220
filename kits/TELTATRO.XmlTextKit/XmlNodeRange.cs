using System.Xml;

namespace TELTATRO.XmlTextKit {
	/// <summary>A stretch of an XML document from one <see cref="XmlNodePath"/> to another, independent of any layout.</summary>
	public class XmlNodeRange {
		/// <summary>The empty range at from.</summary>
		public XmlNodeRange(XmlNodePath from) : this(from, from) {
		}

		/// <summary>The range from one path to another.</summary>
		internal XmlNodeRange(XmlNodePath from, XmlNodePath to) {
			FromPath = from;
			ToPath = to;
		}

		/// <summary>The range of a text "from" or "from,to", each path being its steps separated by '/' (such as 0/1/3/5).</summary>
		public XmlNodeRange(string text) {
			string[] parts = text.Split(',');
			FromPath = XmlNodePath.Parse(parts[0]);
			ToPath = parts.Length > 1 ? XmlNodePath.Parse(parts[1]) : FromPath;
		}

		/// <summary>The range holding node: all of a text node's text, or an element from before it to after it.</summary>
		public XmlNodeRange(XmlNode node) {
			if (node is XmlCharacterData) {
				FromPath = XmlNodePath.FromPosition(node, 0);
				ToPath = XmlNodePath.FromPosition(node, node.Value.Length);
			} else {
				int index = XmlNodePath.IndexOf(node);
				FromPath = XmlNodePath.FromPosition(node.ParentNode, index);
				ToPath = XmlNodePath.FromPosition(node.ParentNode, index + 1);
			}
		}

		/// <summary>Where the range starts.</summary>
		public XmlNodePath FromPath { get; private set; }

		/// <summary>Where the range ends.</summary>
		public XmlNodePath ToPath { get; private set; }
	}
}
