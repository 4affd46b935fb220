/*
 * Names a menu command by overriding only its title and tooltip text.
 */
namespace TELTATRO.AppKit {
	/// <summary>The menu of recent files.</summary>
	[MenuCommandGroup]
	public class MenuRecentFilesCommand : MenuCommand {
		/// <summary>
		/// The ampersand marks F as the access key.
		/// </summary>
		public override string MenuTitle { get { return "Recent &Files"; } }
		public override string ToolTipText { get { return "Recently used files"; } }
	}
}
