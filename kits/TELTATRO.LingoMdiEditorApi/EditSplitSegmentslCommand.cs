using System.Drawing;
using System.Windows.Forms;
using global::TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi {
  /// <summary>
  /// A command to split the current segment.
  /// </summary>
  [EditCommandGroup]
  public class EditSplitSegmentCommand  : LingoCommand {
    #region Command overrides

    /// <summary>
    /// Get the title to be used when this command appears in a menu.
    /// </summary>
    public override string MenuTitle {
      get {
        return "Split Segment";
      }
    }

    /// <summary>
    /// Get the tooltip text for this command.
    /// </summary>
    public override string ToolTipText {
      get {
        // The split point is the cursor position, so the command depends on where the caret sits
        // in the segment.
        return "Split the current segment at cursor position";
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
    public override Image Image {
      get {
        // Resource name follows the class name, with ".Image" appended.
        return LoadImage(typeof(Editor), "LingoMdiEditor/EditSplitSegmentCommand.Image");
      }
    }

    /// <summary>
    /// Get the command shortcut key combination.
    /// </summary>
    public override Keys ShortcutKeys {
      get {
        // Ctrl+T, the Control flag OR-ed with the key code.
        return Keys.Control | Keys.T;
      }
    }

    /// <summary>
    /// Gets the KeyTip associated with this command if it is in the ribbon.
    /// </summary>
    public override string KeyTip {
      get {
        // Two-letter key tip: the user presses S then P.
        return "SP";
      }
    }

    #endregion Command overrides
  }
}
