using System.Collections.Generic;
using System.Text.RegularExpressions;
using TELTATRO.TextUtilitiesKit;

namespace TELTATRO.SpellCheckKit {
	/// <summary>
	/// Checks the words of a text against the dictionary of the current language, ignoring case,
	/// the ignored words and the user's ignored words; suggests words by edit distance.
	/// Texts in a language without an installed dictionary have no errors.
	/// </summary>
	public class SpellChecker {
		static readonly Regex smWord = new Regex(@"[\p{L}\p{M}]+(?:['\u2019][\p{L}\p{M}]+)*", RegexOptions.Compiled);
		readonly Stack<string> mLanguages = new Stack<string>();

		/// <summary>Words accepted in this text.</summary>
		public IgnoredWordsDictionary IgnoredWords { get; set; }

		/// <summary>Where the dictionaries come from (a new one when not set).</summary>
		public SpellDictionaryManager DictionaryManager { get; set; }

		/// <summary>Words replaced at once by their auto-change entry instead of being reported, or null.</summary>
		public SpellDictionary AutoChangeDictionary { get; set; }

		/// <summary>How many errors of earlier checks the caller dropped.</summary>
		public int RemovedErrorCount { get; set; }

		/// <summary>Makes language (an xml:lang code) the language to check in.</summary>
		public void PushLanguage(string language) {
			mLanguages.Push(language);
		}

		/// <summary>The language to check in, or null.</summary>
		internal string Language {
			get { return mLanguages.Count == 0 ? null : mLanguages.Peek(); }
		}

		/// <summary>Adds the misspelled words of source to errors (positions in its comparison string); returns source with the auto-change entries applied.</summary>
		public ITokenizedString SpellCheckWords(ITokenizedString source, SpellErrorList errors) {
			ITokenizedString result = (ITokenizedString)source.Clone();
			foreach (Match m in smWord.Matches(source.ComparisonString)) {
				string replacement = AutoChangeDictionary == null ? null : AutoChangeDictionary.GetReplacement(m.Value);
				if (replacement != null) {
					result.ReplaceText(m.Value, replacement);
					continue;
				}
				SpellError error = Check(m.Value, m.Index);
				if (error != null)
					errors.Add(error);
			}
			return result;
		}

		/// <summary>The error of word at position, or null when it is spelled right (or cannot be checked).</summary>
		internal SpellError Check(string word, int position) {
			if (DictionaryManager == null)
				DictionaryManager = new SpellDictionaryManager();
			SpellDictionary dictionary = DictionaryManager.GetDictionary(Language);
			if (dictionary == null || dictionary.Contains(word) || (IgnoredWords != null && IgnoredWords.ContainsKey(word)) || DictionaryManager.IsIgnoredByUser(word))
				return null;
			return new SpellError(word, position, Language, dictionary);
		}
	}
}
