// Stand-in for Aspose.Slides.Pptx.PresentationEx: a deck read and written through DocumentFormat.OpenXml. Saving as TIFF is a
// plain rendering: the slides one under another, each a white page with its shapes' text at their places.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Aspose.Slides.Export;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using A = DocumentFormat.OpenXml.Drawing;
using P = DocumentFormat.OpenXml.Presentation;

namespace Aspose.Slides.Pptx {
	/// <summary>A PowerPoint 2007+ deck, held in memory.</summary>
	public class PresentationEx {
		const int EmuPerPixel = 9525;
		readonly PresentationDocument mDocument;

		/// <summary>Reads the deck fileName (pptx, ppsx, ...).</summary>
		public PresentationEx(string fileName) {
			MemoryStream stream = new MemoryStream();
			using (FileStream file = File.OpenRead(fileName)) file.CopyTo(stream);
			mDocument = PresentationDocument.Open(stream, true);
			PresentationPart part = mDocument.PresentationPart;
			Slides = part.Presentation.SlideIdList.Elements<P.SlideId>().Select(id => new SlideEx((SlidePart)part.GetPartById(id.RelationshipId))).ToList();
			Masters = part.Presentation.SlideMasterIdList.Elements<P.SlideMasterId>().Select(id => new MasterSlideEx((SlideMasterPart)part.GetPartById(id.RelationshipId))).ToList();
		}

		/// <summary>The slides, in order.</summary>
		public IList<SlideEx> Slides { get; private set; }

		/// <summary>The slide masters.</summary>
		public IList<MasterSlideEx> Masters { get; private set; }

		/// <summary>Writes the deck to fileName in format. The binary Ppt format can't be written here.</summary>
		public void Save(string fileName, SaveFormat format) {
			switch (format) {
				case SaveFormat.Tiff:
					SaveTiff(fileName);
					return;
				case SaveFormat.Ppt:
					throw new NotSupportedException("The binary PowerPoint format (ppt) can't be written: " + fileName);
			}
			PresentationDocumentType type = format == SaveFormat.Ppsx ? PresentationDocumentType.Slideshow : PresentationDocumentType.Presentation;
			if (mDocument.DocumentType != type) mDocument.ChangeDocumentType(type);
			mDocument.Clone(fileName).Dispose();
		}

		void SaveTiff(string fileName) {
			P.SlideSize size = mDocument.PresentationPart.Presentation.SlideSize;
			int width = size.Cx / EmuPerPixel, height = size.Cy / EmuPerPixel;
			using (Bitmap image = new Bitmap(width, Math.Max(1, Slides.Count) * height, PixelFormat.Format24bppRgb))
			using (Graphics g = Graphics.FromImage(image))
			using (Font font = new Font(FontFamily.GenericSansSerif, 12)) {
				g.Clear(Color.White);
				for (int i = 0; i < Slides.Count; i++) {
					g.DrawRectangle(Pens.Gray, 0, i * height, width - 1, height - 1);
					foreach (P.Shape shape in Slides[i].Part.Slide.Descendants<P.Shape>().Where(s => s.TextBody != null && s.ShapeProperties?.Transform2D?.Offset != null)) {
						A.Transform2D at = shape.ShapeProperties.Transform2D;
						RectangleF box = new RectangleF(at.Offset.X / EmuPerPixel, i * height + at.Offset.Y / EmuPerPixel, at.Extents.Cx / EmuPerPixel, at.Extents.Cy / EmuPerPixel);
						g.DrawString(new TextFrameEx(shape.TextBody).Text.Replace('\v', '\n').Replace('\r', '\n'), font, Brushes.Black, box);
					}
				}
				image.Save(fileName, ImageFormat.Tiff);
			}
		}
	}
}
