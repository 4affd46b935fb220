/*
 * A view-group command drawn as a combo box 120 wide, with a plain "Filter" title (no mnemonic)
 * and a tooltip about showing matching files.
 */
namespace TELTATRO.AppKit {
	/// <summary>Filters the files shown (the argument).</summary>
	[ViewCommandGroup]
	public class ViewFilterFilesCommandCommand : Command {
		public override string MenuTitle { get { return "Filter"; } }
		public override string ToolTipText { get { return "Show only files matching the filter"; } }
		public override CommandControlType PrimaryControlType { get { return CommandControlType.ComboBox; } }
		public override int Width { get { return 120; } }
	}
}
