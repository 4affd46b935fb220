// Helpers of the Aspose.Slides stand-in: DrawingML attributes and children, read and written through DocumentFormat.OpenXml.
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using A = DocumentFormat.OpenXml.Drawing;

namespace Aspose.Slides {
	/// <summary>Reads and writes DrawingML by local name. A host gives an element, creating it when asked (or null).</summary>
	static class Xml {
		internal const string Ns = "http://schemas.openxmlformats.org/drawingml/2006/main";
		internal static readonly string[] Colors = { "scrgbClr", "srgbClr", "hslClr", "sysClr", "schemeClr", "prstClr" };

		/// <summary>The wrapper annotated on e, made by make the first time.</summary>
		internal static T Of<T>(OpenXmlElement e, Func<T> make) where T : class {
			T w = e.Annotation<T>();
			if (w == null) { w = make(); e.AddAnnotation(w); }
			return w;
		}

		internal static string Attr(OpenXmlElement e, string name) {
			if (e == null) return null;
			OpenXmlAttribute a = e.GetAttributes().FirstOrDefault(x => x.LocalName == name && x.NamespaceUri == "");
			return a.LocalName == null ? null : a.Value;
		}

		/// <summary>Sets (or, with null, removes) an attribute of the host's element, made only for a value.</summary>
		internal static void SetAttr(Func<bool, OpenXmlElement> host, string name, string value) {
			OpenXmlElement e = host(value != null);
			if (e == null) return;
			if (value == null) e.RemoveAttribute(name, "");
			else e.SetAttribute(new OpenXmlAttribute(name, "", value));
		}

		internal static OpenXmlElement Child(OpenXmlElement e, params string[] names) {
			return e == null ? null : e.ChildElements.FirstOrDefault(c => c.NamespaceUri == Ns && names.Contains(c.LocalName));
		}

		/// <summary>An empty DrawingML element named name, as xml.</summary>
		internal static string Empty(string name) {
			return "<a:" + name + " xmlns:a=\"" + Ns + "\"/>";
		}

		/// <summary>Puts xml (or nothing) in place of the children named slot, at its place in order.</summary>
		internal static OpenXmlElement SetChild(OpenXmlElement parent, string[] order, string xml, params string[] slot) {
			foreach (OpenXmlElement c in parent.ChildElements.Where(c => c.NamespaceUri == Ns && slot.Contains(c.LocalName)).ToList()) c.Remove();
			if (xml == null) return null;
			OpenXmlElement tmp = (OpenXmlElement)Activator.CreateInstance(parent.GetType());
			tmp.InnerXml = xml;
			OpenXmlElement child = tmp.FirstChild;
			child.Remove();
			int at = Array.IndexOf(order, child.LocalName);
			OpenXmlElement next = parent.ChildElements.FirstOrDefault(c => Array.IndexOf(order, c.LocalName) > at);
			if (next == null) parent.AppendChild(child); else next.InsertBeforeSelf(child);
			return child;
		}

		/// <summary>The child named name of the host's element; made (empty) when create.</summary>
		internal static OpenXmlElement Sub(Func<bool, OpenXmlElement> host, string[] order, string name, bool create) {
			OpenXmlElement e = host(create);
			OpenXmlElement c = Child(e, name);
			return c != null || !create || e == null ? c : SetChild(e, order, Empty(name), name);
		}

		internal static NullableBool Bool(string v) {
			return v == null ? NullableBool.NotDefined : v == "1" || v == "true" ? NullableBool.True : NullableBool.False;
		}

		internal static string Bool(NullableBool v) {
			return v == NullableBool.NotDefined ? null : v == NullableBool.True ? "1" : "0";
		}

		internal static float Num(string v, float unit) {
			return v == null ? float.NaN : float.Parse(v, CultureInfo.InvariantCulture) / unit;
		}

		internal static string Num(float v, float unit) {
			return float.IsNaN(v) ? null : ((long)Math.Round(v * unit)).ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>The value of v in values, as the enum's index; -1 (NotDefined) when absent.</summary>
		internal static int Index(string v, string[] values) {
			return v == null ? -1 : Array.IndexOf(values, v);
		}

		/// <summary>The color a DrawingML color element gives; scheme colors through the theme of the deck it is in.</summary>
		internal static Color ColorOf(OpenXmlElement c) {
			if (c == null) return Color.Empty;
			switch (c.LocalName) {
				case "srgbClr": return Color.FromArgb(unchecked((int)0xFF000000) | int.Parse(Attr(c, "val"), NumberStyles.HexNumber));
				case "sysClr": return Attr(c, "lastClr") == null ? Color.Empty : Color.FromArgb(unchecked((int)0xFF000000) | int.Parse(Attr(c, "lastClr"), NumberStyles.HexNumber));
				case "prstClr": return Color.FromArgb(Color.FromName(Attr(c, "val")).ToArgb());
				case "schemeClr":
					OpenXmlPartRootElement root = c.Ancestors<OpenXmlPartRootElement>().LastOrDefault();
					ThemePart theme = root == null ? null : Theme(root.OpenXmlPart);
					if (theme == null) return Color.Empty;
					string name = Attr(c, "val");
					name = name == "tx1" ? "dk1" : name == "bg1" ? "lt1" : name == "tx2" ? "dk2" : name == "bg2" ? "lt2" : name;
					return ColorOf(Child(Child(theme.Theme.ThemeElements.ColorScheme, name), Colors));
			}
			return Color.Empty;
		}

		static ThemePart Theme(OpenXmlPart part) {
			if (part is SlidePart) part = ((SlidePart)part).SlideLayoutPart;
			if (part is SlideLayoutPart) part = ((SlideLayoutPart)part).SlideMasterPart;
			return part is SlideMasterPart ? ((SlideMasterPart)part).ThemePart : null;
		}
	}
}
