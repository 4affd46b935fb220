namespace TELTATRO.AppKit {
	/// <summary>Makes a file the one opened with the project.</summary>
	[FileCommandGroup]
	public class FileSetStartUpFileCommand : Command {
		public override string MenuTitle { get { return "Set as Start-up File"; } }
		public override string ToolTipText { get { return "Open this file when the project opens"; } }
	}
}
