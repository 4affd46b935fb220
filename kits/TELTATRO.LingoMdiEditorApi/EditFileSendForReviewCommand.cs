using System.Drawing;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using global::TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi {
  /// <summary>
  /// A command to save for customer review.
  /// </summary>
  [FileCommandGroup]
  public class FileSendForReviewCommand : Command {
    #region Command overrides

    /// <summary>
    /// Gets the image of the command.
    /// </summary>
    public override Image Image {
      // Derives from AppKit Command, so this resource name spells out the "LingoMdiEditor/" prefix
      // itself.
      get {
        return LoadImage(typeof(Editor), "LingoMdiEditor/FileSendForReviewCommand.Image");
      }
    }
    /// <summary>
    /// Get the title to be used when this command appears in a menu.
    /// </summary>
    public override string MenuTitle {
      get {
        return "Save for Review...";
      }
    }

    /// <summary>
    /// Get the tooltip text for this command.
    /// </summary>
    public override string ToolTipText {
      get {
        return "Save files in this project to Word or PDF";
      }
    }

    /// <summary>
    /// Get the toolstrip display style for this command.
    /// </summary>
    public override ToolStripItemDisplayStyle DisplayStyle {
      get {
        // Both the image and the "Save for Review..." caption show on the toolstrip.
        return ToolStripItemDisplayStyle.ImageAndText;
      }
    }

    /// <summary>
    /// Gets a new x18 bitmap of the command.
    /// </summary>
    public override BitmapSource LargeImage {
      get {
        return LoadImage("LingoMdiEditor/FileSendForReviewCommand.LargeImage.png");
      }
    }

    /// <summary>
    /// Gets the KeyTip associated with this command if it is in the ribbon.
    /// </summary>
    public override string KeyTip {
      get {
        // Single-letter key tip F in the ribbon.
        return "F";
      }
    }
    #endregion Command overrides
  }
}
