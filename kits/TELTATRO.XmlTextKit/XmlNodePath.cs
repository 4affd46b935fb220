using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace TELTATRO.XmlTextKit {
	/// <summary>
	/// A position in an XML document: the child indices from the document node down to a node, then an offset
	/// (a character offset in a text node, a child index in an element).
	/// </summary>
	public class XmlNodePath {
		readonly List<int> mSteps;

		/// <summary>The path of the given steps.</summary>
		public XmlNodePath(List<int> steps) {
			mSteps = steps;
		}

		/// <summary>The number of steps.</summary>
		public int Count {
			get { return mSteps.Count; }
		}

		/// <summary>The step at index.</summary>
		public int this[int index] {
			get { return mSteps[index]; }
		}

		/// <summary>The last step: the offset in the node.</summary>
		public int Last {
			get { return mSteps[mSteps.Count - 1]; }
		}

		/// <summary>The path of offset in node.</summary>
		internal static XmlNodePath FromPosition(XmlNode node, int offset) {
			List<int> steps = new List<int> { offset };
			for (XmlNode n = node; n != null && n.ParentNode != null; n = n.ParentNode)
				steps.Insert(0, IndexOf(n));
			return new XmlNodePath(steps);
		}

		/// <summary>The index of n among its parent's children.</summary>
		internal static int IndexOf(XmlNode n) {
			int index = 0;
			for (XmlNode sibling = n.PreviousSibling; sibling != null; sibling = sibling.PreviousSibling)
				index++;
			return index;
		}

		/// <summary>Reads a path written as its steps separated by '/'.</summary>
		internal static XmlNodePath Parse(string text) {
			return new XmlNodePath(text.Split('/').Select(int.Parse).ToList());
		}

		/// <summary>The node and offset the path leads to in doc; false when doc has no such node.</summary>
		internal bool TryResolve(XmlDocument doc, out XmlNode node, out int offset) {
			node = doc;
			offset = 0;
			for (int i = 0; i < mSteps.Count - 1; i++) {
				if (node == null || mSteps[i] < 0 || mSteps[i] >= node.ChildNodes.Count)
					return false;
				node = node.ChildNodes[mSteps[i]];
			}
			offset = mSteps.Count == 0 ? 0 : Last;
			return node != null && mSteps.Count > 0;
		}
	}
}
