using System.Drawing;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using global::TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi {
  /// <summary>
  /// A command to prepare a translation bundle.
  /// </summary>
  [FileCommandGroup]
  public class FileCreateBundleCommand  : global::TELTATRO.AppKit.Command {
    #region Command overrides

    /// <summary>
    /// Get the tooltip text for this command.
    /// </summary>
    public override string ToolTipText {
      // Derives from AppKit Command directly, so its image names below carry the "LingoMdiEditor/"
      // prefix themselves.
      get {
        return "Create a bundle to send to translators";
      }
    }
    
    /// <summary>
    /// Get the title to be used when this command appears in a menu.
    /// </summary>
    public override string MenuTitle {
      get {
        return "Prepare Translation Bundle...";
      }
    }
    
    /// <summary>
    /// Gets the image of the command.
    /// </summary>
    public override Image Image {
      get {
        // Resource name follows the class name, with ".Image" appended.
        return LoadImage(typeof(Editor), "LingoMdiEditor/FileCreateBundleCommand.Image");
      }
    }
    /// <summary>
    /// Gets a new x18 bitmap of the command.
    /// </summary>
    public override BitmapSource LargeImage {
      get {
        return LoadImage("LingoMdiEditor/FileCreateBundleCommand.LargeImage.png");
      }
    }

    /// <summary>
    /// Gets the KeyTip associated with this command if it is in the ribbon.
    /// </summary>
    public override string KeyTip {
      get {
        // Two-letter key tip: the user presses C then B.
        return "CB";
      }
    }
    #endregion Command overrides
  }
}
