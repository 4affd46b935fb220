/*
 * The recent projects counterpart of the recent files command, with the same shape of title and
 * tool tip wording.
 */
namespace TELTATRO.AppKit {
	/// <summary>Manages the recent projects list.</summary>
	[ToolsCommandGroup]
	public class ToolsManageRecentProjectsCommand : Command {
		public override string MenuTitle { get { return "&Manage Recent Projects..."; } }
		public override string ToolTipText { get { return "Remove projects from the recent projects list"; } }
	}
}
