using System.Drawing;
using System.Windows.Forms;
using global::TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi {
  /// <summary>
  /// A command to join the selected segments.
  /// </summary>
  [EditCommandGroup]
  public class EditJoinSegmentsCommand  : LingoCommand {
    #region Command overrides

    /// <summary>
    /// Get the title to be used when this command appears in a menu.
    /// </summary>
    public override string MenuTitle {
      get {
        return "Join Segments";
      }
    }

    /// <summary>
    /// Get the tooltip text for this command.
    /// </summary>
    public override string ToolTipText {
      get {
        return "Join the selected segments";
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
        return LoadImage(typeof(Editor), "LingoMdiEditor/EditJoinSegmentsCommand.Image");
      }
    }

    /// <summary>
    /// Get the command shortcut key combination.
    /// </summary>
    public override Keys ShortcutKeys {
      get {
        // Ctrl+J, the Control flag OR-ed with the key code.
        return Keys.Control | Keys.J;
      }
    }

    /// <summary>
    /// Gets the KeyTip associated with this command if it is in the ribbon.
    /// </summary>
    public override string KeyTip {
      get {
        // Two-letter key tip: the user presses S then J.
        return "SJ";
      }
    }

    #endregion Command overrides
  }
}
