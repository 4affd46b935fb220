/*
 * Translates between PowerPoint interop values and this kit's own enums, units and booleans; the
 * wrapper classes call it whenever they read or write a COM property. Enum mappings come in two
 * kinds. Some fall back to an Unknown member for unmapped input. Others throw
 * NoTranslationMsPowerPointInteropException, so callers can tell a value they may ignore from one
 * they cannot handle. Size conversions use the 4:3 ratio between pixels at 96 per inch and points
 * at 72 per inch.
 */
using System;
using System.Drawing;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace TELTATRO.MsPowerPointInteropKit {

  static class Convert {

    /// <summary>
    /// Uses the invariant culture and ignores case, so "PNG" matches "png"; a null extension
    /// matches none of the literals.
    /// </summary>
    static bool IgnoreCaseEquals(string a, string b) {
      return string.Equals(a, b, StringComparison.InvariantCultureIgnoreCase);
    }


    internal static Color ToColor(ColorFormat color) {
      // The interop RGB value is an OLE color with red in the lowest byte, and FromOle unpacks it
      // in that order.
      return System.Drawing.ColorTranslator.FromOle(color.RGB);
    }

    /// <summary>
    /// Only these three save formats are supported; any other value throws rather than saving in an
    /// unintended format.
    /// </summary>
    internal static PpSaveAsFileType ToPpSaveAsFileType(PptFileType type) {
      switch (type) {
        case PptFileType.Presentation:
          return PpSaveAsFileType.ppSaveAsPresentation;
        case PptFileType.XMLPresentation:
          return PpSaveAsFileType.ppSaveAsXMLPresentation;
        case PptFileType.OpenXMLPresentation:
          return PpSaveAsFileType.ppSaveAsOpenXMLPresentation;
        default:
          throw new NoTranslationMsPowerPointInteropException();
      }
    }

    /// <summary>
    /// Any other mode, such as a mixed value, maps to Unknown instead of throwing.
    /// </summary>
    internal static PptAdvanceMode ToPptAdvanceMode(PpAdvanceMode mode) {
      switch (mode) {
        case PpAdvanceMode.ppAdvanceOnClick:
          return PptAdvanceMode.AdvanceOnClick;
        case PpAdvanceMode.ppAdvanceOnTime:
          return PptAdvanceMode.AdvanceOnTime;
      }
      return PptAdvanceMode.Unknown;
    }

    /// <summary>
    /// Unmapped effects map to Unknown instead of throwing, so a shape or slide with an unusual
    /// transition can still be read.
    /// </summary>
    internal static PptEffect ToPptEffect(PpEntryEffect effect) {
      switch (effect) {
        case PpEntryEffect.ppEffectNone:
          return PptEffect.None;
        case PpEntryEffect.ppEffectCut:
          return PptEffect.Cut;
        case PpEntryEffect.ppEffectCutThroughBlack:
          return PptEffect.CutThroughBlack;
        case PpEntryEffect.ppEffectDissolve:
          return PptEffect.Dissolve;
        case PpEntryEffect.ppEffectFade:
          return PptEffect.Fade;
        case PpEntryEffect.ppEffectUncoverDown:
          return PptEffect.UncoverDown;
        case PpEntryEffect.ppEffectUncoverLeft:
          return PptEffect.UncoverLeft;
        case PpEntryEffect.ppEffectUncoverLeftDown:
          return PptEffect.UncoverLeftDown;
        case PpEntryEffect.ppEffectUncoverLeftUp:
          return PptEffect.UncoverLeftUp;
        case PpEntryEffect.ppEffectUncoverRight:
          return PptEffect.UncoverRight;
        case PpEntryEffect.ppEffectUncoverRightDown:
          return PptEffect.UncoverRightDown;
        case PpEntryEffect.ppEffectUncoverRightUp:
          return PptEffect.UncoverRightUp;
        case PpEntryEffect.ppEffectUncoverUp:
          return PptEffect.UncoverUp;
        case PpEntryEffect.ppEffectWipeDown:
          return PptEffect.WipeDown;
        case PpEntryEffect.ppEffectWipeLeft:
          return PptEffect.WipeLeft;
        case PpEntryEffect.ppEffectWipeRight:
          return PptEffect.WipeRight;
        case PpEntryEffect.ppEffectWipeUp:
          return PptEffect.WipeUp;
        case PpEntryEffect.ppEffectBoxIn:
          return PptEffect.BoxIn;
        case PpEntryEffect.ppEffectBoxOut:
          return PptEffect.BoxOut;
        case PpEntryEffect.ppEffectFadeSmoothly:
          return PptEffect.FadeSmoothly;
        case PpEntryEffect.ppEffectWedge:
          return PptEffect.Wedge;
        case PpEntryEffect.ppEffectWheel1Spoke:
          return PptEffect.Wheel1Spoke;
      }
      return PptEffect.Unknown;
    }

    /// <summary>
    /// true gives 1 and false gives 0.
    /// </summary>
    internal static int ToInt32(bool value) {
      return System.Convert.ToInt32(value);
    }

    /// <summary>
    /// Points times 4/3, rounded with Math.Round's default to-even rule. For example, 720 pt gives
    /// 960 px, and 1.875 pt gives 2.5, which rounds to 2.
    /// </summary>
    internal static int ToPixels(double points) {
      return (int) Math.Round((points * 4) / 3);
    }

    /// <summary>
    /// The inverse, pixels times 3/4, left unrounded: 960 px gives 720.0 pt and 1 px gives 0.75 pt.
    /// </summary>
    internal static double ToPoints(int pixels) {
      return (pixels * 3d) / 4;
    }

    /// <summary>
    /// Picks the export format from a file extension given without a dot. Both "jpg" and "jpeg" map
    /// to JPG, and any other extension throws before an export is attempted.
    /// </summary>
    internal static PpShapeFormat ToPpShapeFormat(string extension) {
      if (IgnoreCaseEquals(extension, "bmp")) {
        return PpShapeFormat.ppShapeFormatBMP;
      }
      if (IgnoreCaseEquals(extension, "emf")) {
        return PpShapeFormat.ppShapeFormatEMF;
      }
      if (IgnoreCaseEquals(extension, "gif")) {
        return PpShapeFormat.ppShapeFormatGIF;
      }
      if (IgnoreCaseEquals(extension, "jpg") || IgnoreCaseEquals(extension, "jpeg")) {
        return PpShapeFormat.ppShapeFormatJPG;
      }
      if (IgnoreCaseEquals(extension, "png")) {
        return PpShapeFormat.ppShapeFormatPNG;
      }
      if (IgnoreCaseEquals(extension, "wmf")) {
        return PpShapeFormat.ppShapeFormatWMF;
      }
      throw new NoTranslationMsPowerPointInteropException();
    }

    /// <summary>
    /// Only the flowchart connector is recognized; every other auto shape is reported as Unknown.
    /// </summary>
    internal static PptAutoShapeType ToPptAutoShapeType(MsoAutoShapeType type) {
      switch (type) {
        case MsoAutoShapeType.msoShapeFlowchartConnector:
          return PptAutoShapeType.FlowchartConnector;
      }
      return PptAutoShapeType.Unknown;
    }

    /// <summary>
    /// Five shape kinds are recognized; tables, text boxes and the rest come back as Unknown.
    /// </summary>
    internal static PptShapeType ToPptShapeType(MsoShapeType type) {
      switch (type) {
        case MsoShapeType.msoAutoShape:
          return PptShapeType.AutoShape;
        case MsoShapeType.msoGroup:
          return PptShapeType.Group;
        case MsoShapeType.msoCallout:
          return PptShapeType.Callout;
        case MsoShapeType.msoPicture:
          return PptShapeType.Picture;
        case MsoShapeType.msoLine:
          return PptShapeType.Line;
      }
      return PptShapeType.Unknown;
    }

    internal static MsoTriState ToMsoTriState(bool state) {
      return (state) ? MsoTriState.msoTrue : MsoTriState.msoFalse;
    }

    /// <summary>
    /// Only msoTrue and msoFalse translate. A mixed value, such as text that is partly bold,
    /// throws, so callers that can meet mixed values should use ToNullableBool.
    /// </summary>
    internal static bool ToBool(MsoTriState state) {
      switch (state) {
        case MsoTriState.msoTrue:
          return true;
        case MsoTriState.msoFalse:
          return false;
      }
      throw new NoTranslationMsPowerPointInteropException();
    }

    /// <summary>
    /// Same as ToBool, except that msoTriStateMixed becomes null; any other value still throws.
    /// </summary>
    internal static bool? ToNullableBool(MsoTriState state) {
      switch (state) {
        case MsoTriState.msoTriStateMixed:
          return null;
        case MsoTriState.msoTrue:
          return true;
        case MsoTriState.msoFalse:
          return false;
      }
      throw new NoTranslationMsPowerPointInteropException();
    }
  }
}
