namespace TELTATRO.LingoProjectKit {
	/// <summary>
	/// The rows of a statistics report (the id of each summary row).
	/// </summary>
	public enum StatisticsRow {
		/// <summary>A row of no known kind.</summary>
		Other,
		/// <summary>Segments translated already.</summary>
		AlreadyComplete,
		/// <summary>Exact matches in the same context.</summary>
		ContextTM,
		/// <summary>Exact matches.</summary>
		ExactMatch,
		/// <summary>Repeated segments.</summary>
		Duplicate,
		/// <summary>Fuzzy matches of 95% to 99%.</summary>
		HighFuzzy,
		/// <summary>Fuzzy matches of 85% to 94%.</summary>
		MediumHighFuzzy,
		/// <summary>Fuzzy matches of 75% to 84%.</summary>
		MediumFuzzy,
		/// <summary>Fuzzy matches of 50% to 74%.</summary>
		LowFuzzy,
		/// <summary>Segments with no match.</summary>
		NoMatch,
		/// <summary>All segments.</summary>
		Total
	}
}
