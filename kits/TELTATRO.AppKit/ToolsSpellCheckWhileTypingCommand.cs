/*
 * Describes the tools command that switches spell checking while typing on or off; the class
 * itself holds no on-off state.
 */
namespace TELTATRO.AppKit {
	/// <summary>Toggles spell checking while typing.</summary>
	[ToolsCommandGroup]
	public class ToolsSpellCheckWhileTypingCommand : Command {
		public override string MenuTitle { get { return "Check Spelling While &Typing"; } }
		public override string ToolTipText { get { return "Check spelling while typing"; } }
	}
}
