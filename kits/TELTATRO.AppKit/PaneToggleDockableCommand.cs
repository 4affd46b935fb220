namespace TELTATRO.AppKit {
	/// <summary>Toggles docking of the active pane.</summary>
	[ViewCommandGroup]
	public class PaneToggleDockableCommand : Command {
		public override string MenuTitle { get { return "&Dockable"; } }
		public override string ToolTipText { get { return "Dock the pane"; } }
	}
}
