namespace TELTATRO.AppKit {
	/// <summary>Shows which control has the focus.</summary>
	[ToolsCommandGroup]
	public class DebugFocusCommand : Command {
		public override string MenuTitle { get { return "Show &Focus"; } }
		public override string ToolTipText { get { return "Show which control has the focus"; } }
	}
}
