/*
 * Describes the Contents command bound to F1; the main window shows the help for it, disabling it
 * without a help viewer.
 */
using System.Windows.Forms;

namespace TELTATRO.AppKit {
	/// <summary>Opens the help contents.</summary>
	[ToolsCommandGroup]
	public class HelpContentsCommand : Command {
		public override string MenuTitle { get { return "&Contents"; } }
		public override string ToolTipText { get { return "Open the help contents"; } }
		public override Keys ShortcutKeys { get { return Keys.F1; } }
	}
}
