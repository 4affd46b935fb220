using System.Drawing;
using System.Windows.Forms;
using global::TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi {
  /// <summary>
  /// A command to replace the background image.
  /// </summary>
  [FileCommandGroup]
  public class FileReplaceBackgroundImageCommand  : global::TELTATRO.AppKit.Command {
    #region Command overrides

    /// <summary>
    /// Get the title to be used when this command appears in a menu.
    /// </summary>
    public override string MenuTitle {
      // Derives from AppKit Command, not LingoCommand; the ellipsis marks a menu entry that asks
      // for more input.
      get {
        return "Replace Background Image...";
      }
    }
    
    /// <summary>
    /// Get the tooltip text for this command.
    /// </summary>
    public override string ToolTipText {
      get {
        return "Replace the background image with a localized version";
      }
    }
    
    /// <summary>
    /// Gets the image of the command.
    /// </summary>
    public override Image Image {
      get {
        // The resource name differs from the class name and has no "LingoMdiEditor/" prefix, so
        // renaming either side must keep them matched.
        return LoadImage(typeof(Editor), "FileReplaceImageCommand.Image");
      }
    }
    #endregion Command overrides
  }
}
