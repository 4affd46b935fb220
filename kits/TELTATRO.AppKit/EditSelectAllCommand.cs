/*
 * Describes select-all with a menu title whose ampersand marks A as access key, a tooltip and
 * Control+A.
 */
using System.Windows.Forms;

namespace TELTATRO.AppKit {
	/// <summary>Selects everything.</summary>
	[EditCommandGroup]
	public class EditSelectAllCommand : Command {
		public override string MenuTitle { get { return "Select &All"; } }
		public override string ToolTipText { get { return "Select everything"; } }
		public override Keys ShortcutKeys { get { return Keys.Control | Keys.A; } }
	}
}
