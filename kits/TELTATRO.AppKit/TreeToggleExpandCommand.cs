namespace TELTATRO.AppKit {
	/// <summary>Expands or collapses a tree node.</summary>
	[ViewCommandGroup]
	public class TreeToggleExpandCommand : Command {
		public override string MenuTitle { get { return "E&xpand"; } }
		public override string ToolTipText { get { return "Expand or collapse the folder"; } }
	}
}
