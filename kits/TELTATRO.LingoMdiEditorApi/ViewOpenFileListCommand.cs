/*
 * Defines the View-group File List command with small and large icons, a fixed title and tooltip,
 * AutoWaitCursor true, the Ctrl+R shortcut and key tip F.
 */
using System.Drawing;
using System.Windows.Media.Imaging;
using System.Windows.Forms;
using TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi
{
	[ViewCommandGroup]
	// Open File List Pane Command in the View Menu
	public class ViewOpenFileListCommand : Command
	{
		public override Image Image { get { return LoadImage(typeof(Editor), "LingoMdiEditor/ViewOpenFileListCommand.Image"); } }
		public override BitmapSource LargeImage { get { return LoadImage("LingoMdiEditor/ViewOpenFileListCommand.LargeImage.png"); } }
		public override string MenuTitle { get { return "File List"; } } 
		public override bool AutoWaitCursor { get { return true; } }
		/// <summary>
		/// Combines the R key with the Control flag, giving Ctrl+R.
		/// </summary>
		public override Keys ShortcutKeys { get { return Keys.R | Keys.Control; } }
		public override string ToolTipText { get { return "Open the File List"; } }
		public override string KeyTip { get { return "F"; } }
	}
}
