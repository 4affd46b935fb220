using System.Drawing;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using global::TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi {
  /// <summary>
  /// A command to confirm the current segment and move to the next one.
  /// </summary>
  [EditCommandGroup]
  public class EditInsertTranslationMoveNextCommand : LingoCommand {
    #region Command overrides

    /// <summary>
    /// Get the title to be used when this command appears in a menu.
    /// </summary>
    public override string MenuTitle {
      get {
        return "Confirm and Move Next";
      }
    }
    
    /// <summary>
    /// Get the operation name (for tooltips and ribbons)
    /// </summary>
    public override string OperationName {
      // Same text as MenuTitle; ribbons and tooltips read this one, so keep the two in step.
      get {
        return "Confirm and Move Next";
      }
    }

    /// <summary>
    /// Get the tooltip text for this command.
    /// </summary>
    public override string ToolTipText {
      get {
        // The tooltip describes three effects of one command: accept, store in memory, move to the
        // next segment.
        return "Accepts current segment, inserts translation into memory, and moves focus to next translated or untranslated segment.";
      }
    }

    /// <summary>
    /// Get the toolstrip display style for this command.
    /// </summary>
    public override ToolStripItemDisplayStyle DisplayStyle {
      get {
        // Image only, so the toolstrip button has no caption.
        return ToolStripItemDisplayStyle.Image;
      }
    }

    /// <summary>
    /// Gets the image of the command.
    /// </summary>
    public override Image Image {
      get {
        return LoadImage(typeof(Editor), "LingoMdiEditor/EditInsertTranslationMoveNextCommand.Image");
      }
    }

    /// <summary>
    /// Gets a new x18 bitmap of the command.
    /// </summary>
    public override BitmapSource LargeImage {
      get {
        return LoadImage("LingoMdiEditor/EditInsertTranslationMoveNextCommand.LargeImage.png");
      }
    }

    /// <summary>
    /// Gets the shortcut key for this command
    /// </summary>
    public override Keys ShortcutKeys {
      get {
        // Three flags OR-ed together give Ctrl+Shift+Down.
        return Keys.Control | Keys.Shift | Keys.Down;
      }
    }

    /// <summary>
    /// Gets the KeyTip associated with this command if it is in the ribbon.
    /// </summary>
    public override string KeyTip {
      get {
        // Single-letter key tip N in the ribbon.
        return "N";
      }
    }

    #endregion Command overrides
  }
}
