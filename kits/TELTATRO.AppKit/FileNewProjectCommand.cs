/*
 * Supplies menu title and tooltip for creating a project; no shortcut key is overridden.
 */
namespace TELTATRO.AppKit {
	/// <summary>Creates a new project.</summary>
	[FileCommandGroup]
	public class FileNewProjectCommand : Command {
		public override string MenuTitle { get { return "&New Project..."; } }
		public override string ToolTipText { get { return "Create a new project"; } }
	}
}
