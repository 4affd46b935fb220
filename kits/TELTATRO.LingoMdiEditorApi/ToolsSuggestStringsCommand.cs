/*
 * Defines the Tools-group Suggest command with only a tooltip, title and the Alt+S shortcut.
 */
using TELTATRO.AppKit;
using System.Windows.Forms;

namespace TELTATRO.LingoMdiEditorApi
{
	[ToolsCommandGroup]
	// Suggest Command in the Tools Menu
	public class ToolsSuggestStringsCommand : LingoCommand
	{
		public override string ToolTipText { get { return  "Suggest" ; } }
		public override string MenuTitle { get { return   "Suggest..."; } }
		public override Keys ShortcutKeys { get { return Keys.S | Keys.Alt; } }
	}
}
