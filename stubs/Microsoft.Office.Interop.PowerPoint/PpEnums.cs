// Stand-in for the enumerations of Microsoft.Office.Interop.PowerPoint that TELTATRO.MsPowerPointInteropKit's PowerPoint files use.
namespace Microsoft.Office.Interop.PowerPoint {
	/// <summary>The file format of a saved presentation.</summary>
	public enum PpSaveAsFileType {
		/// <summary>
		/// Numbered from 0 here; PowerPoint gives these members other values (ppSaveAsPresentation
		/// is 1).
		/// </summary>
		ppSaveAsPresentation,
		ppSaveAsXMLPresentation,
		ppSaveAsOpenXMLPresentation
	}

	/// <summary>How a slide show moves on.</summary>
	public enum PpAdvanceMode {
		ppAdvanceOnClick,
		ppAdvanceOnTime
	}

	/// <summary>The effect with which a slide or shape comes in.</summary>
	public enum PpEntryEffect {
		ppEffectNone,
		ppEffectCut,
		ppEffectCutThroughBlack,
		ppEffectDissolve,
		ppEffectFade,
		ppEffectUncoverDown,
		ppEffectUncoverLeft,
		ppEffectUncoverLeftDown,
		ppEffectUncoverLeftUp,
		ppEffectUncoverRight,
		ppEffectUncoverRightDown,
		ppEffectUncoverRightUp,
		ppEffectUncoverUp,
		ppEffectWipeDown,
		ppEffectWipeLeft,
		ppEffectWipeRight,
		ppEffectWipeUp,
		ppEffectBoxIn,
		ppEffectBoxOut,
		ppEffectFadeSmoothly,
		ppEffectWedge,
		ppEffectWheel1Spoke
	}

	/// <summary>The image format of an exported shape.</summary>
	public enum PpShapeFormat {
		ppShapeFormatBMP,
		ppShapeFormatEMF,
		ppShapeFormatGIF,
		ppShapeFormatJPG,
		ppShapeFormatPNG,
		ppShapeFormatWMF
	}

	/// <summary>How an exported shape is scaled.</summary>
	public enum PpExportMode {
		ppScaleXY
	}

	/// <summary>The direction of text.</summary>
	public enum PpDirection {
		ppDirectionLeftToRight,
		ppDirectionRightToLeft
	}
}
