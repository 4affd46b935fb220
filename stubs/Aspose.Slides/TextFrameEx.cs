// Stand-in for Aspose.Slides' text frame, over a DrawingML text body (p:txBody, a:txBody, dgm:t).
using System.Linq;
using DocumentFormat.OpenXml;

namespace Aspose.Slides.Pptx {
	/// <summary>A shape's, cell's or SmartArt node's text.</summary>
	public class TextFrameEx {
		internal TextFrameEx(OpenXmlElement body) {
			Paragraphs = new ParagraphExCollection(body);
		}

		/// <summary>The paragraphs.</summary>
		public ParagraphExCollection Paragraphs { get; private set; }

		/// <summary>The text, paragraphs ended by "\r".</summary>
		public string Text {
			get { return string.Join("\r", Paragraphs.Select(p => string.Concat(p.Portions.Select(r => r.Text)))); }
		}
	}
}
