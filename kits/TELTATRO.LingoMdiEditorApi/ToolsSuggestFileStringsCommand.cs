using System.Drawing;
using global::TELTATRO.AppKit;
using global::System.Windows.Forms;

namespace TELTATRO.LingoMdiEditorApi {
  /// <summary>
  /// A command to suggest phrases across the file.
  /// </summary>
  [ToolsCommandGroup]
  public class ToolsSuggestFileStringsCommand : LingoCommand {

    /// <summary>
    /// Get the tooltip text for this command.
    /// </summary>
    public override string ToolTipText {
      get {
        return "Propagate translation memory across the whole file";
      }
    }

    /// <summary>
    /// Get the title to be used when this command appears in a menu.
    /// </summary>
    public override string MenuTitle {
      get {
        return "Translate file with TM...";
      }
    }

    /// <summary>
    /// Get the toolstrip display style for this command.
    /// </summary>
    public override ToolStripItemDisplayStyle DisplayStyle {
      get {
        // Image only; the toolstrip button shows no caption.
        return ToolStripItemDisplayStyle.Image;
      }
    }

    /// <summary>
    /// Gets the image of the command.
    /// </summary>
    public override System.Drawing.Image Image {
      get {
          // This resource name does not follow the "<ClassName>.Image" pattern used by most
          // commands here.
          return LoadImage(typeof(Editor), "LingoMdiEditor/applyTMtoFile");
      }
    }
  }
}
