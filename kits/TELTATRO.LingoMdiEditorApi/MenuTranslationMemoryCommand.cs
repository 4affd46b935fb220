using global::TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi {
  /// <summary>
  /// The translate menu command.
  /// </summary>
  [MenuCommandGroup]
  public class MenuTranslationMemoryCommand : Command {
    #region Command overrides

    /// <summary>
    /// Get the title to be used when this command appears in a menu.
    /// </summary>
    public override string MenuTitle {
      get {
        // In Windows Forms captions the ampersand marks the next letter as the access key, so
        // Alt+R opens this menu and the "&" is not displayed.
        return "T&ranslate";
      }
    }

    /// <summary>
    /// Get the primary control type for this command.
    /// </summary>
    public override CommandControlType PrimaryControlType {
      get {
        // Shown as a group bar rather than a plain menu item.
        return CommandControlType.GroupBar;
      }
    }
    #endregion Command overrides

    #region Life cycle
    /// <summary>
    /// Create a new translate menu command
    /// </summary>
    public MenuTranslationMemoryCommand() {
    }

    /// <summary>
    /// Create a menu command with specific argument object.
    /// </summary>
    public MenuTranslationMemoryCommand(object a) {
      // Stores the argument as given; this constructor sets no Caption.
      DefaultArgument = a;
    }

    /// <summary>
    /// Create a menu command with specific argument object and caption.
    /// </summary>
    public MenuTranslationMemoryCommand(object a, string cap) {
      // Sets the caption and the default argument from the two parameters.
      Caption = cap;
      DefaultArgument = a;
    }
    #endregion Life cycle
  }
}
