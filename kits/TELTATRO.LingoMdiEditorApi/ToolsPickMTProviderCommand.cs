/*
 * Defines the Tools-group Choose Machine Translation command with a fixed tooltip and title,
 * image-and-text display, two icon sizes and key tip CH.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi
{
	[ToolsCommandGroup]
	public class ToolsPickMTProviderCommand : LingoCommand
	{
		public override string ToolTipText { get { return "Choose machine translation provider"; } }
		public override string MenuTitle { get { return "Choose Machine Translation..."; } }
		public override ToolStripItemDisplayStyle DisplayStyle {  get { return ToolStripItemDisplayStyle.ImageAndText;} }
		/// <summary>
		/// Both icons load from resources named after TableSelectOuterCommand, not after this
		/// class.
		/// </summary>
		public override Image Image { get { return LoadImage(typeof(Editor), "LingoMdiEditor/TableSelectOuterCommand.Image"); } }
		public override BitmapSource LargeImage { get { return LoadImage("LingoMdiEditor/TableSelectOuterCommand.LargeImage.png"); } }
		public override string KeyTip { get { return "CH"; } }
	}
}
