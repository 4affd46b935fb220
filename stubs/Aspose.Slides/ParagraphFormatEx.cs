// Stand-in for Aspose.Slides' paragraph format, over DrawingML paragraph properties (pPr, defPPr).
using System;
using DocumentFormat.OpenXml;

namespace Aspose.Slides.Pptx {
	/// <summary>Paragraph properties.</summary>
	public class ParagraphFormatEx {
		static readonly string[] Alignments = { "l", "ctr", "r", "just", "justLow", "dist" };
		readonly Func<bool, OpenXmlElement> mHost;

		internal ParagraphFormatEx(Func<bool, OpenXmlElement> host) {
			mHost = host;
		}

		/// <summary>rtl.</summary>
		public NullableBool RightToLeft {
			get { return Xml.Bool(Xml.Attr(mHost(false), "rtl")); }
			set { Xml.SetAttr(mHost, "rtl", Xml.Bool(value)); }
		}

		/// <summary>algn.</summary>
		public TextAlignmentEx Alignment {
			get { return (TextAlignmentEx)Xml.Index(Xml.Attr(mHost(false), "algn"), Alignments); }
			set { Xml.SetAttr(mHost, "algn", value == TextAlignmentEx.NotDefined ? null : Alignments[(int)value]); }
		}
	}
}
