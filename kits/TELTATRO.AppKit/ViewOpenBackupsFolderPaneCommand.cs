/*
 * A view-group command that supplies only a menu title, with B as its mnemonic, and a tooltip for
 * the backups folder pane.
 */
namespace TELTATRO.AppKit {
	/// <summary>Opens the backups folder pane.</summary>
	[ViewCommandGroup]
	public class ViewOpenBackupsFolderPaneCommand : Command {
		public override string MenuTitle { get { return "&Backups Folder"; } }
		public override string ToolTipText { get { return "Open the backups folder pane"; } }
	}
}
