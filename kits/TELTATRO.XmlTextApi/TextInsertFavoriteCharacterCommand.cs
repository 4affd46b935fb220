using TELTATRO.XmlTextKit;

namespace TELTATRO.XmlTextApi {
	/// <summary>Inserts the latest favourite character (none: disabled).</summary>
	public class TextInsertFavoriteCharacterCommand : TextInsertCommand {
		readonly string mFontName;

		/// <summary>The command inserting the latest favourite, shown in fontName.</summary>
		public TextInsertFavoriteCharacterCommand(string fontName) {
			mFontName = fontName;
			string favorites = XmlTextViewModel.FavoriteCharacters;
			DefaultArgument = favorites.Length == 0 ? null : favorites.Substring(0, 1);
		}

		public override string MenuTitle { get { return DefaultArgument == null ? "(no favorites)" : "Favorite " + DefaultArgument; } }
		public override string ToolTipText { get { return string.Format("Insert the favorite character ({0})", mFontName); } }
	}
}
