/*
 * Describes the tools command that moves to the next match, bound to F3 with no modifier key.
 */
using System.Windows.Forms;

namespace TELTATRO.AppKit {
	/// <summary>Finds the next match.</summary>
	[ToolsCommandGroup]
	public class ToolsFindNextCommand : Command {
		public override string MenuTitle { get { return "Find &Next"; } }
		public override string ToolTipText { get { return "Find the next match"; } }
		public override Keys ShortcutKeys { get { return Keys.F3; } }
	}
}
