/*
 * Gives the text insert command the non-breaking space as its fixed argument, so the menu entry
 * inserts that character at the caret.
 */
namespace TELTATRO.XmlTextApi {
	/// <summary>Inserts a non-breaking space.</summary>
	public class TextInsertHardSpaceCommand : TextInsertCommand {
		/// <summary>The command inserting U+00A0.</summary>
		public TextInsertHardSpaceCommand() {
			DefaultArgument = "\u00A0";
		}

		public override string MenuTitle { get { return "Non-Breaking &Space"; } }
		public override string ToolTipText { get { return "Insert a space that never breaks the line"; } }
	}
}
