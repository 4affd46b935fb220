using TELTATRO.AppKit;

namespace TELTATRO.XmlTextApi {
	/// <summary>The insert character menu, filled by its handler when it opens (its empty text argument lets text insert handlers enable it).</summary>
	[MenuCommandGroup]
	public class MenuInsertCharacterCommand : MenuCommand {
		/// <summary>The menu with an empty text argument.</summary>
		public MenuInsertCharacterCommand() {
			DefaultArgument = "";
		}

		public override string MenuTitle { get { return "Insert &Character"; } }
		public override string ToolTipText { get { return "Insert a special character"; } }
	}
}
