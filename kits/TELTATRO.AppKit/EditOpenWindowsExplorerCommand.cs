namespace TELTATRO.AppKit {
	/// <summary>Shows the selected file in the file manager.</summary>
	[EditCommandGroup]
	public class EditOpenWindowsExplorerCommand : Command {
		public override string MenuTitle { get { return "Open Containing &Folder"; } }
		public override string ToolTipText { get { return "Show the selected file in the file manager"; } }
	}
}
