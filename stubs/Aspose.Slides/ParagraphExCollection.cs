// Stand-in for Aspose.Slides' paragraph collection: the a:p of a text body.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using A = DocumentFormat.OpenXml.Drawing;

namespace Aspose.Slides.Pptx {
	/// <summary>A text body's paragraphs.</summary>
	public class ParagraphExCollection : IEnumerable<ParagraphEx> {
		readonly OpenXmlElement mBody;

		internal ParagraphExCollection(OpenXmlElement body) {
			mBody = body;
		}

		List<ParagraphEx> Items {
			get { return mBody.Elements<A.Paragraph>().Select(p => Xml.Of(p, () => new ParagraphEx(p))).ToList(); }
		}

		/// <summary>How many.</summary>
		public int Count { get { return Items.Count; } }

		/// <summary>The paragraph at index.</summary>
		public ParagraphEx this[int index] { get { return Items[index]; } }

		/// <summary>The paragraphs, in order.</summary>
		public IEnumerator<ParagraphEx> GetEnumerator() { return Items.GetEnumerator(); }

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}
}
