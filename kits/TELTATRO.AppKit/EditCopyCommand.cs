/*
 * Describes the copy command to the menus through three Command overrides; the attribute puts it
 * among the edit commands.
 */
using System.Windows.Forms;

namespace TELTATRO.AppKit {
	/// <summary>Copies the selection to the clipboard.</summary>
	[EditCommandGroup]
	public class EditCopyCommand : Command {
		public override string MenuTitle { get { return "&Copy"; } }
		public override string ToolTipText { get { return "Copy the selection to the clipboard"; } }
		public override Keys ShortcutKeys { get { return Keys.Control | Keys.C; } }
	}
}
