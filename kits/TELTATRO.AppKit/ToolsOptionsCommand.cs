/*
 * Describes the tools command that opens the program options dialog; it declares no shortcut key.
 */
namespace TELTATRO.AppKit {
	/// <summary>Shows the options dialog.</summary>
	[ToolsCommandGroup]
	public class ToolsOptionsCommand : Command {
		public override string MenuTitle { get { return "&Options..."; } }
		public override string ToolTipText { get { return "Change the program options"; } }
	}
}
