using System.Drawing;
using System.Windows.Forms;
using global::TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi {
  /// <summary>
  /// A command to navigate to the last page.
  /// </summary>
  [ViewCommandGroup]
  public class NavigateLastPageCommand : Command {
    #region Command overrides

    /// <summary>
    /// Get the command shortcut key combination.
    /// </summary>
    public override Keys ShortcutKeys {
      get {
        // Ctrl+PageDown, the Control flag OR-ed with the key code.
        return Keys.Control | Keys.PageDown;
      }
    }

    /// <summary>
    /// Get the title to be used when this command appears in a menu.
    /// </summary>
    public override string MenuTitle {
      get {
        return "Last Page";
      }
    }
    
    /// <summary>
    /// Get the tooltip text for this command.
    /// </summary>
    public override string ToolTipText {
      get {
        return "Go to the last page";
      }
    }

    /// <summary>
    /// Gets the image of the command.
    /// </summary>
    public override Image Image {
      get {
        // This resource name has no "LingoMdiEditor/" prefix, unlike most images in these
        // commands, and derives from AppKit Command.
        return LoadImage(typeof(Editor), "NavigateLastPageCommand.Image");
      }
    }
    #endregion Command overrides
  }
}
