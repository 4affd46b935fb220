// Stand-in for Aspose.Slides' SmartArt node, over a diagram data model point (dgm:pt).
using Dgm = DocumentFormat.OpenXml.Drawing.Diagrams;

namespace Aspose.Slides.Pptx.SmartArt {
	/// <summary>A node of a SmartArt diagram.</summary>
	public class SmartArtNodeEx {
		internal SmartArtNodeEx(Dgm.Point point) {
			if (point.TextBody != null) TextFrame = new TextFrameEx(point.TextBody);
		}

		/// <summary>The node's text; null when it has none.</summary>
		public TextFrameEx TextFrame { get; private set; }
	}
}
