/*
 * Wraps one PowerPoint Shape and exposes its animation, fill, line, geometry and text in kit
 * types. Geometry comes in points straight from COM, and the Px variants convert each value
 * separately through Convert.ToPixels. Callout handles and line endpoints are computed from the
 * shape's bounds and its adjustment values or flip flags. Group items and the text frame are
 * returned as further wrappers, and the text frame wrapper is cached.
 */
using System.Drawing;
using TELTATRO.CoreKit;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace TELTATRO.MsPowerPointInteropKit {

  public class PptShape {

    readonly Shape mShape;
    /// <summary>
    /// Cache for the TextFrame property; it is cleared whenever the shape reports no text frame.
    /// </summary>
    PptTextFrame mTextFrame = null;

    public bool HasAnimation {
      get {
        // Throws NoTranslation if PowerPoint reports a mixed value for Animate.
        return Convert.ToBool(Shape.AnimationSettings.Animate);
      }
    }

    public PptEffect EntryEffect {
      get {
        return Convert.ToPptEffect(Shape.AnimationSettings.EntryEffect);
      }
    }

    public int AnimationOrder {
      get {
        return Shape.AnimationSettings.AnimationOrder;
      }
    }

    public PptAdvanceMode AdvanceMode {
      get {
        return Convert.ToPptAdvanceMode(Shape.AnimationSettings.AdvanceMode);
      }
    }

    public bool FillVisible {
      get {
        return Convert.ToBool(Shape.Fill.Visible);
      }
    }

    public float FillTransparency {
      get {
        return Shape.Fill.Transparency;
      }
    }

    public Color FillForeColor {
      get {
        return Convert.ToColor(Shape.Fill.ForeColor);
      }
    }

    int AdjustmentsCount {
      get {
        return Shape.Adjustments.Count;
      }
    }

    /// <summary>
    /// Each handle takes two adjustment values, so an odd count drops the last one.
    /// </summary>
    public int CalloutHandlesCount {
      get {
        return AdjustmentsCount / 2;
      }
    }

    float GetAdjustment(int zeroBasedIndex) {
      return Shape.Adjustments[zeroBasedIndex + 1];
    }

    /// <summary>
    /// Handle i reads the zero-based adjustments 2i and 2i+1 (1-based 2i+1 and 2i+2). Each value is
    /// treated as a fraction of the shape's width or height and offset from its top-left corner.
    /// For example, handle 1 reads 1-based adjustments 3 and 4.
    /// </summary>
    public PointF GetCalloutHandlePt(int zeroBasedIndex) {
      int xIndex = zeroBasedIndex * 2;
      int yIndex = xIndex + 1;
      float y = GetAdjustment(xIndex);
      float x = GetAdjustment(yIndex);
      float top = TopPt + (HeightPt * y);
      float left = LeftPt + (WidthPt * x);
      return new PointF(left, top);
    }

    /// <summary>
    /// Rounds the point position, not the shape's pixel edges, so the result can differ by one
    /// pixel from one computed from LeftPx or TopPx.
    /// </summary>
    public Point GetCalloutHandlePx(int zeroBasedIndex) {
      PointF pt = GetCalloutHandlePt(zeroBasedIndex);
      int x = Convert.ToPixels(pt.X);
      int y = Convert.ToPixels(pt.Y);
      return new Point(x, y);
    }

    public int GroupItemsCount {
      get {
        return Shape.GroupItems.Count;
      }
    }

    public PptShape WrapGroupItem(int zeroBasedIndex) {
      // Zero-based index mapped onto the 1-based GroupItems collection; this throws for shapes
      // that are not groups.
      return new PptShape(Shape.GroupItems[zeroBasedIndex + 1]);
    }

    public bool LineVisible {
      get {
        return Convert.ToBool(Shape.Line.Visible);
      }
    }

    public float LineTransparency {
      get {
        return Shape.Line.Transparency;
      }
    }

    float LineWeightPt {
      get {
        // Clamping makes such a value report 0 pt and 0 px.
        return System.Math.Max(0, Shape.Line.Weight); // the weight may come back as -4.179900133760832E+33 without any explanation
      }
    }

    public int LineWeightPx {
      get {
        return Convert.ToPixels(LineWeightPt);
      }
    }

    public Color LineForeColor {
      get {
        return Convert.ToColor(Shape.Line.ForeColor);
      }
    }

    /// <summary>
    /// The flip flags pick which corner the line starts at. With only a horizontal flip, it begins
    /// at the top-right and ends at the bottom-left.
    /// </summary>
    public PointF LineBeginPt {
      get {
        return new PointF(HorizontalFlip ? RightPt : LeftPt, VerticalFlip ? BottomPt : TopPt);
      }
    }

    /// <summary>
    /// Each edge is rounded on its own. For example, Left 0.375 pt and Width 0.375 pt give LeftPx
    /// 0, WidthPx 0 and RightPx 1.
    /// </summary>
    public Point LineBeginPx {
      get {
        return new Point(HorizontalFlip ? RightPx : LeftPx, VerticalFlip ? BottomPx : TopPx);
      }
    }

    public PointF LineEndPt {
      get {
        return new PointF(HorizontalFlip ? LeftPt : RightPt, VerticalFlip ? TopPt : BottomPt);
      }
    }

    public Point LineEndPx {
      get {
        return new Point(HorizontalFlip ? LeftPx : RightPx, VerticalFlip ? TopPx : BottomPx);
      }
    }

    public float LeftPt {
      get {
        return Shape.Left;
      }
    }

    public int LeftPx {
      get {
        return Convert.ToPixels(LeftPt);
      }
    }

    public float TopPt {
      get {
        return Shape.Top;
      }
    }

    public int TopPx {
      get {
        return Convert.ToPixels(TopPt);
      }
    }

    public float WidthPt {
      get {
        return Shape.Width;
      }
    }

    public int WidthPx {
      get {
        return Convert.ToPixels(WidthPt);
      }
    }

    public float HeightPt {
      get {
        return Shape.Height;
      }
    }

    public int HeightPx {
      get {
        return Convert.ToPixels(HeightPt);
      }
    }

    float RightPt {
      get {
        return LeftPt + WidthPt;
      }
    }

    int RightPx {
      get {
        return Convert.ToPixels(RightPt);
      }
    }

    float BottomPt {
      get {
        return TopPt + HeightPt;
      }
    }

    public int BottomPx {
      get {
        return Convert.ToPixels(BottomPt);
      }
    }

    Shape Shape {
      get {
        return mShape;
      }
    }

    /// <summary>
    /// Re-checks HasTextFrame on every read, so a shape that loses its text frame gets null and
    /// drops the cached wrapper.
    /// </summary>
    public PptTextFrame TextFrame {
      get {
        if (!HasTextFrame) {
          mTextFrame = null;
          return null;
        }
        if (mTextFrame == null) {
          mTextFrame = new PptTextFrame(Shape.TextFrame);
        }
        return mTextFrame;
      }
    }

    bool HasTextFrame {
      get {
        return Convert.ToBool(Shape.HasTextFrame);
      }
    }

    /// <summary>
    /// Null when there is no text frame, or when the frame reports no text, because
    /// PptTextFrame.TextRange is then null.
    /// </summary>
    public string Text {
      get {
        if (TextFrame != null) {
          if (TextFrame.TextRange != null) {
            return TextFrame.TextRange.Text;
          }
          return null;
        }
        return null;
      }
    }

    public int ZOrderPosition {
      get {
        return Shape.ZOrderPosition;
      }
    }

    public string Name {
      get {
        return Shape.Name;
      }
    }

    public PptShapeType Type {
      get {
        return Convert.ToPptShapeType(Shape.Type);
      }
    }

    public PptAutoShapeType AutoShapeType {
      get {
        return Convert.ToPptAutoShapeType(Shape.AutoShapeType);
      }
    }

    bool HorizontalFlip {
      get {
        return Convert.ToBool(Shape.HorizontalFlip);
      }
    }

    bool VerticalFlip {
      get {
        return Convert.ToBool(Shape.VerticalFlip);
      }
    }


    internal PptShape(Shape shape) {
      mShape = shape;
    }

    /// <summary>
    /// The export format comes from the path's extension, so an unknown extension throws before
    /// anything is written. Size 0 by 0 with ppScaleXY is passed to PowerPoint.
    /// </summary>
    public void Export(IUrl path) {
      Shape.Export(path.ToFileSystemPath(), Convert.ToPpShapeFormat(path.Extension), 0, 0, PpExportMode.ppScaleXY);
    }
  }
}
