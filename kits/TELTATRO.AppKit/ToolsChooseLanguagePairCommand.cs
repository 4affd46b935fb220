/*
 * Describes a tools command that asks for a combo box, rather than a plain item, as its primary
 * control, and sets that control's Width to 150.
 */
namespace TELTATRO.AppKit {
	/// <summary>Chooses the language pair (the argument).</summary>
	[ToolsCommandGroup]
	public class ToolsChooseLanguagePairCommand : Command {
		public override string MenuTitle { get { return "Language Pair"; } }
		public override string ToolTipText { get { return "Choose the languages shown"; } }
		public override CommandControlType PrimaryControlType { get { return CommandControlType.ComboBox; } }
		public override int Width { get { return 150; } }
	}
}
