/*
 * Names a menu command by overriding only its title and tooltip text.
 */
namespace TELTATRO.AppKit {
	/// <summary>The menu of pane layouts.</summary>
	[MenuCommandGroup]
	public class MenuPaneLayoutCommand : MenuCommand {
		/// <summary>
		/// The ampersand marks L as the access key.
		/// </summary>
		public override string MenuTitle { get { return "Pane &Layout"; } }
		public override string ToolTipText { get { return "Arrange the panes"; } }
	}
}
