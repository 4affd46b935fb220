/*
 * Defines the toolbar command that toggles between translation and preview modes. It supplies one
 * title for each checked state, a tooltip, two icon sizes, the Ctrl+M shortcut and key tip P.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi
{
	[ViewCommandGroup]
	// View Preview/Edit Command in the Toolbar
	public class ViewTogglePreviewModeCommand : Command
	{
		/// <summary>
		/// This title is paired with the checked state, while MenuTitle below gives the unchecked
		/// one. So the shown text names the mode the toggle would switch to.
		/// </summary>
		public override string CheckedMenuTitle { get { return "Switch to Translation Mode"; } }
		/// <summary>
		/// Returns false, so the checked state is shown through the changing title rather than
		/// through highlighting.
		/// </summary>
		public override bool HighlightCheckedState { get { return false; } }
		public override string MenuTitle { get { return "Switch to Preview Mode"; } }
		public override bool AutoWaitCursor { get { return true; } }
		public override Keys ShortcutKeys { get { return Keys.M | Keys.Control; } }
		public override string ToolTipText { get { return "Toggle between Translation and Preview Modes"; } }
		public override Image Image { get { return LoadImage(typeof(Editor), "LingoMdiEditor/ViewTogglePreviewModeCommand.Image"); } }
		public override BitmapSource LargeImage { get { return LoadImage("LingoMdiEditor/ViewTogglePreviewModeCommand.LargeImage.png"); } }
		public override string KeyTip { get { return "P"; } }
	}
}
