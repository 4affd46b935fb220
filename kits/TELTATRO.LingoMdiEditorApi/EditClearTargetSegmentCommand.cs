using System.Drawing;
using System.Windows.Forms;
using global::TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi {
  /// <summary>
  /// A command to clear the selected target segment.
  /// </summary>
  [EditCommandGroup]
  public class EditClearTargetSegmentCommand  : LingoCommand {
    #region Command overrides

    /// <summary>
    /// Get the title to be used when this command appears in a menu.
    /// </summary>
    public override string MenuTitle {
      get {
        return "Clear Target Segment";
      }
    }

    /// <summary>
    /// Get the tooltip text for this command.
    /// </summary>
    public override string ToolTipText {
      get {
        return "Deletes the text from the selected target segment";
      }
    }

    /// <summary>
    /// Get the toolstrip display style for this command.
    /// </summary>
    public override ToolStripItemDisplayStyle DisplayStyle {
      // Image only: the toolstrip button carries no caption, so this command relies on the image
      // below to be recognisable there.
      get {
        return ToolStripItemDisplayStyle.Image;
      }
    }

    /// <summary>
    /// Get the command shortcut key combination.
    /// </summary>
    public override Keys ShortcutKeys {
      // Keys values combine as bit flags, so OR-ing the Control modifier with Delete gives the
      // single Ctrl+Delete chord.
      get {
        return Keys.Control | Keys.Delete;
      }
    }

    /// <summary>
    /// Gets the image of the command.
    /// </summary>
    public override Image Image {
      get {
        return LoadImage(typeof(Editor), "LingoMdiEditor/EditClearTargetSegmentCommand.Image");
      }
    }

    #endregion Command overrides
  }
}
