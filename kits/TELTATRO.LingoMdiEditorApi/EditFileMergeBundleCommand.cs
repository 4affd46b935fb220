using System.Drawing;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using global::TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi {
  /// <summary>
  /// A command to merge a completed translation bundle.
  /// </summary>
  [FileCommandGroup]
  public class FileMergeBundleCommand  : global::TELTATRO.AppKit.Command {
    #region Command overrides

    /// <summary>
    /// Get the tooltip text for this command.
    /// </summary>
    public override string ToolTipText {
      // Derives from AppKit Command, not LingoCommand; the image names below spell out the
      // "LingoMdiEditor/" prefix.
      get {
        return "Merge a bundle received from translators";
      }
    }
    
    /// <summary>
    /// Get the title to be used when this command appears in a menu.
    /// </summary>
    public override string MenuTitle {
      get {
        // The ellipsis marks a menu entry that asks for more input before acting.
        return "Merge Completed Bundle...";
      }
    }
    
    /// <summary>
    /// Gets the image of the command.
    /// </summary>
    public override Image Image {
      get {
        return LoadImage(typeof(Editor), "LingoMdiEditor/FileMergeBundleCommand.Image");
      }
    }
    /// <summary>
    /// Gets a new x18 bitmap of the command.
    /// </summary>
    public override BitmapSource LargeImage {
      get {
        return LoadImage("LingoMdiEditor/FileMergeBundleCommand.LargeImage.png");
      }
    }

    /// <summary>
    /// Gets the KeyTip associated with this command if it is in the ribbon.
    /// </summary>
    public override string KeyTip {
      get {
        // Two-letter key tip: the user presses M then B.
        return "MB";
      }
    }
    #endregion Command overrides
  }
}
