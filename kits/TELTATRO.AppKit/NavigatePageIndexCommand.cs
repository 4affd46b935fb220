/*
 * Describes a command through its display text, label and primary control kind; it holds no
 * behaviour of its own.
 */
namespace TELTATRO.AppKit {
	/// <summary>Goes to the page given as argument.</summary>
	[ViewCommandGroup]
	public class NavigatePageIndexCommand : Command {
		/// <summary>
		/// This title has no ampersand, so it marks no access key.
		/// </summary>
		public override string MenuTitle { get { return "Page"; } }
		public override string ToolTipText { get { return "Go to page"; } }
		public override CommandControlType PrimaryControlType { get { return CommandControlType.NumericUpDown; } }
		public override string Label { get { return "Page"; } }
	}
}
