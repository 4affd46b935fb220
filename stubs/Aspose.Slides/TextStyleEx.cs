// Stand-in for Aspose.Slides' text style, over a DrawingML list style (e.g. a master's p:bodyStyle).
using DocumentFormat.OpenXml;
using A = DocumentFormat.OpenXml.Drawing;

namespace Aspose.Slides.Pptx {
	/// <summary>A text style (none when the master has no text styles).</summary>
	public class TextStyleEx {
		internal TextStyleEx(OpenXmlCompositeElement style) {
			DefaultParagraphFormat = new ParagraphFormatEx(create => style?.GetFirstChild<A.DefaultParagraphProperties>() ?? (create && style != null ? style.PrependChild(new A.DefaultParagraphProperties()) : null));
		}

		/// <summary>The default paragraph properties (defPPr).</summary>
		public ParagraphFormatEx DefaultParagraphFormat { get; private set; }
	}
}
