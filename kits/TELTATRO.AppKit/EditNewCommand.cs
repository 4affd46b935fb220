/*
 * Supplies only the menu title and tooltip for adding an item; no shortcut.
 */
namespace TELTATRO.AppKit {
	/// <summary>Adds a new item.</summary>
	[EditCommandGroup]
	public class EditNewCommand : Command {
		public override string MenuTitle { get { return "&New"; } }
		public override string ToolTipText { get { return "Add a new item"; } }
	}
}
