/*
 * Describes saving the active document: menu title, tooltip and Control+S; Save All adds Shift to
 * the same keys.
 */
using System.Windows.Forms;

namespace TELTATRO.AppKit {
	/// <summary>Saves the active document.</summary>
	[FileCommandGroup]
	public class FileSaveCommand : Command {
		public override string MenuTitle { get { return "&Save"; } }
		public override string ToolTipText { get { return "Save the active document"; } }
		public override Keys ShortcutKeys { get { return Keys.Control | Keys.S; } }
	}
}
