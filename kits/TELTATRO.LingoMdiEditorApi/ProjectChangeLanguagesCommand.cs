using System.Drawing;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using global::TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi {
  /// <summary>
  /// A command to edit the source or target language.
  /// </summary>
  [ViewCommandGroup]
  public class ProjectChangeLanguagesCommand : Command {
    #region Command overrides

    /// <summary>
    /// Gets the image of the command.
    /// </summary>
    public override Image Image {
      get {
        // Derives from AppKit Command, so this name spells out the "LingoMdiEditor/" prefix
        // itself.
        return LoadImage(typeof(Editor), "LingoMdiEditor/ProjectChangeLanguagesCommand.Image");
      }
    }
    /// <summary>
    /// Get the title to be used when this command appears in a menu.
    /// </summary>
    public override string MenuTitle {
      get {
        // The ellipsis marks a menu entry that asks for more input before acting.
        return "Change Languages...";
      }
    }
    
    /// <summary>
    /// Gets a value that determines whether the wait cursor
    /// should automatically appear when this command is executed.
    /// </summary>
    public override bool AutoWaitCursor {
      // Shows the wait cursor while the language change runs.
      get {
        return true;
      }
    }

    /// <summary>
    /// Get the tooltip text for this command.
    /// </summary>
    public override string ToolTipText {
      get {
        return "Change the Source and Target Languages";
      }
    }

    /// <summary>
    /// Get the toolstrip display style for this command.
    /// </summary>
    public override ToolStripItemDisplayStyle DisplayStyle {
      get {
        // Both image and caption show on the toolstrip.
        return ToolStripItemDisplayStyle.ImageAndText;
      }
    }

    /// <summary>
    /// Gets a new x18 bitmap of the command.
    /// </summary>
    public override BitmapSource LargeImage {
      get {
        // No KeyTip is overridden here, so the ribbon gets whatever the base supplies.
        return LoadImage("LingoMdiEditor/ProjectChangeLanguagesCommand.LargeImage.png");
      }
    }
    #endregion Command overrides
  }
}
