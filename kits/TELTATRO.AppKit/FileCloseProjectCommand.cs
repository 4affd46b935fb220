/*
 * Gives project closing a menu title and tooltip only, with no shortcut override.
 */
namespace TELTATRO.AppKit {
	/// <summary>Closes the project.</summary>
	[FileCommandGroup]
	public class FileCloseProjectCommand : Command {
		public override string MenuTitle { get { return "Close &Project"; } }
		public override string ToolTipText { get { return "Close the project"; } }
	}
}
