using System.Drawing;
using global::TELTATRO.AppKit;
using global::System.Windows.Forms;

namespace TELTATRO.LingoMdiEditorApi {
  /// <summary>
  /// A command to suggest phrases across the project.
  /// </summary>
  [ToolsCommandGroup]
  public class ToolsSuggestProjectStringsCommand : LingoCommand {

    /// <summary>
    /// Get the tooltip text for this command.
    /// </summary>
    public override string ToolTipText {
      get {
        // Acts on the whole project; ToolsSuggestFileStringsCommand does the same for one file.
        return "Propagate translation memory across the whole project";
      }
    }

    /// <summary>
    /// Get the title to be used when this command appears in a menu.
    /// </summary>
    public override string MenuTitle {
      get {
        return "Translate project with TM...";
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
          return LoadImage(typeof(Editor), "LingoMdiEditor/ToolsSuggestProjectStringsCommand.Image");
      }
    }

    /// <summary>
    /// Gets the KeyTip associated with this command if it is in the ribbon.
    /// </summary>
    public override string KeyTip { 
      get {
        // Two-letter key tip: the user presses A then T.
        return "AT";
      }
    }
  }
}
