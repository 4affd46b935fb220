/*
 * Defines the Tools-group Manage Termbases command with a fixed title, operation name, tooltip,
 * image-and-text display, small and large icons and key tip M.
 */
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using System.Drawing;
using TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi
{
	[ToolsCommandGroup]
	// Manage Termbases Menu item in the Tools Menu
	public class ToolsManageTermbasesCommand : LingoCommand
	{
		public override string MenuTitle { get { return "Manage Termbases..."; } }
		/// <summary>
		/// Of the Tools commands in this namespace, only this one and the Suggest, Verify and
		/// Upload ones shown without OperationName differ. This one sets OperationName explicitly,
		/// matching its title minus the ellipsis.
		/// </summary>
		public override string OperationName { get { return "Manage Termbases"; } }
		public override string ToolTipText { get { return "Add, remove, and change which termbases to reference"; } }
		public override ToolStripItemDisplayStyle DisplayStyle {  get { return ToolStripItemDisplayStyle.ImageAndText;} }
		public override Image Image { get { return LoadImage(typeof(Editor), "LingoMdiEditor/ToolsManageTermbasesCommand.Image"); } }
		public override BitmapSource LargeImage { get { return LoadImage("LingoMdiEditor/ToolsManageTermbasesCommand.LargeImage.png"); } }
		public override string KeyTip { get { return "M"; } }
	}
}
