using System.Drawing;
using global::TELTATRO.AppKit;
using global::System.Windows.Forms;

namespace TELTATRO.LingoMdiEditorApi {
  /// <summary>
  /// A command to edit segmentation rules.
  /// </summary>
  [ToolsCommandGroup]
  public class ToolsSegmentationRuleEditorCommand : LingoCommand {
    #region Command overrides

    /// <summary>
    /// Get the title to be used when this command appears in a menu.
    /// </summary>
    public override string MenuTitle {
      get {
        // The ellipsis marks a menu entry that opens an editor before acting.
        return "Segmentation Rules Editor...";
      }
    }

    /// <summary>
    /// Get the operation name (for the page title).
    /// </summary>
    public override string OperationName {
      get {
        // Used as the page title, so it carries no ellipsis.
        return "Segmentation Rules Editor";
      }
    }

    /// <summary>
    /// Get the tooltip text for this command.
    /// </summary>
    public override string ToolTipText {
      get {
        return "Add and remove segmentation rules";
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
    /// Gets the image of the command.
    /// </summary>
    public override Image Image {
      get {
          return LoadImage(typeof(Editor), "LingoMdiEditor/ToolsSegmentationRuleEditorCommand.Image");
      }
    }

    /// <summary>
    /// Gets a new x18 bitmap of the command.
    /// </summary>
    public override System.Windows.Media.Imaging.BitmapSource LargeImage {
      // Fully qualified because this file does not import System.Windows.Media.Imaging.
      get {
        return LoadImage("LingoMdiEditor/ToolsSegmentationRuleEditorCommand.LargeImage.png");
      }
    }

    /// <summary>
    /// Gets the KeyTip associated with this command if it is in the ribbon.
    /// </summary>
    public override string KeyTip { 
      get {
        // Single-letter key tip S in the ribbon.
        return "S";
      }
    }
    #endregion Command overrides
  }
}
