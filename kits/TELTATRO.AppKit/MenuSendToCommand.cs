/*
 * Names a menu command by overriding only its title and tooltip text.
 */
namespace TELTATRO.AppKit {
	/// <summary>The menu of send-to targets.</summary>
	[MenuCommandGroup]
	public class MenuSendToCommand : MenuCommand {
		/// <summary>
		/// The ampersand comes before d, so d, not S, is the access key.
		/// </summary>
		public override string MenuTitle { get { return "Sen&d To"; } }
		public override string ToolTipText { get { return "Send the document to another program"; } }
	}
}
