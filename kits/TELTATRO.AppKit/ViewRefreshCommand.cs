/*
 * A view-group refresh command; it needs System.Windows.Forms only for the Keys type of its F5
 * shortcut.
 */
using System.Windows.Forms;

namespace TELTATRO.AppKit {
	/// <summary>Refreshes the view.</summary>
	[ViewCommandGroup]
	public class ViewRefreshCommand : Command {
		public override string MenuTitle { get { return "&Refresh"; } }
		public override string ToolTipText { get { return "Refresh the view"; } }
		public override Keys ShortcutKeys { get { return Keys.F5; } }
	}
}
