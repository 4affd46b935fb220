/*
 * A view-group command drawn as a combo box 150 wide, titled "Search" with no mnemonic, whose
 * tooltip speaks of showing matching entries.
 */
namespace TELTATRO.AppKit {
	/// <summary>Filters the entries shown (the argument).</summary>
	[ViewCommandGroup]
	public class ViewSearchFilterCommand : Command {
		public override string MenuTitle { get { return "Search"; } }
		public override string ToolTipText { get { return "Show only entries matching the filter"; } }
		public override CommandControlType PrimaryControlType { get { return CommandControlType.ComboBox; } }
		public override int Width { get { return 150; } }
	}
}
