namespace TELTATRO.AppKit {
	/// <summary>Expands or collapses a tree node and its descendants.</summary>
	[ViewCommandGroup]
	public class TreeToggleExpandDeepCommand : Command {
		public override string MenuTitle { get { return "Expand &All"; } }
		public override string ToolTipText { get { return "Expand or collapse the folder and its subfolders"; } }
	}
}
