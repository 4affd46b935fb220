/*
 * Defines the Tools-group Verify command with only a tooltip and title.
 */
using TELTATRO.AppKit;
using System.Windows.Forms;

namespace TELTATRO.LingoMdiEditorApi
{
	[ToolsCommandGroup]
	// Verify Command in the Tools Menu
	public class ToolsVerifyStringsCommand : LingoCommand
	{
		public override string ToolTipText { get { return "Verify" ; }   }
		public override string MenuTitle { get { return   "Verify..."; }   }
	}
}
