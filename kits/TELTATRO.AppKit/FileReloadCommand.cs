namespace TELTATRO.AppKit {
	/// <summary>Reloads the document from its file.</summary>
	[FileCommandGroup]
	public class FileReloadCommand : Command {
		public override string MenuTitle { get { return "Re&load"; } }
		public override string ToolTipText { get { return "Reload the document from its file"; } }
	}
}
