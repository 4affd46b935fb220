/*
 * Describes the cut command through Command overrides for title, tooltip and shortcut; the
 * attribute groups it with edit commands.
 */
using System.Windows.Forms;

namespace TELTATRO.AppKit {
	/// <summary>Cuts the selection to the clipboard.</summary>
	[EditCommandGroup]
	public class EditCutCommand : Command {
		public override string MenuTitle { get { return "Cu&t"; } }
		public override string ToolTipText { get { return "Cut the selection to the clipboard"; } }
		public override Keys ShortcutKeys { get { return Keys.Control | Keys.X; } }
	}
}
