// Stand-in for Aspose.Slides' portion collection: the a:r, a:fld and a:br of a paragraph.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using A = DocumentFormat.OpenXml.Drawing;

namespace Aspose.Slides.Pptx {
	/// <summary>A paragraph's portions.</summary>
	public class PortionExCollection : IEnumerable<PortionEx> {
		readonly A.Paragraph mParagraph;

		internal PortionExCollection(A.Paragraph p) {
			mParagraph = p;
		}

		List<PortionEx> Items {
			get { return mParagraph.ChildElements.Where(e => e is A.Run || e is A.Field || e is A.Break).Select(PortionEx.Of).ToList(); }
		}

		/// <summary>How many.</summary>
		public int Count { get { return Items.Count; } }

		/// <summary>The portion at index.</summary>
		public PortionEx this[int index] { get { return Items[index]; } }

		/// <summary>Adds portion at the paragraph's end.</summary>
		public void Add(PortionEx portion) {
			A.EndParagraphRunProperties end = mParagraph.GetFirstChild<A.EndParagraphRunProperties>();
			if (end == null) mParagraph.AppendChild(portion.Element); else end.InsertBeforeSelf(portion.Element);
		}

		/// <summary>The portions, in order.</summary>
		public IEnumerator<PortionEx> GetEnumerator() { return Items.GetEnumerator(); }

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}
}
