/*
 * Describes redo through overrides of Command: menu title, tooltip and the Control+Y shortcut,
 * Control and Y joined as key flags.
 */
using System.Windows.Forms;

namespace TELTATRO.AppKit {
	/// <summary>Redoes the last operation undone.</summary>
	[EditCommandGroup]
	public class EditRedoCommand : Command {
		public override string MenuTitle { get { return "&Redo"; } }
		public override string ToolTipText { get { return "Redo the last operation undone"; } }
		public override Keys ShortcutKeys { get { return Keys.Control | Keys.Y; } }
	}
}
