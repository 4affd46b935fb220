using System.Drawing;
using System.Windows.Forms;
using global::TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi {
  /// <summary>
  /// A command to navigate to the first page.
  /// </summary>
  [ViewCommandGroup]
  public class NavigateFirstPageCommand : Command {
    #region Command overrides

    /// <summary>
    /// Get the command shortcut key combination.
    /// </summary>
    public override Keys ShortcutKeys {
      get {
        // Control+PageUp. The main editor binds Control+Up to EditMoveUpCommand, so the two
        // combinations stay apart.
        return Keys.Control | Keys.PageUp;
      }
    }

    /// <summary>
    /// Get the title to be used when this command appears in a menu.
    /// </summary>
    public override string MenuTitle {
      get {
        return "First Page";
      }
    }
    
    /// <summary>
    /// Get the tooltip text for this command.
    /// </summary>
    public override string ToolTipText {
      get {
        return "Go to the first page";
      }
    }

    /// <summary>
    /// Gets the image of the command.
    /// </summary>
    public override Image Image {
      get {
        // The resource name matches this class name, and Editor is the type passed with it.
        // Renaming the resource breaks the lookup.
        return LoadImage(typeof(Editor), "NavigateFirstPageCommand.Image");
      }
    }
    #endregion Command overrides
  }
}
