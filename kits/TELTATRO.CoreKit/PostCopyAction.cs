namespace TELTATRO.CoreKit {
	/// <summary>
	/// What a folder copy does with the source afterwards.
	/// </summary>
	public enum PostCopyAction {
		/// <summary>Nothing.</summary>
		None
	}
}
