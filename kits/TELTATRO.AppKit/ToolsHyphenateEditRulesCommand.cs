/*
 * Describes a tools command for editing the hyphenation rules, giving only its menu title and tool
 * tip text.
 */
namespace TELTATRO.AppKit {
	/// <summary>Edits the hyphenation rules.</summary>
	[ToolsCommandGroup]
	public class ToolsHyphenateEditRulesCommand : Command {
		public override string MenuTitle { get { return "Edit Hyphenation &Rules..."; } }
		public override string ToolTipText { get { return "Edit the hyphenation rules"; } }
	}
}
