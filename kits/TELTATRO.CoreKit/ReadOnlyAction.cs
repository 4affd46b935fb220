namespace TELTATRO.CoreKit {
	/// <summary>
	/// How a copy treats read-only files.
	/// </summary>
	public enum ReadOnlyAction {
		/// <summary>Clear the read-only attribute of an existing destination so it can be replaced.</summary>
		ClearAttributes,
		Yes = ClearAttributes,
		Delete = ClearAttributes,
		/// <summary>Leave the copy writable even when the source is read-only.</summary>
		NoCopyReadOnly
	}
}
