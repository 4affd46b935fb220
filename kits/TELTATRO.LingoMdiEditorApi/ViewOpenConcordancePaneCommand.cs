using System.Drawing;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using global::TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi {
  /// <summary>
  /// A command to open the concordance search pane.
  /// </summary>
  [ViewCommandGroup]
  public class ViewOpenConcordancePaneCommand: Command {
    #region Command overrides

    /// <summary>
    /// Gets the image of the command.
    /// </summary>
    public override Image Image {
      get {
        // Derives from AppKit Command, so this name spells out the "LingoMdiEditor/" prefix
        // itself.
        return LoadImage(typeof(Editor), "LingoMdiEditor/ViewOpenConcordancePaneCommand.Image");
      }
    }

    /// <summary>
    /// Gets a new x18 bitmap of the command.
    /// </summary>
    public override BitmapSource LargeImage {
      get {
        return LoadImage("LingoMdiEditor/ViewOpenConcordancePaneCommand.LargeImage.png");
      }
    }

    /// <summary>
    /// Get the title to be used when this command appears in a menu.
    /// </summary>
    public override string MenuTitle {
      get {
        return "Concordance Search";
      }
    }
    
    /// <summary>
    /// Gets a value that determines whether the wait cursor
    /// should automatically appear when this command is executed.
    /// </summary>
    public override bool AutoWaitCursor {
      get {
        // Shows the wait cursor while the pane opens.
        return true;
      }
    }

    /// <summary>
    /// Get the tooltip text for this command.
    /// </summary>
    public override string ToolTipText {
      get {
        return "Open the Concordance Search Pane";
      }
    }

    /// <summary>
    /// Gets the KeyTip associated with this command if it is in the ribbon.
    /// </summary>
    public override string KeyTip {
      get {
        // Single-letter key tip C; ToolsComputeStatisticsCommand returns the same letter.
        return "C";
      }
    }
    #endregion Command overrides
  }
}
