using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using global::TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi {
  /// <summary>
  /// A command to copy the source segment into the target segment.
  /// </summary>
  [EditCommandGroup]
  public class EditCopySourceCommand : LingoCommand {
    #region Command overrides

    /// <summary>
    /// Get the title to be used when this command appears in a menu.
    /// </summary>
    public override string MenuTitle {
      // DebuggerStepThrough makes the debugger step over this getter rather than into it; the same
      // holds for the next two getters.
      [DebuggerStepThrough]
      get {
        return "Copy Source to Target";
      }
    }
    
    /// <summary>
    /// Get the operation name (for tooltips and ribbons)
    /// </summary>
    public override string OperationName {
      // Same text as MenuTitle; ribbons and tooltips read this one, so the two must be edited
      // together to stay alike.
      [DebuggerStepThrough]
      get {
        return "Copy Source to Target";
      }
    }

    /// <summary>
    /// Get the tooltip text for this command.
    /// </summary>
    public override string ToolTipText {
      [DebuggerStepThrough]
      get {
        return "Replace the target segment with the source segment contents.";
      }
    }

    /// <summary>
    /// Get the toolstrip display style for this command.
    /// </summary>
    public override ToolStripItemDisplayStyle DisplayStyle {
      get {
        // Image only, so the button has no caption and the image below is what identifies it.
        return ToolStripItemDisplayStyle.Image;
      }
    }

    /// <summary>
    /// Gets the image of the command.
    /// </summary>
    public override Image Image {
      get {
        return LoadImage(typeof(Editor), "LingoMdiEditor/EditCopySourceCommand.Image");
      }
    }

    /// <summary>
    /// Gets a new x18 bitmap of the command.
    /// </summary>
    public override BitmapSource LargeImage {
      // The large image is named by a .png path, unlike the extensionless resource name used for
      // Image.
      get {
        return LoadImage("LingoMdiEditor/EditCopySourceCommand.LargeImage.png");
      }
    }

    /// <summary>
    /// Gets the shortcut key for this command
    /// </summary>
    public override Keys ShortcutKeys {
      get {
        // Ctrl+K; the modifier flag is OR-ed with the key code.
        return Keys.Control | Keys.K;
      }
    }

    /// <summary>
    /// Gets the KeyTip associated with this command if it is in the ribbon.
    /// </summary>
    public override string KeyTip {
      // Once ribbon key tips are showing, pressing R runs this command.
      get {
        return "R";
      }
    }

    #endregion Command overrides
  }
}
