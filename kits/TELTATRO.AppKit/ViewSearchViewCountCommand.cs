namespace TELTATRO.AppKit {
	/// <summary>Shows how many entries are shown.</summary>
	[ViewCommandGroup]
	public class ViewSearchViewCountCommand : Command {
		public override string MenuTitle { get { return "Count"; } }
		public override string ToolTipText { get { return "Number of entries shown"; } }
	}
}
