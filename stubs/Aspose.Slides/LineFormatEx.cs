// Stand-in for Aspose.Slides' line format, over a DrawingML ln or uLn.
using System;
using DocumentFormat.OpenXml;

namespace Aspose.Slides.Pptx {
	/// <summary>A line (outline or underline): its attributes and children, as DrawingML gives them.</summary>
	public class LineFormatEx {
		static readonly string[] Order = { "noFill", "solidFill", "gradFill", "pattFill", "prstDash", "custDash", "round", "bevel", "miter", "headEnd", "tailEnd", "extLst" };
		static readonly string[] Joins = { "round", "bevel", "miter" };
		readonly Func<bool, OpenXmlElement> mHost;

		internal LineFormatEx(Func<bool, OpenXmlElement> host) {
			mHost = host;
		}

		string Get(string child, string attr) {
			return Xml.Attr(child == null ? mHost(false) : Xml.Child(mHost(false), child), attr);
		}

		void Set(string child, string attr, string value) {
			Xml.SetAttr(create => child == null ? mHost(create) : Xml.Sub(mHost, Order, child, create), attr, value);
		}

		/// <summary>algn: the pen's alignment.</summary>
		public string Alignment { get { return Get(null, "algn"); } set { Set(null, "algn", value); } }
		/// <summary>cap: the line ends' cap.</summary>
		public string CapStyle { get { return Get(null, "cap"); } set { Set(null, "cap", value); } }
		/// <summary>cmpd: single, double, ... line.</summary>
		public string Style { get { return Get(null, "cmpd"); } set { Set(null, "cmpd", value); } }
		/// <summary>The width in points; NaN when not given.</summary>
		public double Width { get { return Xml.Num(Get(null, "w"), 12700); } set { Set(null, "w", Xml.Num((float)value, 12700)); } }
		/// <summary>The head end's length.</summary>
		public string BeginArrowheadLength { get { return Get("headEnd", "len"); } set { Set("headEnd", "len", value); } }
		/// <summary>The head end's kind.</summary>
		public string BeginArrowheadStyle { get { return Get("headEnd", "type"); } set { Set("headEnd", "type", value); } }
		/// <summary>The head end's width.</summary>
		public string BeginArrowheadWidth { get { return Get("headEnd", "w"); } set { Set("headEnd", "w", value); } }
		/// <summary>The tail end's length.</summary>
		public string EndArrowheadLength { get { return Get("tailEnd", "len"); } set { Set("tailEnd", "len", value); } }
		/// <summary>The tail end's kind.</summary>
		public string EndArrowheadStyle { get { return Get("tailEnd", "type"); } set { Set("tailEnd", "type", value); } }
		/// <summary>The tail end's width.</summary>
		public string EndArrowheadWidth { get { return Get("tailEnd", "w"); } set { Set("tailEnd", "w", value); } }
		/// <summary>The preset dash.</summary>
		public string DashStyle { get { return Get("prstDash", "val"); } set { Set("prstDash", "val", value); } }
		/// <summary>The custom dash (custDash), as xml.</summary>
		public string CustomDashPattern {
			get { return Xml.Child(mHost(false), "custDash")?.OuterXml; }
			set { OpenXmlElement e = mHost(value != null); if (e != null) Xml.SetChild(e, Order, value, "custDash"); }
		}
		/// <summary>How lines join: round, bevel or miter.</summary>
		public string JoinStyle {
			get { return Xml.Child(mHost(false), Joins)?.LocalName; }
			set { OpenXmlElement e = mHost(value != null); if (e != null && value != JoinStyle) Xml.SetChild(e, Order, value == null ? null : Xml.Empty(value), Joins); }
		}
		/// <summary>The miter join's limit, in percent; NaN when not given.</summary>
		public float MiterLimit { get { return Xml.Num(Get("miter", "lim"), 1000); } set { Set("miter", "lim", Xml.Num(value, 1000)); } }
	}
}
