/*
 * Describes the tools command that edits the spell checker's list of ignored words, naming only
 * its title and tip.
 */
namespace TELTATRO.AppKit {
	/// <summary>Edits the ignored words.</summary>
	[ToolsCommandGroup]
	public class ToolsSpellCheckIgnoredWordsDialogCommand : Command {
		public override string MenuTitle { get { return "Ignored &Words..."; } }
		public override string ToolTipText { get { return "Edit the list of ignored words"; } }
	}
}
