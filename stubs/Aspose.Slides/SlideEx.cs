// Stand-in for Aspose.Slides' slide, over a slide part.
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using P = DocumentFormat.OpenXml.Presentation;

namespace Aspose.Slides.Pptx {
	/// <summary>A slide.</summary>
	public class SlideEx {
		internal SlideEx(SlidePart part) {
			Part = part;
		}

		internal SlidePart Part { get; private set; }

		/// <summary>The shapes of the shape tree, top level, in order.</summary>
		public IList<ShapeEx> Shapes {
			get { return Part.Slide.CommonSlideData.ShapeTree.ChildElements.Where(e => !(e is P.NonVisualGroupShapeProperties || e is P.GroupShapeProperties || e is P.ExtensionListWithModification)).Select(e => ShapeEx.Of(e, Part)).ToList(); }
		}
	}
}
