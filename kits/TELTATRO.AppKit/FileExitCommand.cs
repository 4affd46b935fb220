/*
 * Supplies the exit command's menu title, with x as access letter, and tooltip.
 */
namespace TELTATRO.AppKit {
	/// <summary>Exits the program.</summary>
	[FileCommandGroup]
	public class FileExitCommand : Command {
		public override string MenuTitle { get { return "E&xit"; } }
		public override string ToolTipText { get { return "Exit the program"; } }
	}
}
