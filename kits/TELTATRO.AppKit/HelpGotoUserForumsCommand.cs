/*
 * Describes User Forums; the main window opens the program's forums url, disabling it when none.
 */
namespace TELTATRO.AppKit {
	/// <summary>Opens the user forums.</summary>
	[ToolsCommandGroup]
	public class HelpGotoUserForumsCommand : Command {
		public override string MenuTitle { get { return "User &Forums"; } }
		public override string ToolTipText { get { return "Visit the user forums"; } }
	}
}
