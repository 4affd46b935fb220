namespace TELTATRO.XliffKit {
	/// <summary>
	/// How far a target got, from its segment status.
	/// </summary>
	public enum TargetState {
		/// <summary>No translation yet.</summary>
		NotStarted,
		/// <summary>Filled from a match or repetition that still needs review.</summary>
		InProgress,
		/// <summary>Translated (by the user or from a 100% match) or confirmed.</summary>
		Completed
	}
}
