/*
 * Gives the text insert command the non-breaking hyphen as its fixed argument, so the menu entry
 * inserts that character at the caret.
 */
namespace TELTATRO.XmlTextApi {
	/// <summary>Inserts a non-breaking hyphen.</summary>
	public class TextInsertHardHyphenCommand : TextInsertCommand {
		/// <summary>The command inserting U+2011.</summary>
		public TextInsertHardHyphenCommand() {
			DefaultArgument = "\u2011";
		}

		public override string MenuTitle { get { return "Non-Breaking &Hyphen"; } }
		public override string ToolTipText { get { return "Insert a hyphen that never breaks the line"; } }
	}
}
