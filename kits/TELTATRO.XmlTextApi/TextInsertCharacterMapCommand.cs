using TELTATRO.AppKit;

namespace TELTATRO.XmlTextApi {
	/// <summary>Opens the character map to insert characters (its empty text argument lets text insert handlers enable it).</summary>
	[EditCommandGroup]
	public class TextInsertCharacterMapCommand : Command {
		/// <summary>The command with an empty text argument.</summary>
		public TextInsertCharacterMapCommand() {
			DefaultArgument = "";
		}

		public override string MenuTitle { get { return "Character &Map..."; } }
		public override string ToolTipText { get { return "Choose characters to insert"; } }
	}
}
