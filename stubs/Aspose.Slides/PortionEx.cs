// Stand-in for Aspose.Slides' portion: a DrawingML text run (a:r), field (a:fld) or line break (a:br, text "\v").
using System;
using DocumentFormat.OpenXml;
using A = DocumentFormat.OpenXml.Drawing;

namespace Aspose.Slides.Pptx {
	/// <summary>A piece of a paragraph with one formatting: its text and its character properties (rPr).</summary>
	public class PortionEx {
		static readonly string[] Order = { "ln", "noFill", "solidFill", "gradFill", "blipFill", "pattFill", "grpFill", "effectLst", "effectDag", "highlight", "uLnTx", "uLn", "uFillTx", "uFill", "latin", "ea", "cs", "sym", "hlinkClick", "hlinkMouseOver", "rtl", "extLst" };
		static readonly string[] Underlines = { "none", "words", "sng", "dbl", "heavy", "dotted", "dottedHeavy", "dash", "dashHeavy", "dashLong", "dashLongHeavy", "dotDash", "dotDashHeavy", "dotDotDash", "dotDotDashHeavy", "wavy", "wavyHeavy", "wavyDbl" };
		OpenXmlElement mElement;
		FieldEx mField;

		/// <summary>An empty portion, not yet in a paragraph.</summary>
		public PortionEx() : this("") {
		}

		/// <summary>A portion with text, not yet in a paragraph.</summary>
		public PortionEx(string text) : this(new A.Run(new A.RunProperties(), new A.Text(text))) {
			mElement.AddAnnotation(this);
		}

		PortionEx(OpenXmlElement element) {
			mElement = element;
			EffectFormat = new EffectFormatEx(create => Xml.Sub(Props, Order, "effectLst", create));
			LineFormat = new LineFormatEx(create => Xml.Sub(Props, Order, "ln", create));
			UnderlineLineFormat = new LineFormatEx(create => Xml.Sub(Props, Order, "uLn", create));
			FillFormat = new FillFormatEx(Props, Order);
			UnderlineFillFormat = new FillFormatEx(create => Xml.Sub(Props, Order, "uFill", create), new string[0]);
			HighlightColor = new ColorFormatEx(create => Xml.Sub(Props, Order, "highlight", create));
		}

		internal static PortionEx Of(OpenXmlElement e) {
			return Xml.Of(e, () => new PortionEx(e));
		}

		internal OpenXmlElement Element {
			get { return mElement; }
		}

		OpenXmlElement Props(bool create) {
			OpenXmlElement p = mElement.GetFirstChild<A.RunProperties>();
			return p != null || !create ? p : mElement.PrependChild(new A.RunProperties());
		}

		string Get(string attr) {
			return Xml.Attr(Props(false), attr);
		}

		void Set(string attr, string value) {
			Xml.SetAttr(Props, attr, value);
		}

		string GetChild(string name) {
			return Xml.Child(Props(false), name)?.OuterXml;
		}

		void SetChild(string xml, params string[] names) {
			OpenXmlElement p = Props(xml != null);
			if (p != null) Xml.SetChild(p, Order, xml, names);
		}

		/// <summary>The text; "\v" for a line break. Setting text on a line break makes it a run.</summary>
		public string Text {
			get { return mElement is A.Break ? "\v" : mElement.GetFirstChild<A.Text>()?.Text ?? ""; }
			set {
				if (mElement is A.Break) {
					A.Run run = new A.Run();
					if (Props(false) != null) run.AppendChild(Props(false).CloneNode(true));
					mElement.InsertAfterSelf(run);
					mElement.Remove();
					mElement.RemoveAnnotations<PortionEx>();
					mElement = run;
					run.AddAnnotation(this);
				}
				(mElement.GetFirstChild<A.Text>() ?? mElement.AppendChild(new A.Text())).Text = value;
			}
		}

		/// <summary>The field, for a field portion; null otherwise.</summary>
		public FieldEx Field {
			get {
				if (mField == null && mElement is A.Field) mField = new FieldEx((A.Field)mElement);
				return mField;
			}
		}

		/// <summary>lang.</summary>
		public string RawLanguageId { get { return Get("lang"); } set { Set("lang", value); } }
		/// <summary>b.</summary>
		public NullableBool RawFontBold { get { return Xml.Bool(Get("b")); } set { Set("b", Xml.Bool(value)); } }
		/// <summary>i.</summary>
		public NullableBool RawFontItalic { get { return Xml.Bool(Get("i")); } set { Set("i", Xml.Bool(value)); } }
		/// <summary>kumimoji.</summary>
		public NullableBool RawKumimoji { get { return Xml.Bool(Get("kumimoji")); } set { Set("kumimoji", Xml.Bool(value)); } }
		/// <summary>normalizeH.</summary>
		public NullableBool RawNormaliseHeight { get { return Xml.Bool(Get("normalizeH")); } set { Set("normalizeH", Xml.Bool(value)); } }
		/// <summary>noProof.</summary>
		public NullableBool RawProofDisabled { get { return Xml.Bool(Get("noProof")); } set { Set("noProof", Xml.Bool(value)); } }
		/// <summary>The size in points (sz); NaN when not given.</summary>
		public float RawFontHeight { get { return Xml.Num(Get("sz"), 100); } set { Set("sz", Xml.Num(value, 100)); } }
		/// <summary>The spacing in points (spc); NaN when not given.</summary>
		public float RawSpacing { get { return Xml.Num(Get("spc"), 100); } set { Set("spc", Xml.Num(value, 100)); } }
		/// <summary>The baseline shift in percent; NaN when not given.</summary>
		public float RawEscapement { get { return Xml.Num(Get("baseline"), 1000); } set { Set("baseline", Xml.Num(value, 1000)); } }
		/// <summary>The smallest size kerned, in points; NaN when not given.</summary>
		public float RawKerningMinimalSize { get { return Xml.Num(Get("kern"), 100); } set { Set("kern", Xml.Num(value, 100)); } }
		/// <summary>strike.</summary>
		public string RawStrikethroughType { get { return Get("strike"); } set { Set("strike", value); } }
		/// <summary>cap.</summary>
		public string RawTextCapType { get { return Get("cap"); } set { Set("cap", value); } }
		/// <summary>bmk.</summary>
		public string BookmarkId { get { return Get("bmk"); } set { Set("bmk", value); } }
		/// <summary>smtClean: whether smart tags need no update (the default).</summary>
		public bool SmartTagClean { get { return Get("smtClean") != "0" && Get("smtClean") != "false"; } set { Set("smtClean", value ? null : "0"); } }
		/// <summary>u.</summary>
		public TextUnderlineTypeEx RawFontUnderline {
			get { return (TextUnderlineTypeEx)Xml.Index(Get("u"), Underlines); }
			set { Set("u", value == TextUnderlineTypeEx.NotDefined ? null : Underlines[(int)value]); }
		}
		/// <summary>The Latin font (latin), as xml.</summary>
		public string RawLatinFont { get { return GetChild("latin"); } set { SetChild(value, "latin"); } }
		/// <summary>The East Asian font (ea), as xml.</summary>
		public string RawEastAsianFont { get { return GetChild("ea"); } set { SetChild(value, "ea"); } }
		/// <summary>The complex script font (cs), as xml.</summary>
		public string RawComplexScriptFont { get { return GetChild("cs"); } set { SetChild(value, "cs"); } }
		/// <summary>The symbol font (sym), as xml.</summary>
		public string RawSymbolFont { get { return GetChild("sym"); } set { SetChild(value, "sym"); } }
		/// <summary>The hyperlink on click, as xml.</summary>
		public string HLinkClick { get { return GetChild("hlinkClick"); } set { SetChild(value, "hlinkClick"); } }
		/// <summary>The hyperlink on mouse over, as xml.</summary>
		public string HLinkMouseOver { get { return GetChild("hlinkMouseOver"); } set { SetChild(value, "hlinkMouseOver"); } }
		/// <summary>Whether the underline has its own fill (uFill) or the text's (uFillTx).</summary>
		public NullableBool RawIsHardUnderlineFill {
			get { return Hard("uFill", "uFillTx"); }
			set { SetHard(value, "uFill", "uFillTx"); }
		}
		/// <summary>Whether the underline has its own line (uLn) or the text's (uLnTx).</summary>
		public NullableBool RawIsHardUnderlineLine {
			get { return Hard("uLn", "uLnTx"); }
			set { SetHard(value, "uLn", "uLnTx"); }
		}

		NullableBool Hard(string own, string text) {
			return GetChild(own) != null ? NullableBool.True : GetChild(text) != null ? NullableBool.False : NullableBool.NotDefined;
		}

		void SetHard(NullableBool value, string own, string text) {
			if (value == Hard(own, text)) return;
			SetChild(value == NullableBool.False ? Xml.Empty(text) : value == NullableBool.True && GetChild(own) == null ? Xml.Empty(own) : null, own, text);
		}

		/// <summary>The effects.</summary>
		public EffectFormatEx EffectFormat { get; private set; }
		/// <summary>The text's outline (ln).</summary>
		public LineFormatEx LineFormat { get; private set; }
		/// <summary>The underline's line (uLn).</summary>
		public LineFormatEx UnderlineLineFormat { get; private set; }
		/// <summary>The text's fill.</summary>
		public FillFormatEx FillFormat { get; private set; }
		/// <summary>The underline's fill (uFill).</summary>
		public FillFormatEx UnderlineFillFormat { get; private set; }
		/// <summary>The highlight color.</summary>
		public ColorFormatEx HighlightColor { get; private set; }
	}
}
