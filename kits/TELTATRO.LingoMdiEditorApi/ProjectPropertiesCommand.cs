/*
 * Defines the View-group Project Properties command with a fixed title and tooltip, image-and-text
 * display, small and large icons, AutoWaitCursor true and key tip P.
 */
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using System.Drawing;
using TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi
{
	[ViewCommandGroup]
	// Project Properties Command in the View Menu
	public class ProjectPropertiesCommand : Command
	{
		public override Image Image { get { return LoadImage(typeof(Editor), "LingoMdiEditor/ProjectPropertiesCommand.Image"); } }
		public override string MenuTitle { get { return "Project Properties"; } }
		public override bool AutoWaitCursor { get { return true; } }
		public override string ToolTipText { get { return "Open the Project Properties"; } }
		public override ToolStripItemDisplayStyle DisplayStyle {  get { return ToolStripItemDisplayStyle.ImageAndText;} }
		public override BitmapSource LargeImage { get { return LoadImage("LingoMdiEditor/ProjectPropertiesCommand.LargeImage.png"); } }
		/// <summary>
		/// Confirm and Go Back and the preview-mode toggle in this namespace share this key tip.
		/// </summary>
		public override string KeyTip { get { return "P"; } }
	}
}
