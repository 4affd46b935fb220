namespace TELTATRO.AppKit {
	/// <summary>An answer given once for a whole set of files.</summary>
	public enum DialogAllResult {
		Yes,
		No,
		Cancel
	}
}
