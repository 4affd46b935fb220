/*
 * Describes Search Help, which the main window handles like Contents, by showing the help viewer.
 */
namespace TELTATRO.AppKit {
	/// <summary>Searches the help system.</summary>
	[ToolsCommandGroup]
	public class HelpSearchCommand : Command {
		public override string MenuTitle { get { return "&Search Help"; } }
		public override string ToolTipText { get { return "Search the help system"; } }
	}
}
