/*
 * Wraps a PowerPoint TextFrame and hands out a cached PptTextRange only while the frame has text.
 */
using Microsoft.Office.Interop.PowerPoint;

namespace TELTATRO.MsPowerPointInteropKit {

  public class PptTextFrame {

    readonly TextFrame mTextFrame;
    PptTextRange mTextRange;

    TextFrame TextFrame {
      get {
        return mTextFrame;
      }
    }

    bool HasText {
      get {
        return Convert.ToBool(TextFrame.HasText);
      }
    }

    /// <summary>
    /// Re-checks HasText on every read. An empty frame returns null and drops the cache, so a later
    /// read after text is added builds a fresh wrapper.
    /// </summary>
    public PptTextRange TextRange {
      get {
        if (!HasText) {
          mTextRange = null;
          return null;
        }
        if (mTextRange == null) {
          mTextRange = new PptTextRange(TextFrame.TextRange);
        }
        return mTextRange;
      }
    }


    internal PptTextFrame(TextFrame textFrame) {
      mTextFrame = textFrame;
    }
  }
}
