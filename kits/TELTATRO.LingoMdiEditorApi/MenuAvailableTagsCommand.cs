using global::TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi {
  /// <summary>
  /// The menu listing the available tags.
  /// </summary>
  [MenuCommandGroup]
  public class MenuAvailableTagsCommand : MenuCommand {
    #region Command overrides

    /// <summary>
    /// Get the title to be used when this command appears in a menu.
    /// </summary>
    public override string MenuTitle {
      get {
        // Only the title is overridden; everything else comes from MenuCommand.
        return "Tags";
      }
    }
    #endregion Command overrides
  }
}
