using System.Windows.Forms;
using global::TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi {
  /// <summary>
  /// A command to copy fixed files.
  /// </summary>
  [FileCommandGroup]
  public class FileCopyCorrectedToTargetCommand  : global::TELTATRO.AppKit.Command {
        #region Command overrides

    /// <summary>
    /// Get the tooltip text for this command.
    /// </summary>
    public override string ToolTipText {
      // This class derives from AppKit Command, not LingoCommand, so the ImageFolder set there
      // does not apply, and no image is overridden here.
      get {
        return "Copy the corrected XML source file to the target for translation";
      }
    }
    
    /// <summary>
    /// Get the title to be used when this command appears in a menu.
    /// </summary>
    public override string MenuTitle {
      get {
        // The trailing ellipsis marks a menu entry that asks for more input before acting.
        return "Copy fixed source...";
      }
    }
    #endregion Command overrides
  }
}
