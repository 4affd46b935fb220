/*
 * Describes undo through Command overrides: menu title, tooltip and Control+Z, pairing with the
 * redo command's Control+Y.
 */
using System.Windows.Forms;

namespace TELTATRO.AppKit {
	/// <summary>Undoes the last operation.</summary>
	[EditCommandGroup]
	public class EditUndoCommand : Command {
		public override string MenuTitle { get { return "&Undo"; } }
		public override string ToolTipText { get { return "Undo the last operation"; } }
		public override Keys ShortcutKeys { get { return Keys.Control | Keys.Z; } }
	}
}
