// Stand-in for Aspose.Slides' color format, over a DrawingML element holding a color (solidFill, bgClr, highlight).
using System;
using System.Drawing;
using DocumentFormat.OpenXml;

namespace Aspose.Slides.Pptx {
	/// <summary>A color held by a DrawingML element.</summary>
	public class ColorFormatEx {
		readonly Func<bool, OpenXmlElement> mHost;

		internal ColorFormatEx(Func<bool, OpenXmlElement> host) {
			mHost = host;
		}

		OpenXmlElement Element {
			get { return Xml.Child(mHost(false), Xml.Colors); }
		}

		/// <summary>How the color is given; NotDefined when there is none. Setting a kind makes the holder, for Color to fill.</summary>
		public NillableColorType ColorType {
			get { return Element == null ? NillableColorType.NotDefined : (NillableColorType)Array.IndexOf(Xml.Colors, Element.LocalName); }
			set { if (value != NillableColorType.NotDefined) mHost(true); }
		}

		/// <summary>The color (Color.Empty when none); set as RGB, or removed with Color.Empty.</summary>
		public Color Color {
			get { return Xml.ColorOf(Element); }
			set {
				if (value == Color) return;
				OpenXmlElement host = mHost(!value.IsEmpty);
				if (host != null) Xml.SetChild(host, Xml.Colors, value.IsEmpty ? null : "<a:srgbClr xmlns:a=\"" + Xml.Ns + "\" val=\"" + (value.ToArgb() & 0xFFFFFF).ToString("X6") + "\"/>", Xml.Colors);
			}
		}

		/// <summary>The color's saturation (0..1); a different value is written as the color's sat transform.</summary>
		public float Saturation {
			get { return Color.GetSaturation(); }
			set {
				if (Element == null || value == Saturation) return;
				Xml.SetChild(Element, new[] { "sat" }, "<a:sat xmlns:a=\"" + Xml.Ns + "\" val=\"" + Xml.Num(value, 100000) + "\"/>", "sat");
			}
		}
	}
}
