/*
 * Describes the Text Style command, which appears as a combo box of width 120 in the edit command
 * group instead of a plain item.
 */
namespace TELTATRO.AppKit {
	/// <summary>Applies an inline text style (the argument).</summary>
	[EditCommandGroup]
	public class FormatTextStyleCommand : Command {
		public override string MenuTitle { get { return "Text Style"; } }
		public override string ToolTipText { get { return "Apply an inline style to the selected text"; } }
		public override CommandControlType PrimaryControlType { get { return CommandControlType.ComboBox; } }
		public override int Width { get { return 120; } }
	}
}
