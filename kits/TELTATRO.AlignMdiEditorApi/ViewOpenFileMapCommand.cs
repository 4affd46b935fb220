using System;
using System.Drawing;
using System.Windows.Forms;

#region Project Object Model References
using TELTATRO.AppKit;
using System.Windows.Media.Imaging;
#endregion

namespace TELTATRO.AlignMdiEditorApi
{
  [ViewCommandGroup]
  public class ViewOpenFileMapCommand : Command
  {
    #region Command Members
    public override Image Image
    {
      get { return base.LoadImage(typeof(Editor), "AlignMdiEditor/ViewOpenFileMapCommand.Image"); }
    }

    /// <summary>
    /// Returns the displayed name of the command on a menu item.
    /// </summary>
    public override string MenuTitle
    {
      get { return "File Map"; }
    }

    public override bool AutoWaitCursor
    {
      get { return true; }
    }

    public override Keys ShortcutKeys
    {
      // Keys values are flags combined with bitwise OR, here giving Ctrl+Shift+R.
      get { return Keys.Control | Keys.Shift | Keys.R; }
    }

    public override string ToolTipText
    {
      get { return "Open the File Map"; }
    }

    /// <summary>
    /// Shows both the icon and a text label for toolbar items
    /// </summary>
    public override ToolStripItemDisplayStyle DisplayStyle
    {
      get { return ToolStripItemDisplayStyle.ImageAndText; }
    }

    public override BitmapSource LargeImage
    {
      // This uses the same name stem as Image, but adds the .LargeImage.png suffix for the large
      // form.
      get { return base.LoadImage("AlignMdiEditor/ViewOpenFileMapCommand.LargeImage.png"); }
    }
    
    public override string KeyTip
    {
      // The key tip is the first letter of "File Map", as "N" is for the new-project command.
      get { return "F"; }
    }

    #endregion
  }
}
