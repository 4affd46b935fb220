using System.Drawing;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using global::TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi {
  /// <summary>
  /// A command to machine translate the whole project
  /// </summary>
  [ToolsCommandGroup]
  public class ToolsMTProjectStringsCommand : LingoCommand {

    /// <summary>
    /// Get the tooltip text for this command.
    /// </summary>
    public override string ToolTipText {
      get {
        // Acts on the whole project, not a single file.
        return "Machine translate the whole project";
      }
    }

    /// <summary>
    /// Get the title to be used when this command appears in a menu.
    /// </summary>
    public override string MenuTitle {
      get {
        return "Machine Translate Project...";
      }
    }

    /// <summary>
    /// Get the toolstrip display style for this command.
    /// </summary>
    public override ToolStripItemDisplayStyle DisplayStyle {
      get {
        // Both image and caption show on the toolstrip.
        return ToolStripItemDisplayStyle.ImageAndText;
      }
    }

    /// <summary>
    /// Gets the image of the command.
    /// </summary>
    public override System.Drawing.Image Image {
      get {
          // Uses the ToolsPickProviderCommand images, so replacing those resources changes both
          // commands.
          return LoadImage(typeof(Editor), "LingoMdiEditor/ToolsPickProviderCommand.Image");
      }
    }

    /// <summary>
    /// Gets a new x18 bitmap of the command.
    /// </summary>
    public override BitmapSource LargeImage {
      get {
        // Shared large image, as with Image above.
        return LoadImage("LingoMdiEditor/ToolsPickProviderCommand.LargeImage.png");
      }
    }

    /// <summary>
    /// Gets the KeyTip associated with this command if it is in the ribbon.
    /// </summary>
    public override string KeyTip { 
      get {
        // Two-letter key tip: the user presses M then T.
        return "MT";
      }
    }
  }
}
