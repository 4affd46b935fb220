// Stand-in for Aspose.Slides' shape, over a shape of a slide's shape tree (p:sp, p:graphicFrame, p:pic, ...).
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using A = DocumentFormat.OpenXml.Drawing;
using Dgm = DocumentFormat.OpenXml.Drawing.Diagrams;

namespace Aspose.Slides.Pptx {
	/// <summary>A shape on a slide.</summary>
	public class ShapeEx {
		internal ShapeEx() {
		}

		/// <summary>The wrapper of e: a table, a SmartArt diagram or a plain shape.</summary>
		internal static ShapeEx Of(OpenXmlElement e, SlidePart slide) {
			return Xml.Of(e, () => {
				A.Table table = e.GetFirstChild<A.Graphic>()?.GraphicData?.GetFirstChild<A.Table>();
				if (table != null) return new TableEx(table);
				Dgm.RelationshipIds ids = e.GetFirstChild<A.Graphic>()?.GraphicData?.GetFirstChild<Dgm.RelationshipIds>();
				if (ids != null) return new SmartArt.SmartArtEx((DiagramDataPart)slide.GetPartById(ids.DataPart));
				return new ShapeEx();
			});
		}
	}
}
