/*
 * Names a menu command by overriding only its title and tooltip text.
 */
namespace TELTATRO.AppKit {
	/// <summary>The menu of recent projects.</summary>
	[MenuCommandGroup]
	public class MenuRecentProjectsCommand : MenuCommand {
		/// <summary>
		/// The ampersand marks P as the access key.
		/// </summary>
		public override string MenuTitle { get { return "Recent &Projects"; } }
		public override string ToolTipText { get { return "Recently used projects"; } }
	}
}
