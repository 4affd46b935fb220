namespace TELTATRO.AppKit {
	/// <summary>Opens a recently used file (the argument).</summary>
	[FileCommandGroup]
	public class FileOpenRecentFileCommand : Command {
		public override string MenuTitle { get { return "Recent File"; } }
		public override string ToolTipText { get { return "Open a recently used file"; } }
	}
}
