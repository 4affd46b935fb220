namespace TELTATRO.AppKit {
	/// <summary>Opens a recently used project (the argument).</summary>
	[FileCommandGroup]
	public class FileOpenRecentProjectCommand : Command {
		public override string MenuTitle { get { return "Recent Project"; } }
		public override string ToolTipText { get { return "Open a recently used project"; } }
	}
}
