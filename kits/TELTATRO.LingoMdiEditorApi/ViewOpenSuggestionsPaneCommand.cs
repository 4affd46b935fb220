/*
 * Defines the View-group Suggestions pane command with a small icon, fixed title and tooltip,
 * AutoWaitCursor true and the Ctrl+G shortcut.
 */
using System.Drawing;
using System.Windows.Forms;
using TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi
{
	[ViewCommandGroup]
	// Open Suggestions Pane in the View Menu
	public class ViewOpenSuggestionsPaneCommand : Command
	{
		public override Image Image { get { return LoadImage(typeof(Editor), "LingoMdiEditor/ViewOpenSuggestionsPaneCommand.Image"); } }

		public override string MenuTitle { get { return "Suggestions"; } }

		public override bool AutoWaitCursor { get { return true; } }

		public override string ToolTipText { get { return "Open the Suggestions Pane"; } }
		/// <summary>
		/// Combines the G key with the Control flag, giving Ctrl+G.
		/// </summary>
		public override Keys ShortcutKeys { get { return Keys.G | Keys.Control; } }
	}
}
