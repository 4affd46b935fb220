namespace TELTATRO.AppKit {
	/// <summary>Closes every document but the active one.</summary>
	[ViewCommandGroup]
	public class WindowCloseAllExceptThisOneCommand : Command {
		/// <summary>
		/// The '&amp;' marks the next letter as the menu access key.
		/// </summary>
		public override string MenuTitle { get { return "Close All &But This"; } }
		public override string ToolTipText { get { return "Close all documents but the active one"; } }
	}
}
