/*
 * Wraps one PowerPoint Slide to read its transition, master and identity settings, to wrap its
 * shapes and notes pages by zero-based index, and to export it as an image. ExportBackground
 * temporarily hides every shape so that only the background is rendered, and restores each shape's
 * visibility afterwards.
 */
using System;
using TELTATRO.CoreKit;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace TELTATRO.MsPowerPointInteropKit {

  public class PptSlide {

    readonly Slide mSlide;

    public PptEffect EntryEffect {
      get {
        // A failure to read the transition is reported as no effect instead of propagating.
        try {
          return Convert.ToPptEffect(Slide.SlideShowTransition.EntryEffect);
        }
        catch {
          return PptEffect.None;
        }
      }
    }

    public bool AdvanceOnClick {
      get {
        return Convert.ToBool(Slide.SlideShowTransition.AdvanceOnClick);
      }
    }

    public bool AdvanceOnTime {
      get {
        return Convert.ToBool(Slide.SlideShowTransition.AdvanceOnTime);
      }
    }

    public float AdvanceTime {
      get {
        return Slide.SlideShowTransition.AdvanceTime;
      }
    }

    /// <summary>
    /// Seconds times 1000, truncated toward zero: 2.5 s gives 2500, and 0.0015 s gives 1.
    /// </summary>
    public int AdvanceTimeMS {
      get {
        return (int) (AdvanceTime * 1000);
      }
    }

    public bool DisplayMasterShapes {
      get {
        return Convert.ToBool(Slide.DisplayMasterShapes);
      }
    }

    public bool FollowMasterBackground {
      get {
        return Convert.ToBool(Slide.FollowMasterBackground);
      }
    }

    public string MasterName {
      get {
        return Slide.Master.Name;
      }
    }

    Slide Slide {
      get {
        return mSlide;
      }
    }

    public string Name {
      get {
        return Slide.Name;
      }
    }

    public int SlideId {
      get {
        return Slide.SlideID;
      }
    }

    public int SlideIndex {
      get {
        return Slide.SlideIndex;
      }
    }

    public int NotesPageCount {
      get {
        return Slide.NotesPage.Count;
      }
    }

    public int ShapeCount {
      get {
        return Slide.Shapes.Count;
      }
    }


    internal PptSlide(Slide slide) {
      mSlide = slide;
    }

    /// <summary>
    /// Wraps the notes page.
    /// </summary>
    /// <param name="zeroBasedIndex">Zero based index.</param>
    public PptSlide WrapNotesPage(int zeroBasedIndex) {
      // Converts to the 1-based NotesPage index, so 0 wraps the first notes page.
      int index = zeroBasedIndex + 1;
      return new PptSlide(Slide.NotesPage[index]);
    }

    public PptShape WrapShape(int zeroBasedIndex) {
      int index = zeroBasedIndex + 1;
      return new PptShape(Slide.Shapes[index]);
    }

    public void Export(IUrl path, int width, int height) {
      // The extension is passed as PowerPoint's filter name, so it sets the image format.
      Slide.Export(path.ToFileSystemPath(), path.Extension, width, height);
    }

    public void ExportBackground(IUrl path, int width, int height) {
      // Saves each shape's visibility first, including shapes that were already hidden, so they
      // stay hidden after restoring.
      MsoTriState[] shapeVisibilities = new MsoTriState[ShapeCount];
      for (int i = 1; i <= ShapeCount; i++) {
        shapeVisibilities[i - 1] = Slide.Shapes[i].Visible;
      }
      try {
        for (int i = 1; i <= ShapeCount; i++) {
          Slide.Shapes[i].Visible = MsoTriState.msoFalse;
        }
        Export(path, width, height);
      }
      finally {
        for (int i = 1; i <= ShapeCount; i++) {
          Slide.Shapes[i].Visible = shapeVisibilities[i - 1];
        }
      }
    }
  }
}
