// Stand-in for Aspose.Slides' SmartArt, over a diagram's data part (its data model; the drawing PowerPoint caches is not redrawn).
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using Dgm = DocumentFormat.OpenXml.Drawing.Diagrams;

namespace Aspose.Slides.Pptx.SmartArt {
	/// <summary>A SmartArt diagram.</summary>
	public class SmartArtEx : ShapeEx {
		readonly DiagramDataPart mData;

		internal SmartArtEx(DiagramDataPart data) {
			mData = data;
		}

		/// <summary>Every node of the diagram, in the data model's order.</summary>
		public IList<SmartArtNodeEx> AllNodes {
			get {
				return mData.DataModelRoot.PointList.Elements<Dgm.Point>()
					.Where(p => p.Type == null || p.Type.Value == Dgm.PointValues.Node)
					.Select(p => new SmartArtNodeEx(p)).ToList();
			}
		}
	}
}
