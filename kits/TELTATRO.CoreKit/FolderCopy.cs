namespace TELTATRO.CoreKit {
	/// <summary>
	/// How a folder copy treats destination folders.
	/// </summary>
	public enum FolderCopy {
		/// <summary>Create them as needed.</summary>
		Force
	}
}
