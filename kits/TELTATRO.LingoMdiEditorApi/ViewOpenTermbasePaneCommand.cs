/*
 * Defines the View-group Termbase pane command with small and large icons, a fixed title and
 * tooltip, AutoWaitCursor true and key tip E.
 */
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using System.Drawing;
using TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi
{
	[ViewCommandGroup]
	// Open Termbase Pane Command in the View Menu
	public class ViewOpenTermbasePaneCommand : Command
	{
		public override Image Image { get { return LoadImage(typeof(Editor), "LingoMdiEditor/ViewOpenTermbasePaneCommand.Image"); } }
		public override BitmapSource LargeImage { get { return LoadImage("LingoMdiEditor/ViewOpenTermbasePaneCommand.LargeImage.png"); } }
		public override string MenuTitle { get { return "Termbase"; } }
		public override bool AutoWaitCursor { get { return true; } }
		public override string ToolTipText { get { return "Open the Termbase Pane"; } }
		/// <summary>
		/// FileExportProjectCommand also uses key tip E.
		/// </summary>
		public override string KeyTip { get { return "E"; } }
	}
}
