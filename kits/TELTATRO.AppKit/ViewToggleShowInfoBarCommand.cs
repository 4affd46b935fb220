namespace TELTATRO.AppKit {
	/// <summary>Shows or hides the info bar.</summary>
	[ViewCommandGroup]
	public class ViewToggleShowInfoBarCommand : Command {
		/// <summary>
		/// The '&amp;' marks the next letter as the menu access key.
		/// </summary>
		public override string MenuTitle { get { return "&Info Bar"; } }
		public override string ToolTipText { get { return "Show or hide the info bar"; } }
	}
}
