using System.Drawing;
using global::TELTATRO.AppKit;
using global::System.Windows.Forms;

namespace TELTATRO.LingoMdiEditorApi {
  /// <summary>
  /// A command to upload new termbase term.
  /// </summary>
  [ToolsCommandGroup]
  public class ToolsUploadTermbaseTermCommand : LingoCommand {

    /// <summary>
    /// Get the tooltip text for this command.
    /// </summary>
    public override string ToolTipText {
      get {
        return "Upload new term to termbase";
      }
    }

    /// <summary>
    /// Get the title to be used when this command appears in a menu.
    /// </summary>
    public override string MenuTitle {
      get {
        // The ellipsis marks a menu entry that asks for more input before acting.
        return "Add New Term...";
      }
    }

    /// <summary>
    /// Gets the image of the command.
    /// </summary>
    public override System.Drawing.Image Image {
      get {
          // No DisplayStyle is overridden, so it comes from the base classes.
          return LoadImage(typeof(Editor), "LingoMdiEditor/ToolsUploadTermbaseTermCommand.Image");
      }
    }

    /// <summary>
    /// Gets the KeyTip associated with this command if it is in the ribbon.
    /// </summary>
    public override string KeyTip { 
      get {
        // Two-letter key tip: the user presses A then N.
        return "AN";
      }
    }
  }
}
