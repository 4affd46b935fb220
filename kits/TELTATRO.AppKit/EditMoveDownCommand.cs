/*
 * Describes moving to the next row: menu title, tooltip and a Control+Down shortcut, the two keys
 * combined as flags.
 */
using System.Windows.Forms;

namespace TELTATRO.AppKit {
	/// <summary>Moves to the next row.</summary>
	[EditCommandGroup]
	public class EditMoveDownCommand : Command {
		public override string MenuTitle { get { return "Move &Down"; } }
		public override string ToolTipText { get { return "Go to the next row"; } }
		public override Keys ShortcutKeys { get { return Keys.Control | Keys.Down; } }
	}
}
