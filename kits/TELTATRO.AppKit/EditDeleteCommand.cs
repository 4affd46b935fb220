/*
 * Overrides give the delete command its texts and, as shortcut, the plain Delete key without
 * modifiers.
 */
using System.Windows.Forms;

namespace TELTATRO.AppKit {
	/// <summary>Deletes the selection.</summary>
	[EditCommandGroup]
	public class EditDeleteCommand : Command {
		public override string MenuTitle { get { return "&Delete"; } }
		public override string ToolTipText { get { return "Delete the selection"; } }
		public override Keys ShortcutKeys { get { return Keys.Delete; } }
	}
}
