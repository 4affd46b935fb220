/*
 * Describes opening a file or project: menu title, tooltip and the Control+O shortcut; grouped by
 * attribute with file commands.
 */
using System.Windows.Forms;

namespace TELTATRO.AppKit {
	/// <summary>Opens a file or project.</summary>
	[FileCommandGroup]
	public class FileOpenCommand : Command {
		public override string MenuTitle { get { return "&Open..."; } }
		public override string ToolTipText { get { return "Open a file or project"; } }
		public override Keys ShortcutKeys { get { return Keys.Control | Keys.O; } }
	}
}
