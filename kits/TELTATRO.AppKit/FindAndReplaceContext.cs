namespace TELTATRO.AppKit {
	/// <summary>
	/// What a find or replace looks for: the phrase, its replacement and the match options.
	/// </summary>
	public class FindAndReplaceContext {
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
	}
}
