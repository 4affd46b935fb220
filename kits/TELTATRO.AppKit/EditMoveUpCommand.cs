/*
 * Counterpart of the move-down command: menu title, tooltip and Control+Up, modifier and key
 * joined by bitwise OR.
 */
using System.Windows.Forms;

namespace TELTATRO.AppKit {
	/// <summary>Moves to the previous row.</summary>
	[EditCommandGroup]
	public class EditMoveUpCommand : Command {
		public override string MenuTitle { get { return "Move &Up"; } }
		public override string ToolTipText { get { return "Go to the previous row"; } }
		public override Keys ShortcutKeys { get { return Keys.Control | Keys.Up; } }
	}
}
