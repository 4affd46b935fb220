// Stand-in for the enumerations of Aspose.Slides that TELTATRO.MsPowerPointInteropKit's PptAspose uses.
namespace Aspose.Slides {
	/// <summary>A boolean that may be left undefined (inherited).</summary>
	public enum NullableBool { NotDefined = -1, False, True }
}

namespace Aspose.Slides.Export {
	/// <summary>The formats a presentation is saved in.</summary>
	public enum SaveFormat { Ppt, Pptx, Ppsx, Tiff }
}

namespace Aspose.Slides.Pptx {
	/// <summary>A paragraph's alignment: the values of DrawingML's algn, in order.</summary>
	public enum TextAlignmentEx { NotDefined = -1, Left, Center, Right, Justify, JustifyLow, Distributed }

	/// <summary>A text's underline: the values of DrawingML's u, in order.</summary>
	public enum TextUnderlineTypeEx { NotDefined = -1, None, Words, Single, Double, Heavy, Dotted, HeavyDotted, Dashed, HeavyDashed, LongDashed, HeavyLongDashed, DotDash, HeavyDotDash, DotDotDash, HeavyDotDotDash, Wavy, HeavyWavy, DoubleWavy }

	/// <summary>A fill's kind: DrawingML's fill elements, in order.</summary>
	public enum FillTypeEx { NotDefined = -1, NoFill, Solid, Gradient, Picture, Pattern, Group }

	/// <summary>How a color is given: DrawingML's color elements, in order.</summary>
	public enum NillableColorType { NotDefined = -1, RGBPercentage, RGB, HSL, System, Scheme, Preset }
}
