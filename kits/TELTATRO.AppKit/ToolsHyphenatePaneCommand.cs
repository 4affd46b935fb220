/*
 * Describes the tools command that opens the hyphenation pane, giving only its menu title and tool
 * tip.
 */
namespace TELTATRO.AppKit {
	/// <summary>Opens the hyphenation pane.</summary>
	[ToolsCommandGroup]
	public class ToolsHyphenatePaneCommand : Command {
		public override string MenuTitle { get { return "&Hyphenation"; } }
		public override string ToolTipText { get { return "Open the hyphenation pane"; } }
	}
}
