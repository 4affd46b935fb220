/*
 * Gives a View-group command a fixed menu title, with no access key, and a tool tip.
 */
namespace TELTATRO.AppKit {
	/// <summary>Activates a window (the argument).</summary>
	[ViewCommandGroup]
	public class WindowActivateCommand : Command {
		public override string MenuTitle { get { return "Window"; } }
		public override string ToolTipText { get { return "Activate a window"; } }
	}
}
