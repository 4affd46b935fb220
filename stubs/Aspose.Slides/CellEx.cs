// Stand-in for Aspose.Slides' table cell, over a DrawingML a:tc.
using A = DocumentFormat.OpenXml.Drawing;

namespace Aspose.Slides.Pptx {
	/// <summary>A table cell.</summary>
	public class CellEx {
		internal CellEx(A.TableCell cell) {
			TextFrame = new TextFrameEx(cell.TextBody ?? cell.AppendChild(new A.TextBody(new A.BodyProperties(), new A.ListStyle(), new A.Paragraph())));
		}

		/// <summary>The cell's text.</summary>
		public TextFrameEx TextFrame { get; private set; }
	}
}
