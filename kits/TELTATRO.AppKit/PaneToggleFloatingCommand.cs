namespace TELTATRO.AppKit {
	/// <summary>Toggles floating of the active pane.</summary>
	[ViewCommandGroup]
	public class PaneToggleFloatingCommand : Command {
		public override string MenuTitle { get { return "&Floating"; } }
		public override string ToolTipText { get { return "Float the pane in its own window"; } }
	}
}
