// Stand-in for Aspose.Slides' paragraph, over a DrawingML a:p.
using A = DocumentFormat.OpenXml.Drawing;

namespace Aspose.Slides.Pptx {
	/// <summary>A paragraph: its portions and its own properties (pPr).</summary>
	public class ParagraphEx {
		readonly ParagraphFormatEx mFormat;

		internal ParagraphEx(A.Paragraph p) {
			Portions = new PortionExCollection(p);
			mFormat = new ParagraphFormatEx(create => p.ParagraphProperties ?? (create ? p.PrependChild(new A.ParagraphProperties()) : null));
		}

		/// <summary>The runs, fields and line breaks.</summary>
		public PortionExCollection Portions { get; private set; }

		/// <summary>rtl, as the paragraph gives it.</summary>
		public NullableBool RawRightToLeft { get { return mFormat.RightToLeft; } set { mFormat.RightToLeft = value; } }

		/// <summary>algn, as the paragraph gives it.</summary>
		public TextAlignmentEx RawAlignment { get { return mFormat.Alignment; } set { mFormat.Alignment = value; } }

		/// <summary>The alignment in effect: the paragraph's own, else DrawingML's default, left (lists and masters are not read).</summary>
		public TextAlignmentEx Alignment {
			get { return RawAlignment == TextAlignmentEx.NotDefined ? TextAlignmentEx.Left : RawAlignment; }
		}
	}
}
