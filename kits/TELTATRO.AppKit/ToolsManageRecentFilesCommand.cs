/*
 * Describes the tools command for removing entries from the recent files list, defining only its
 * title and tool tip.
 */
namespace TELTATRO.AppKit {
	/// <summary>Manages the recent files list.</summary>
	[ToolsCommandGroup]
	public class ToolsManageRecentFilesCommand : Command {
		public override string MenuTitle { get { return "&Manage Recent Files..."; } }
		public override string ToolTipText { get { return "Remove files from the recent files list"; } }
	}
}
