namespace TELTATRO.AppKit {
	/// <summary>Shows or hides the folder tree.</summary>
	[ViewCommandGroup]
	public class ViewToggleFoldersCommand : Command {
		public override string MenuTitle { get { return "&Folders"; } }
		public override string ToolTipText { get { return "Show or hide the folders"; } }
	}
}
