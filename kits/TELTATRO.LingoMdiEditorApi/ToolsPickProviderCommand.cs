using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using global::TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi {
  /// <summary>
  /// A command to pick a translation memory provider.
  /// </summary>
  [ToolsCommandGroup]
  public class ToolsPickProviderCommand  : LingoCommand {
    #region Command overrides

    /// <summary>
    /// Get the tooltip text for this command.
    /// </summary>
    public override string ToolTipText {
      get {
        return "Choose translation memory provider";
      }
    }

    /// <summary>
    /// Get the title to be used when this command appears in a menu.
    /// </summary>
    public override string MenuTitle {
      get {
        return "Choose Translation Memory...";
      }
    }

    /// <summary>
    /// Get the toolstrip display style for this command.
    /// </summary>
    public override ToolStripItemDisplayStyle DisplayStyle {
      get {
        // Image only; the toolstrip button shows no caption.
        return ToolStripItemDisplayStyle.Image;
      }
    }

    /// <summary>
    /// Gets the image of the command.
    /// </summary>
    public override Image Image {
      get {
        // ToolsMTProjectStringsCommand loads these same resource names.
        return LoadImage(typeof(Editor), "LingoMdiEditor/ToolsPickProviderCommand.Image");
      }
    }

    /// <summary>
    /// Gets a new x18 bitmap of the command.
    /// </summary>
    public override BitmapSource LargeImage {
      get {
        return LoadImage("LingoMdiEditor/ToolsPickProviderCommand.LargeImage.png");
      }
    }

    /// <summary>
    /// Gets the KeyTip associated with this command if it is in the ribbon.
    /// </summary>
    public override string KeyTip {
      get {
        // Two-letter key tip: the user presses C then H.
        return "CH";
      }
    }
    #endregion Command overrides
  }
}
