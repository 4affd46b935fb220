using System;
using System.Collections.Generic;
using TELTATRO.LexiconKit;

namespace TELTATRO.SpellCheckKit {
	/// <summary>The dictionaries a spell checker uses: one per language, from the installed dictionaries, and the user's ignored words.</summary>
	public class SpellDictionaryManager {
		readonly Dictionary<string, SpellDictionary> mDictionaries = new Dictionary<string, SpellDictionary>(StringComparer.OrdinalIgnoreCase);

		/// <summary>The dictionary of language (e.g. en-US, else en), or null when none is installed.</summary>
		internal SpellDictionary GetDictionary(string language) {
			if (string.IsNullOrEmpty(language))
				return null;
			SpellDictionary dictionary;
			if (!mDictionaries.TryGetValue(language, out dictionary))
				mDictionaries[language] = dictionary = DictionaryController.GetInstance().GetDictionary(language);
			return dictionary;
		}

		/// <summary>Whether the user chose to ignore word in every document.</summary>
		internal bool IsIgnoredByUser(string word) {
			return DictionaryController.GetInstance().UserIgnoredWords.ContainsKey(word);
		}
	}
}
