using TELTATRO.XmlTextKit;

namespace TELTATRO.XmlTextApi {
	/// <summary>Inserts the character inserted last from the character map (none: disabled).</summary>
	public class TextInsertRecentCharacterCommand : TextInsertCommand {
		readonly string mFontName;

		/// <summary>The command inserting the most recent character, shown in fontName.</summary>
		public TextInsertRecentCharacterCommand(string fontName) {
			mFontName = fontName;
			string recent = XmlTextViewModel.RecentlyUsedCharacters;
			DefaultArgument = recent.Length == 0 ? null : recent.Substring(0, 1);
		}

		public override string MenuTitle { get { return DefaultArgument == null ? "(none used yet)" : "Recent " + DefaultArgument; } }
		public override string ToolTipText { get { return string.Format("Insert the character used last ({0})", mFontName); } }
	}
}
