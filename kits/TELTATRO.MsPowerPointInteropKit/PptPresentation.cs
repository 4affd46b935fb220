/*
 * Wraps a PowerPoint Presentation to report slide count and slide size in points and pixels, to
 * save a copy, and to hand out PptSlide wrappers. It also keeps a language name, a language ID and
 * an RTL flag as local state, and SwitchRTL pushes these onto the text of the slide master, every
 * notes page and every slide. Set the language and RTLLanguage before calling SwitchRTL, because
 * SwitchRTLRun reads only these stored values.
 */
using System.Globalization;
using TELTATRO.CoreKit;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace TELTATRO.MsPowerPointInteropKit {

  public class PptPresentation {
    readonly Presentation mPresentation;

    string mDefaultLanguage;
    bool mRtlLanguage;
    MsoLanguageID mLanguageID;

    Presentation Presentation {
      get {
        return mPresentation;
      }
    }

    public int SlideCount {
      get {
        return Presentation.Slides.Count;
      }
    }

    public float SlideWidthPt {
      get {
        return Presentation.PageSetup.SlideWidth;
      }
    }

    public int SlideWidthPx {
      get {
        return Convert.ToPixels(SlideWidthPt);
      }
    }

    public float SlideHeightPt {
      get {
        return Presentation.PageSetup.SlideHeight;
      }
    }

    public int SlideHeightPx {
      get {
        return Convert.ToPixels(SlideHeightPt);
      }
    }

    /// <summary>
    /// Computed lazily from the language of the first shape on the first slide, using COM's 1-based
    /// indexes. If that shape has no text frame, the field stays null, so the check repeats on
    /// every read. If anything throws, the result is cached as "".
    /// </summary>
    public string DefaultLanguage {
      get {
        if (string.IsNullOrEmpty(mDefaultLanguage)) {
          try {
            if (Presentation.Slides.Count > 0
                && Presentation.Slides[1].Shapes.Count > 0
                && Presentation.Slides[1].Shapes[1].HasTextFrame == MsoTriState.msoTrue
                && Presentation.Slides[1].Shapes[1].TextFrame.TextRange != null) {
              // LanguageID is a Windows LCID, so CultureInfo can turn it into a two-letter name
              // such as "en".
              mDefaultLanguage = new CultureInfo((int) Presentation.Slides[1].Shapes[1].TextFrame.TextRange.LanguageID).TwoLetterISOLanguageName;
            }
          }
          catch {
            mDefaultLanguage = "";
          }
        }
        return mDefaultLanguage;
      }
      // The name is stored even when CultureInfo rejects it; in that case LanguageID keeps its
      // previous value. Setting "" makes the next read derive the language again.
      set {
        mDefaultLanguage = value;

        try {
          LanguageID = (MsoLanguageID) new CultureInfo(mDefaultLanguage).LCID;
        }
        catch { }
      }
    }

    /// <summary>
    /// Holds only what was assigned here or through DefaultLanguage; it is not read back from the
    /// presentation.
    /// </summary>
    public MsoLanguageID LanguageID {
      get {
        return mLanguageID;
      }
      // The stored value is kept even if PowerPoint refuses it, and SwitchRTLRun still applies it
      // to each text range.
      set {
        mLanguageID = value;

        try {
          Presentation.DefaultLanguageID = mLanguageID;
        }
        catch { }
      }
    }

    public bool RTLLanguage {
      get {
        return mRtlLanguage;
      }
      set {
        mRtlLanguage = value;
      }
    }


    internal PptPresentation(Presentation presentation) {
      mPresentation = presentation;
    }

    public void SaveCopyAs(IUrl fileName, PptFileType fileType, bool embedTrueTypeFonts) {
      // The copy goes to the file-system path of the URL. An unsupported file type throws in
      // Convert before PowerPoint is called.
      Presentation.SaveCopyAs(fileName.ToFileSystemPath(), Convert.ToPpSaveAsFileType(fileType), Convert.ToMsoTriState(embedTrueTypeFonts));
    }

    public void SwitchRTL() {
      // Master shapes first, then for each slide its notes-page shapes and its own shapes; each
      // shape gets the same direction and language.
      foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in Presentation.SlideMaster.Shapes) {
        SwitchRTLRun(shape);
      }

      foreach (Slide slide in Presentation.Slides) {
        // notes
        foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in slide.NotesPage.Shapes) {
          SwitchRTLRun(shape);
        }
        // shapes
        foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in slide.Shapes) {
          SwitchRTLRun(shape);
        }
      }
    }

    public void SwitchRTLRun(Microsoft.Office.Interop.PowerPoint.Shape shape) {
      // Shapes without text, or with empty text, are left untouched. The table check below still
      // runs for them.
      if (shape.HasTextFrame == MsoTriState.msoTrue) {
        if ((shape.TextFrame.TextRange != null) && (!string.IsNullOrEmpty(shape.TextFrame.TextRange.Text))) {
          // The run direction and the paragraph direction are both set, to right-to-left or
          // left-to-right as the flag chooses; a failed language assignment is ignored.
          if (RTLLanguage) {
            shape.TextFrame.TextRange.RtlRun();
            shape.TextFrame.TextRange.ParagraphFormat.TextDirection = PpDirection.ppDirectionRightToLeft;
            try {
              shape.TextFrame.TextRange.LanguageID = LanguageID;
            }
            catch { }
          }
          else {
            shape.TextFrame.TextRange.LtrRun();
            shape.TextFrame.TextRange.ParagraphFormat.TextDirection = PpDirection.ppDirectionLeftToRight;
            try {
              shape.TextFrame.TextRange.LanguageID = LanguageID;
            }
            catch { }
          }
        }
      }

      // Table cells are walked column by column, and each cell's shape recurses through this
      // method.
      if (shape.HasTable == MsoTriState.msoTrue) {
        foreach (Column column in shape.Table.Columns) {
          foreach (Cell cell in column.Cells) {
            SwitchRTLRun(cell.Shape);
          }
        }
      }
    }

    /// <summary>
    /// Wraps the slide.
    /// </summary>
    /// <param name="zeroBasedIndex">Zero based index.</param>
    public PptSlide WrapSlide(int zeroBasedIndex) {
      // COM collections start at 1, so index 0 wraps Slides[1].
      int index = zeroBasedIndex + 1;
      return new PptSlide(Presentation.Slides[index]);
    }
  }
}
