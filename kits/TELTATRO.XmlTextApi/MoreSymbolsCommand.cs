using TELTATRO.AppKit;

namespace TELTATRO.XmlTextApi {
	/// <summary>Opens the character map from the insert character menu (its empty text argument lets text insert handlers enable it).</summary>
	[EditCommandGroup]
	public class MoreSymbolsCommand : Command {
		/// <summary>The command with an empty text argument.</summary>
		public MoreSymbolsCommand() {
			DefaultArgument = "";
		}

		public override string MenuTitle { get { return "&More Symbols..."; } }
		public override string ToolTipText { get { return "Choose other characters to insert"; } }
	}
}
