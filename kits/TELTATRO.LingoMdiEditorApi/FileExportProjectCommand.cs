/*
 * Defines the File-group Export command with a fixed title, tooltip, image-and-text display, small
 * and large icons and key tip E.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Media.Imaging;
using TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi
{
	[FileCommandGroup]
	// File Export Project Command in the File Menu
	public class FileExportProjectCommand : Command
	{
		public override string MenuTitle { get { return "Export"; } }
		public override string ToolTipText { [System.Diagnostics.DebuggerStepThrough] get { return "Export translated files back to the original application"; } }
		public override ToolStripItemDisplayStyle DisplayStyle {  get { return ToolStripItemDisplayStyle.ImageAndText;} }
		public override Image Image { get { return LoadImage(typeof(Editor), "LingoMdiEditor/FileExportProjectCommand.Image"); } }
		public override BitmapSource LargeImage { get { return LoadImage("LingoMdiEditor/FileExportProjectCommand.LargeImage.png"); } }
		public override string KeyTip { get { return "E"; } }

	}
}
