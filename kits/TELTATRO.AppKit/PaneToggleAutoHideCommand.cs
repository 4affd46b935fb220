namespace TELTATRO.AppKit {
	/// <summary>Toggles auto hiding of the active pane.</summary>
	[ViewCommandGroup]
	public class PaneToggleAutoHideCommand : Command {
		public override string MenuTitle { get { return "&Auto Hide"; } }
		public override string ToolTipText { get { return "Hide the pane when it is not used"; } }
	}
}
