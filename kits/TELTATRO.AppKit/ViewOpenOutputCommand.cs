/*
 * A view-group command that supplies only the Output menu title, with O as its mnemonic, and its
 * tooltip.
 */
namespace TELTATRO.AppKit {
	/// <summary>Opens the output pane.</summary>
	[ViewCommandGroup]
	public class ViewOpenOutputCommand : Command {
		public override string MenuTitle { get { return "&Output"; } }
		public override string ToolTipText { get { return "Open the output pane"; } }
	}
}
