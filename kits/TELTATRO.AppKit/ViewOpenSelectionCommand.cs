/*
 * A view-group command that supplies only the "&Open" menu title and a tooltip about opening the
 * selected files.
 */
namespace TELTATRO.AppKit {
	/// <summary>Opens the selected files.</summary>
	[ViewCommandGroup]
	public class ViewOpenSelectionCommand : Command {
		public override string MenuTitle { get { return "&Open"; } }
		public override string ToolTipText { get { return "Open the selected files"; } }
	}
}
