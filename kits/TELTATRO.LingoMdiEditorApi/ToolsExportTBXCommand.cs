using System.Drawing;
using global::TELTATRO.AppKit;
using global::System.Windows.Forms;

namespace TELTATRO.LingoMdiEditorApi {
  /// <summary>
  /// A command to export termbase to TBX
  /// </summary>
  [ToolsCommandGroup]
  public class ToolsExportTBXCommand : LingoCommand {

    /// <summary>
    /// Get the tooltip text for this command.
    /// </summary>
    public override string ToolTipText {
      get {
        // TBX-Basic is the TBX dialect this command names for export.
        return "Export termbase to TBX-Basic";
      }
    }

    /// <summary>
    /// Get the title to be used when this command appears in a menu.
    /// </summary>
    public override string MenuTitle {
      get {
        return "Export to TBX-Basic...";
      }
    }

    /// <summary>
    /// Gets the image of the command.
    /// </summary>
    public override System.Drawing.Image Image {
      get {
          // No DisplayStyle or KeyTip is overridden, so both come from the base classes.
          return LoadImage(typeof(Editor), "LingoMdiEditor/ToolsExportTBXCommand.Image");
      }
    }
  }
}
