using System.Drawing;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using global::TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi {
  /// <summary>
  /// A command to compute statistics
  /// </summary>
  [ToolsCommandGroup]
  public class ToolsComputeStatisticsCommand : LingoCommand {
    /// <summary>
    /// Gets the image of the command.
    /// </summary>
    public override Image Image {
      get {
        // Resource name follows the class name, with ".Image" appended.
        return LoadImage(typeof(Editor), "LingoMdiEditor/ToolsComputeStatisticsCommand.Image");
      }
    }

    /// <summary>
    /// Get the title to be used when this command appears in a menu.
    /// </summary>
    public override string MenuTitle {
      get {
        return "Compute Statistics";
      }
    }

    /// <summary>
    /// Get the tooltip text for this command.
    /// </summary>
    public override string ToolTipText {
      get {
        return "Scan files and report statistics";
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
        return LoadImage("LingoMdiEditor/ToolsComputeStatisticsCommand.LargeImage.png");
      }
    }

    /// <summary>
    /// Gets the KeyTip associated with this command if it is in the ribbon.
    /// </summary>
    public override string KeyTip { 
      get {
        // Single-letter key tip C; ViewOpenConcordancePaneCommand returns the same letter.
        return "C";
      }
    }
  }
}
