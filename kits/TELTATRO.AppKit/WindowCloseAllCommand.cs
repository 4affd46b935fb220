/*
 * Gives a View-group command a menu title, with access key A, and a tool tip.
 */
namespace TELTATRO.AppKit {
	/// <summary>Closes every document.</summary>
	[ViewCommandGroup]
	public class WindowCloseAllCommand : Command {
		public override string MenuTitle { get { return "Close &All"; } }
		public override string ToolTipText { get { return "Close all documents"; } }
	}
}
