using global::TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi {
  /// <summary>
  /// A command to change the translation status of a file.
  /// </summary>
  [MenuCommandGroup]
  public class MenuTranslationStatusCommand : Command {
    #region Command overrides

    /// <summary>
    /// Get the tooltip text for this command.
    /// </summary>
    public override string ToolTipText {
      get {
        return "Change the translation status of this file";
      }
    }

    /// <summary>
    /// Get the title to be used when this command appears in a menu.
    /// </summary>
    public override string MenuTitle {
      get {
        return "Change status";
      }
    }

    /// <summary>
    /// Gets a value that determines whether the wait cursor
    /// should automatically appear when this command is executed.
    /// </summary>
    public override bool AutoWaitCursor {
      get {
        // Shows the wait cursor while the status change runs.
        return true;
      }
    }

    /// <summary>
    /// Get the primary control type for this command.
    /// </summary>
    public override CommandControlType PrimaryControlType {
      get {
        // Presented as a combo box, which is why Width and Label are overridden below.
        return CommandControlType.ComboBox;
      }
    }

    /// <summary>
    /// Get the width of the command control.
    /// </summary>
    public override int Width {
      get {
        // Fixed width of 150 for the combo box control.
        return 150;
      }
    }

    /// <summary>
    /// Get the label shown beside the command control.
    /// </summary>
    public override string Label {
      get {
        // The trailing space separates the label text from the combo box.
        return "Status: ";
      }
    }
    #endregion Command overrides
  }
}
