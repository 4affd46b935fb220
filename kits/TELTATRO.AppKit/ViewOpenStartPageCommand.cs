/*
 * A view-group command that supplies only the Start Page menu title, with S as its mnemonic, and
 * its tooltip.
 */
namespace TELTATRO.AppKit {
	/// <summary>Opens the start page.</summary>
	[ViewCommandGroup]
	public class ViewOpenStartPageCommand : Command {
		public override string MenuTitle { get { return "&Start Page"; } }
		public override string ToolTipText { get { return "Open the start page"; } }
	}
}
