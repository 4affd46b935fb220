/*
 * Declares the file-group command that starts the New Align Project Wizard, supplying a small
 * icon, a larger WPF BitmapSource image, a key tip and a display style showing image with text.
 */
using System.Windows.Forms;
using System.Drawing;

using TELTATRO.AppKit;
using System.Windows.Media.Imaging;

namespace TELTATRO.AlignMdiEditorApi
{
  [FileCommandGroup]
  public class FileAlignProjectCommand : Command
  {
    #region Command Inherited Members
    /// <summary>
    /// The small image is a System.Drawing Image loaded through the Editor type, while LargeImage
    /// below loads a PNG by path alone.
    /// </summary>
    public override Image Image
    {
      get { return base.LoadImage(typeof(Editor), "AlignMdiEditor/FileAlignProjectCommand.Image"); }
    }

    public override string MenuTitle
    {
      get { return "New Align Project..."; }
    }

    public override string ToolTipText
    {
      get { return "Starts the New Align Project Wizard"; }
    }

    public override ToolStripItemDisplayStyle DisplayStyle
    {
      get { return ToolStripItemDisplayStyle.ImageAndText; }
    }

    public override BitmapSource LargeImage
    {
      get { return base.LoadImage("AlignMdiEditor/FileAlignProjectCommand.LargeImage.png"); }
    }

    public override string KeyTip
    {
      get { return "N"; }
    }
    #endregion
  }
}
