/*
 * Gives a View-group command a menu title, with access key W, and a tool tip.
 */
namespace TELTATRO.AppKit {
	/// <summary>Manages the open windows.</summary>
	[ViewCommandGroup]
	public class WindowManageCommand : Command {
		public override string MenuTitle { get { return "&Windows..."; } }
		public override string ToolTipText { get { return "Manage the open windows"; } }
	}
}
