using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TELTATRO.CoreKit;

namespace TELTATRO.SpellCheckKit {
	/// <summary>
	/// The words of one language, read from a word list file: one word a line, as in a Hunspell .dic file
	/// (a first line holding the word count and "/flags" after a word are skipped; '#' starts a comment).
	/// A line "word&lt;tab&gt;replacement" makes an auto-change entry. Words are matched ignoring case.
	/// </summary>
	public class SpellDictionary {
		const int MaxDistance = 2;
		readonly Dictionary<string, string> mEntries = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);
		readonly Dictionary<int, List<string>> mByLength = new Dictionary<int, List<string>>();

		SpellDictionary() {
		}

		/// <summary>Reads the word list file at url.</summary>
		internal static SpellDictionary Load(IUrl url) {
			SpellDictionary dictionary = new SpellDictionary();
			bool first = true;
			foreach (string raw in File.ReadLines(url.ToFileSystemPath())) {
				string line = raw.Trim();
				if (first && line.Length > 0 && line.All(char.IsDigit)) {
					first = false;
					continue;
				}
				first = false;
				if (line.Length == 0 || line[0] == '#')
					continue;
				string[] parts = line.Split('\t');
				string word = parts[0];
				int slash = word.IndexOf('/');
				if (slash > 0)
					word = word.Substring(0, slash);
				dictionary.Add(word.Trim(), parts.Length > 1 ? parts[1].Trim() : null);
			}
			return dictionary;
		}

		void Add(string word, string replacement) {
			if (word.Length == 0 || mEntries.ContainsKey(word))
				return;
			mEntries[word] = replacement;
			List<string> list;
			if (!mByLength.TryGetValue(word.Length, out list))
				mByLength[word.Length] = list = new List<string>();
			list.Add(word);
		}

		/// <summary>Whether the word is in the list (any case).</summary>
		internal bool Contains(string word) {
			return mEntries.ContainsKey(word);
		}

		/// <summary>The auto-change replacement of word, or null.</summary>
		internal string GetReplacement(string word) {
			string replacement;
			return mEntries.TryGetValue(word, out replacement) ? replacement : null;
		}

		/// <summary>Up to max words at most two edits (insert, delete, change, swap) away from word, closest first, in word's case.</summary>
		internal List<string> Suggest(string word, int max) {
			string lower = word.ToLowerInvariant();
			List<KeyValuePair<int, string>> found = new List<KeyValuePair<int, string>>();
			for (int length = word.Length - MaxDistance; length <= word.Length + MaxDistance; length++) {
				List<string> list;
				if (!mByLength.TryGetValue(length, out list))
					continue;
				foreach (string candidate in list) {
					int distance = Distance(lower, candidate.ToLowerInvariant());
					if (distance <= MaxDistance)
						found.Add(new KeyValuePair<int, string>(distance, candidate));
				}
			}
			return found.OrderBy(p => p.Key).ThenBy(p => Math.Abs(p.Value.Length - word.Length)).ThenBy(p => p.Value, StringComparer.CurrentCulture)
				.Select(p => MatchCase(p.Value, word)).Distinct().Take(max).ToList();
		}

		/// <summary>The edit distance of a and b (optimal string alignment), or MaxDistance + 1 when larger.</summary>
		static int Distance(string a, string b) {
			int[,] d = new int[a.Length + 1, b.Length + 1];
			for (int i = 0; i <= a.Length; i++)
				d[i, 0] = i;
			for (int j = 0; j <= b.Length; j++)
				d[0, j] = j;
			for (int i = 1; i <= a.Length; i++) {
				int rowMin = int.MaxValue;
				for (int j = 1; j <= b.Length; j++) {
					int cost = a[i - 1] == b[j - 1] ? 0 : 1;
					int v = Math.Min(Math.Min(d[i - 1, j] + 1, d[i, j - 1] + 1), d[i - 1, j - 1] + cost);
					if (i > 1 && j > 1 && a[i - 1] == b[j - 2] && a[i - 2] == b[j - 1])
						v = Math.Min(v, d[i - 2, j - 2] + 1);
					d[i, j] = v;
					rowMin = Math.Min(rowMin, v);
				}
				if (rowMin > MaxDistance)
					return MaxDistance + 1;
			}
			return d[a.Length, b.Length];
		}

		/// <summary>candidate written like model: all capitals, first capital, or as listed.</summary>
		static string MatchCase(string candidate, string model) {
			if (model.Length > 1 && model.ToUpperInvariant() == model)
				return candidate.ToUpperInvariant();
			if (char.IsUpper(model[0]) && !char.IsUpper(candidate[0]))
				return char.ToUpperInvariant(candidate[0]) + candidate.Substring(1);
			return candidate;
		}
	}
}
