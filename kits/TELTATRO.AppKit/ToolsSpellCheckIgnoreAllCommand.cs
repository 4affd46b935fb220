/*
 * Gives a Tools-group command just a menu title, with access key I, and a tool tip.
 */
namespace TELTATRO.AppKit {
	/// <summary>Ignores a misspelled word everywhere.</summary>
	[ToolsCommandGroup]
	public class ToolsSpellCheckIgnoreAllCommand : Command {
		public override string MenuTitle { get { return "&Ignore All"; } }
		public override string ToolTipText { get { return "Ignore this word everywhere"; } }
	}
}
