/*
 * Names a menu command by overriding only its title and tooltip text.
 */
namespace TELTATRO.AppKit {
	/// <summary>The menu of backups.</summary>
	[MenuCommandGroup]
	public class MenuBackupsCommand : MenuCommand {
		/// <summary>
		/// The ampersand marks B as the access key.
		/// </summary>
		public override string MenuTitle { get { return "&Backups"; } }
		public override string ToolTipText { get { return "Files in the backups folder"; } }
	}
}
