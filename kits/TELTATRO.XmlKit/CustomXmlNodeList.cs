using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace TELTATRO.XmlKit {
	/// <summary>
	/// An XmlNodeList made of the nodes of several lists, one after the other.
	/// </summary>
	public class CustomXmlNodeList : XmlNodeList, IEnumerable<XmlNode> {
		private readonly List<XmlNode> mNodes;

		/// <summary>Joins the lists.</summary>
		public CustomXmlNodeList(IEnumerable<XmlNodeList> lists) {
			mNodes = lists.SelectMany(list => list.Cast<XmlNode>()).ToList();
		}

		/// <inheritdoc/>
		public override int Count {
			get { return mNodes.Count; }
		}

		/// <inheritdoc/>
		public override XmlNode Item(int index) {
			return index >= 0 && index < mNodes.Count ? mNodes[index] : null;
		}

		/// <inheritdoc/>
		public override IEnumerator GetEnumerator() {
			return mNodes.GetEnumerator();
		}

		IEnumerator<XmlNode> IEnumerable<XmlNode>.GetEnumerator() {
			return mNodes.GetEnumerator();
		}
	}
}
