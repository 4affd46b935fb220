namespace TELTATRO.AppKit {
	/// <summary>Shows or hides a tool strip (the argument).</summary>
	[ViewCommandGroup]
	public class ViewOpenToolStripCommand : Command {
		public override string MenuTitle { get { return "Tool Strip"; } }
		public override string ToolTipText { get { return "Show or hide the tool strip"; } }
	}
}
