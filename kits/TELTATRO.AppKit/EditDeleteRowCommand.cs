/*
 * Gives the row-deleting command a menu title and tooltip; it overrides no shortcut key.
 */
namespace TELTATRO.AppKit {
	/// <summary>Deletes the selected rows.</summary>
	[EditCommandGroup]
	public class EditDeleteRowCommand : Command {
		public override string MenuTitle { get { return "Delete &Row"; } }
		public override string ToolTipText { get { return "Delete the selected rows"; } }
	}
}
