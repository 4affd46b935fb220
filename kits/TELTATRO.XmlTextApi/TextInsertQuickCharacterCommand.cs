using System.Windows.Forms;
using TELTATRO.XmlTextKit;

namespace TELTATRO.XmlTextApi {
	/// <summary>Inserts the quick character (F11), set in the character map.</summary>
	public class TextInsertQuickCharacterCommand : TextInsertCommand {
		/// <summary>The command inserting the current quick character.</summary>
		public TextInsertQuickCharacterCommand() {
			DefaultArgument = XmlTextViewModel.QuickCharacter;
		}

		public override string MenuTitle { get { return "&Quick Character " + XmlTextViewModel.QuickCharacter; } }
		public override string ToolTipText { get { return "Insert the quick character"; } }
		public override Keys ShortcutKeys { get { return Keys.F11; } }
	}
}
