using System.Diagnostics;
using System.Windows.Forms;
using global::TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi {
  /// <summary>
  /// A command to retrieve a term from the termbase.
  /// </summary>
  [EditCommandGroup]
  public class EditRetrieveTermbaseTermCommand  : LingoCommand {
    #region Command overrides

    /// <summary>
    /// Get the title to be used when this command appears in a menu.
    /// </summary>
    public override string MenuTitle {
      [DebuggerStepThrough]
      get {
        // The ellipsis marks a menu entry that asks for more input; OperationName below drops it.
        return "Retrieve Term...";
      }
    }
    
    /// <summary>
    /// Get the label text for this command.
    /// </summary>
    public override string OperationName {
      [DebuggerStepThrough]
      get {
        return "Retrieve Term";
      }
    }

    /// <summary>
    /// Get the tooltip text for this command.
    /// </summary>
    public override string ToolTipText {
      [DebuggerStepThrough]
      get {
        // Image only with no Image override in this class, so the button shows whatever image the
        // base classes supply.
        return "Replace the current phrase with the result from the termbase.";
      }
    }

    /// <summary>
    /// Get the toolstrip display style for this command.
    /// </summary>
    public override ToolStripItemDisplayStyle DisplayStyle {
      get {
        return ToolStripItemDisplayStyle.Image;
      }
    }
    #endregion Command overrides
  }
}
