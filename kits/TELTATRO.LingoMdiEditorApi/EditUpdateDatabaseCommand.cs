using System;
using System.Windows.Forms;
using global::TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi {
  /// <summary>
  /// A command to update the translation memory database schema.
  /// </summary>
  [ToolsCommandGroup]
  public class ToolsUpdateDatabaseCommand: LingoCommand {
    #region Command overrides

    /// <summary>
    /// Get the tooltip text for this command.
    /// </summary>
    public override string ToolTipText {
      // No image or display style is overridden here, so both come from the base classes.
      get {
        return "Update Lingo translation memory database";
      }
    }

    /// <summary>
    /// Get the title to be used when this command appears in a menu.
    /// </summary>
    public override string MenuTitle {
      get {
        // The ellipsis marks a menu entry that asks for more input before acting.
        return "Update Translation Memory Schema...";
      }
    }
    #endregion Command overrides
  }
}
