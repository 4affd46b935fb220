using System.Xml;

namespace TELTATRO.XmlTextKit {
	/// <summary>What a layout shows of one node: a block element, a text node or an inline tag.</summary>
	public class Box {
		internal Box(XmlNode node) {
			SourceNode = node;
		}

		/// <summary>The node shown.</summary>
		public XmlNode SourceNode { get; private set; }

		/// <summary>The node shown when it is an element, else null.</summary>
		public XmlElement SourceElement {
			get { return SourceNode as XmlElement; }
		}
	}
}
