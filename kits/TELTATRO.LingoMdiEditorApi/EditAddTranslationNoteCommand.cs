using System.Drawing;
using System.Windows.Forms;
using global::TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi {
  /// <summary>
  /// A command to add a note to a segment.
  /// </summary>
  [EditCommandGroup]
  public class EditAddTranslationNoteCommand : LingoCommand {
    #region Command overrides

    /// <summary>
    /// Get the title to be used when this command appears in a menu.
    /// </summary>
    public override string MenuTitle {
      get {
        return "Add Note";
      }
    }

    /// <summary>
    /// Get the tooltip text for this command.
    /// </summary>
    public override string ToolTipText {
      get {
        return "Add a note to this segment";
      }
    }

    /// <summary>
    /// Get the toolstrip display style for this command.
    /// </summary>
    public override ToolStripItemDisplayStyle DisplayStyle {
      // Text only, so a toolstrip button for this command draws the caption and not the image
      // below.
      get {
        return ToolStripItemDisplayStyle.Text;
      }
    }

    /// <summary>
    /// Gets the image of the command.
    /// </summary>
    public override Image Image {
      // Still supplied even though DisplayStyle is Text; DisplayStyle only decides whether a
      // toolstrip draws it.
      get {
        return LoadImage(typeof(Editor), "LingoMdiEditor/EditAddTranslationNoteCommand.Image");
      }
    }
    #endregion Command overrides
  }
}
