/*
 * Describes paste through Command overrides for menu title, tooltip and the Control+V shortcut;
 * the attribute files it with edit commands.
 */
using System.Windows.Forms;

namespace TELTATRO.AppKit {
	/// <summary>Pastes from the clipboard.</summary>
	[EditCommandGroup]
	public class EditPasteCommand : Command {
		public override string MenuTitle { get { return "&Paste"; } }
		public override string ToolTipText { get { return "Paste from the clipboard"; } }
		public override Keys ShortcutKeys { get { return Keys.Control | Keys.V; } }
	}
}
