/*
 * Describes closing the active document; the attribute files it with file commands and its
 * shortcut is Control+F4.
 */
using System.Windows.Forms;

namespace TELTATRO.AppKit {
	/// <summary>Closes the active document.</summary>
	[FileCommandGroup]
	public class FileCloseCommand : Command {
		public override string MenuTitle { get { return "&Close"; } }
		public override string ToolTipText { get { return "Close the active document"; } }
		public override Keys ShortcutKeys { get { return Keys.Control | Keys.F4; } }
	}
}
