namespace TELTATRO.XliffKit {
	/// <summary>
	/// Where a segment's translation came from and how far it got. Names that mean the same share one value.
	/// </summary>
	public enum SegmentStatus {
		/// <summary>No translation yet (or reset).</summary>
		NotStarted,
		/// <summary>Same as NotStarted.</summary>
		Untranslated = NotStarted,
		/// <summary>Same as NotStarted.</summary>
		Default = NotStarted,
		/// <summary>Same as NotStarted.</summary>
		NeedsTranslation = NotStarted,
		/// <summary>Filled from a translation suggestion below 100%.</summary>
		Suggestion,
		/// <summary>Filled from a fuzzy match.</summary>
		FuzzyMatch,
		/// <summary>Same as FuzzyMatch.</summary>
		Fuzzy = FuzzyMatch,
		/// <summary>Filled from a 100% match.</summary>
		ExactMatch,
		/// <summary>Filled from a 100% match with the same neighbours (101%); locked.</summary>
		ContextMatch,
		/// <summary>Filled from a match above 100% or from the same segment with the same neighbours in the file.</summary>
		Edit,
		/// <summary>Filled from the same source segment elsewhere in the file.</summary>
		Repetition,
		/// <summary>Translated by the user, not yet confirmed.</summary>
		Translated,
		/// <summary>Translation confirmed by the user.</summary>
		Confirmed,
		/// <summary>Same as Confirmed.</summary>
		Accepted = Confirmed,
		/// <summary>Same as Confirmed.</summary>
		Approved = Confirmed,
		/// <summary>Same as Confirmed.</summary>
		ApprovedTranslation = Confirmed
	}
}
