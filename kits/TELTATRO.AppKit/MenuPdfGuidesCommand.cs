/*
 * Names a menu command by overriding only its title and tooltip text.
 */
namespace TELTATRO.AppKit {
	/// <summary>The menu of PDF guides.</summary>
	[MenuCommandGroup]
	public class MenuPdfGuidesCommand : MenuCommand {
		/// <summary>
		/// The ampersand marks P as the access key.
		/// </summary>
		public override string MenuTitle { get { return "&PDF Guides"; } }
		public override string ToolTipText { get { return "Browse available PDF manuals"; } }
	}
}
