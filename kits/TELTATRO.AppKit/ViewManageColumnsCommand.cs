/*
 * A view-group command titled "&Columns..."; ControlCell strips the ampersand and the ellipsis
 * when it shows the title as a link.
 */
namespace TELTATRO.AppKit {
	/// <summary>Chooses the columns shown.</summary>
	[ViewCommandGroup]
	public class ViewManageColumnsCommand : Command {
		public override string MenuTitle { get { return "&Columns..."; } }
		public override string ToolTipText { get { return "Choose the columns shown"; } }
	}
}
