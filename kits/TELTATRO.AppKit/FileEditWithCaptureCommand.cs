namespace TELTATRO.AppKit {
	/// <summary>Edits the selected image in the image editor.</summary>
	[FileCommandGroup]
	public class FileEditWithCaptureCommand : Command {
		public override string MenuTitle { get { return "Edit Image"; } }
		public override string ToolTipText { get { return "Edit the selected image"; } }
	}
}
