/*
 * Writes a throwaway dictionary for an invented language code into the resources/Dictionaries
 * folder beside the test binaries. It checks one tagged sentence against it and expects exactly
 * two misspellings, then deletes the file even if an assertion fails.
 */
using System;
using System.IO;
using System.Linq;
using TELTATRO.SpellCheckKit;
using TELTATRO.TextUtilitiesKit;
using Xunit;

namespace TorbeTra.Tests.SpellCheckKit {
	/// <summary>
	/// The dictionary logic behind spell checking while typing: words checked case-insensitively against the
	/// language's dictionary, tags skipped, ignored words accepted, suggestions by closeness.
	/// </summary>
	public class SpellCheckerTests {
		[Fact]
		public void ReportsMisspelledWordsWithSuggestions() {
			// The random suffix keeps this code from clashing with a real dictionary or with a
			// file left by another run.
			string language = "zz-T" + Guid.NewGuid().ToString("N").Substring(0, 6);
			string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "resources", "Dictionaries");
			Directory.CreateDirectory(folder);
			string file = Path.Combine(folder, language + ".dic");
			// The first line gives the count of entries, five here, and each following line holds
			// one word.
			File.WriteAllLines(file, new[] { "5", "save", "the", "file", "world", "word/S" });
			try {
				var checker = new SpellChecker { IgnoredWords = new IgnoredWordsDictionary() };
				checker.IgnoredWords["Lingo"] = "Lingo";
				checker.PushLanguage(language);
				var errors = new SpellErrorList();

				// "Save" passes against the lowercase "save", the ph tag is skipped, and "Lingo"
				// is accepted as an ignored word. Only "fiel" and "wrld" remain, in sentence
				// order.
				checker.SpellCheckWords(TokenizedString.CreateFromXliff("Save <ph id=\"1\">&lt;br/&gt;</ph>the fiel, Lingo wrld"), errors);

				Assert.Equal(new[] { "fiel", "wrld" }, errors.Select(e => e.Word));
				Assert.Contains("file", errors[0].Suggestions);
				Assert.Equal("world", errors[1].Suggestions.First());
			} finally {
				File.Delete(file);
			}
		}
	}
}
