// Stand-in for Aspose.Slides' fill format, over the fill child of a DrawingML element (a run's rPr, uFill).
using System;
using DocumentFormat.OpenXml;
using A = DocumentFormat.OpenXml.Drawing;

namespace Aspose.Slides.Pptx {
	/// <summary>A fill: its kind, pattern and solid colors.</summary>
	public class FillFormatEx {
		static readonly string[] Kinds = { "noFill", "solidFill", "gradFill", "blipFill", "pattFill", "grpFill" };
		readonly Func<bool, OpenXmlElement> mHost;
		readonly string[] mOrder;

		internal FillFormatEx(Func<bool, OpenXmlElement> host, string[] order) {
			mHost = host;
			mOrder = order;
			PatternFormat = new PatternFormatEx(create => Xml.Sub(PatternFill, new[] { "fgClr", "bgClr" }, "bgClr", create));
			SolidFillColor = new ColorFormatEx(create => create && FillType != FillTypeEx.Solid ? null : Xml.Child(mHost(false), "solidFill"));
		}

		OpenXmlElement PatternFill(bool create) {
			OpenXmlElement f = Xml.Child(mHost(false), Kinds);
			return f != null && f.LocalName == "pattFill" ? f : null;
		}

		/// <summary>The kind of fill; setting another kind puts an empty fill of that kind.</summary>
		public FillTypeEx FillType {
			get { return (FillTypeEx)Xml.Index(Xml.Child(mHost(false), Kinds)?.LocalName, Kinds); }
			set {
				if (value == FillType) return;
				OpenXmlElement host = mHost(value != FillTypeEx.NotDefined);
				if (host != null) Xml.SetChild(host, mOrder, value == FillTypeEx.NotDefined ? null : Xml.Empty(Kinds[(int)value]), Kinds);
			}
		}

		/// <summary>The pattern fill's colors.</summary>
		public PatternFormatEx PatternFormat { get; private set; }

		/// <summary>The solid fill's color.</summary>
		public ColorFormatEx SolidFillColor { get; private set; }

		/// <summary>Whether a gradient or picture fill turns with its shape.</summary>
		public NullableBool RotateWithShape {
			get { return Xml.Bool(Xml.Attr(Turning, "rotWithShape")); }
			set { if (Turning != null) Xml.SetAttr(create => Turning, "rotWithShape", Xml.Bool(value)); }
		}

		OpenXmlElement Turning {
			get { OpenXmlElement f = Xml.Child(mHost(false), Kinds); return f is A.GradientFill || f is A.BlipFill ? f : null; }
		}
	}
}
