/*
 * Describes saving every document with Control+Shift+S, three key flags joined by bitwise OR, next
 * to Save's Control+S.
 */
using System.Windows.Forms;

namespace TELTATRO.AppKit {
	/// <summary>Saves every open document.</summary>
	[FileCommandGroup]
	public class FileSaveAllCommand : Command {
		public override string MenuTitle { get { return "Save A&ll"; } }
		public override string ToolTipText { get { return "Save all documents"; } }
		public override Keys ShortcutKeys { get { return Keys.Control | Keys.Shift | Keys.S; } }
	}
}
