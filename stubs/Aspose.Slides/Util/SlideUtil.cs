// Stand-in for Aspose.Slides.Util.SlideUtil.
using System.Linq;
using Aspose.Slides.Pptx;
using P = DocumentFormat.OpenXml.Presentation;

namespace Aspose.Slides.Util {
	/// <summary>Slide helpers.</summary>
	public static class SlideUtil {
		/// <summary>The text frames of every shape with text on slide, groups included (not tables, not SmartArt).</summary>
		public static TextFrameEx[] GetAllTextBoxes(SlideEx slide) {
			return slide.Part.Slide.Descendants<P.Shape>().Where(s => s.TextBody != null).Select(s => new TextFrameEx(s.TextBody)).ToArray();
		}
	}
}
