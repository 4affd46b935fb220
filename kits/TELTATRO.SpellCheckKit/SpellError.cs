using System.Collections.Generic;

namespace TELTATRO.SpellCheckKit {
	/// <summary>A word that no dictionary of its language knows, with the words it may have meant.</summary>
	public class SpellError {
		const int MaxSuggestions = 5;
		readonly SpellDictionary mDictionary;

		internal SpellError(string word, int startPosition, string language, SpellDictionary dictionary) {
			Word = word;
			StartPosition = startPosition;
			Language = language;
			mDictionary = dictionary;
			LoadSuggestions();
		}

		/// <summary>The misspelled word.</summary>
		public string Word { get; private set; }

		/// <summary>Where the word starts in the checked text.</summary>
		public int StartPosition { get; private set; }

		/// <summary>The language the word was checked in.</summary>
		public string Language { get; private set; }

		/// <summary>Dictionary words close to the word, best first.</summary>
		public IList<string> Suggestions { get; private set; }

		/// <summary>Looks the <see cref="Suggestions"/> up again (the dictionary may have gained words since the check).</summary>
		public void LoadSuggestions() {
			Suggestions = mDictionary.Suggest(Word, MaxSuggestions);
		}
	}
}
