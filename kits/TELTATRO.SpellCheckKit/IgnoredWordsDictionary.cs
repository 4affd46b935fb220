using System;
using System.Collections.Generic;
using System.Linq;

namespace TELTATRO.SpellCheckKit {
	/// <summary>
	/// Words that spell checking accepts, whatever their case (key and value are the word).
	/// Its text form (<see cref="ToString"/>, <see cref="Load"/>) lists the words separated by ';'.
	/// </summary>
	public class IgnoredWordsDictionary : Dictionary<string, string> {
		static readonly char[] smSeparators = { ';', ' ', '\t', '\r', '\n' };

		/// <summary>An empty list.</summary>
		public IgnoredWordsDictionary() : base(StringComparer.CurrentCultureIgnoreCase) {
		}

		/// <summary>The words of a text made by <see cref="ToString"/>.</summary>
		public IgnoredWordsDictionary(string words) : this() {
			Load(words);
		}

		/// <summary>Replaces the words by those of a text made by <see cref="ToString"/>.</summary>
		public void Load(string words) {
			Clear();
			if (words == null)
				return;
			foreach (string word in words.Split(smSeparators, StringSplitOptions.RemoveEmptyEntries))
				this[word] = word;
		}

		/// <summary>The words, sorted, separated by ';'.</summary>
		public override string ToString() {
			return string.Join(";", Keys.OrderBy(w => w, StringComparer.CurrentCultureIgnoreCase));
		}
	}
}
