using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using global::TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi {
  /// <summary>
  /// A command to edit the translation memory database.
  /// </summary>
  [EditCommandGroup]
  public class EditDatabaseCommand: LingoCommand {
    /// <summary>
    /// Null or empty means "use the default tooltip"; the getter writes the default into this field
    /// on its first such read.
    /// </summary>
    private string mToolTipText;

    /// <summary>
    /// Get the tooltip text for this command.
    /// </summary>
    public override string ToolTipText {
      get {
        // An empty string counts as unset, so assigning "" here or through SetToolTipTextTitle
        // brings the default text back on the next read.
        if (string.IsNullOrEmpty(mToolTipText)) {
          mToolTipText = "Edit Lingo translation memory database";
        }
        return mToolTipText;
      }
      set {
        mToolTipText = value;
      }
    }

    /// <summary>
    /// Set the tooltip text title for this command.
    /// </summary>
    public void SetToolTipTextTitle(string toolTipText) {
      // Writes the same field as the ToolTipText setter; null or "" falls back to the default.
      mToolTipText = toolTipText;
    }

    /// <summary>
    /// Written only by SetMenuTitle; null or empty selects the default title.
    /// </summary>
    private string mMenuTitle;

    /// <summary>
    /// Get the title to be used when this command appears in a menu.
    /// </summary>
    public override string MenuTitle {
      get {
        // Checked on every read, so a later SetMenuTitle(null) restores the default even after a
        // custom title was shown.
        if(string.IsNullOrEmpty(mMenuTitle)) {
          mMenuTitle = "Edit Translation Memory";
        }
        return mMenuTitle;
      }
    }

    /// <summary>
    /// Set the menu text title for this command.
    /// </summary>
    public void SetMenuTitle(string menuTitle) {
      mMenuTitle = menuTitle;
    }

    /// <summary>
    /// Get the toolstrip display style for this command.
    /// </summary>
    public override ToolStripItemDisplayStyle DisplayStyle {
      get {
        return ToolStripItemDisplayStyle.Image;
      }
    }

    /// <summary>
    /// Gets the image of the command.
    /// </summary>
    public override Image Image {
      get {
        return LoadImage(typeof(Editor), "LingoMdiEditor/EditDatabaseCommand.Image");
      }
    }

    /// <summary>
    /// Gets a new x18 bitmap of the command.
    /// </summary>
    public override BitmapSource LargeImage {
      get {
        return LoadImage("LingoMdiEditor/EditDatabaseCommand.LargeImage.png");
      }
    }

    /// <summary>
    /// Gets the KeyTip associated with this command if it is in the ribbon.
    /// </summary>
    public override string KeyTip {
      get {
        // Two-letter key tip: the user presses E then D.
        return "ED";
      }
    }
  }
}
