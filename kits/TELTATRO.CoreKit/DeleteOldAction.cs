namespace TELTATRO.CoreKit {
	/// <summary>
	/// What a copy does with an existing destination file.
	/// </summary>
	public enum DeleteOldAction {
		/// <summary>Delete it first.</summary>
		Yes,
		Delete = Yes
	}
}
