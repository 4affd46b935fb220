namespace TELTATRO.AppKit {
	/// <summary>
	/// What a find or replace looks for: the phrase, its replacement and the match options.
	/// </summary>
	public class FindAndReplaceContext {
		/// <summary>An empty context.</summary>
		public FindAndReplaceContext() {
		}

		/// <summary>A context looking for phrase.</summary>
		public FindAndReplaceContext(string phrase, bool matchCase) {
			Phrase = phrase;
			MatchCase = matchCase;
		}

		/// <summary>The text (or regular expression) looked for.</summary>
		public string Phrase { get; set; }

		/// <summary>The text put in place of a match.</summary>
		public string ReplacePhrase { get; set; }

		/// <summary>Whether case must match.</summary>
		public bool MatchCase { get; set; }

		/// <summary>Whether only whole words match.</summary>
		public bool MatchWholeWord { get; set; }

		/// <summary>Whether <see cref="Phrase"/> is a regular expression.</summary>
		public bool Regex { get; set; }

		/// <summary>Where to look in a source/target view: true the source, false the target, null both.</summary>
		public bool? SearchSource { get; set; }

		/// <summary>Where a find in files lists its matches.</summary>
		public FindResultsPane ResultsPane { get; set; }
	}
}
