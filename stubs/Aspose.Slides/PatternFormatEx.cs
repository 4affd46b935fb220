// Stand-in for Aspose.Slides' pattern format, over a DrawingML pattFill.
using System;
using DocumentFormat.OpenXml;

namespace Aspose.Slides.Pptx {
	/// <summary>A pattern fill.</summary>
	public class PatternFormatEx {
		internal PatternFormatEx(Func<bool, OpenXmlElement> bgClr) {
			BackColorFormat = new ColorFormatEx(bgClr);
		}

		/// <summary>The pattern's background color (bgClr).</summary>
		public ColorFormatEx BackColorFormat { get; private set; }
	}
}
