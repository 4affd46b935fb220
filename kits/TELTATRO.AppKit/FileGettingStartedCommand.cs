/*
 * Supplies menu title and tooltip for the wizard command, overriding no shortcut; filed among file
 * commands.
 */
namespace TELTATRO.AppKit {
	/// <summary>Starts the getting started wizard.</summary>
	[FileCommandGroup]
	public class FileGettingStartedCommand : Command {
		public override string MenuTitle { get { return "&Getting Started..."; } }
		public override string ToolTipText { get { return "Launch the Getting Started Wizard"; } }
	}
}
