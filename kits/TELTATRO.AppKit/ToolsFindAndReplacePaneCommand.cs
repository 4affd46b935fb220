/*
 * Describes the tools command that opens the find and replace pane, bound to Ctrl+F; the Keys type
 * comes from this using.
 */
using System.Windows.Forms;

namespace TELTATRO.AppKit {
	/// <summary>Opens the find and replace pane.</summary>
	[ToolsCommandGroup]
	public class ToolsFindAndReplacePaneCommand : Command {
		public override string MenuTitle { get { return "&Find and Replace"; } }
		public override string ToolTipText { get { return "Find and replace text"; } }
		public override Keys ShortcutKeys { get { return Keys.Control | Keys.F; } }
	}
}
