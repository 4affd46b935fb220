/*
 * Wraps a PowerPoint TextRange to read its text and font settings, and to get its content as RTF
 * through the clipboard.
 */
using System;
using System.Drawing;
using TELTATRO.AppKit;
using Microsoft.Office.Interop.PowerPoint;

namespace TELTATRO.MsPowerPointInteropKit {

  public class PptTextRange {

    readonly TextRange mTextRange;

    TextRange TextRange {
      get {
        return mTextRange;
      }
    }

    public string Text {
      get {
        return TextRange.Text;
      }
    }

    /// <summary>
    /// Null when part of the range is bold and part is not; the same holds for Italic and
    /// Underline.
    /// </summary>
    public bool? Bold {
      get {
        return Convert.ToNullableBool(TextRange.Font.Bold);
      }
    }

    public bool? Italic {
      get {
        return Convert.ToNullableBool(TextRange.Font.Italic);
      }
    }

    public bool? Underline {
      get {
        return Convert.ToNullableBool(TextRange.Font.Underline);
      }
    }

    public Color Color {
      get {
        return Convert.ToColor(TextRange.Font.Color);
      }
    }

    public float FontSize {
      get {
        return TextRange.Font.Size;
      }
    }

    public string FontNameAscii {
      get {
        return TextRange.Font.NameAscii;
      }
    }


    internal PptTextRange(TextRange textRange) {
      mTextRange = textRange;
    }

    /// <summary>
    /// Copy places the range on the system clipboard and overwrites what was there. If the shared
    /// pasteboard then holds "rtf" data, that is returned; otherwise the plain text is.
    /// </summary>
    public string GetRtf() {
      TextRange.Copy();
      if (Pasteboard.Shared.Contains("rtf")) {
        return (string) Pasteboard.Shared.GetData("rtf");
      }
      return Text;
    }
  }
}
