// Stand-in for Aspose.Slides' master slide, over a slide master part.
using DocumentFormat.OpenXml.Packaging;
using A = DocumentFormat.OpenXml.Drawing;

namespace Aspose.Slides.Pptx {
	/// <summary>A slide master.</summary>
	public class MasterSlideEx {
		internal MasterSlideEx(SlideMasterPart part) {
			BodyStyle = new TextStyleEx(part.SlideMaster.TextStyles?.BodyStyle);
		}

		/// <summary>The style of body text (p:bodyStyle).</summary>
		public TextStyleEx BodyStyle { get; private set; }
	}
}
