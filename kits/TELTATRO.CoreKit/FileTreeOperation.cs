namespace TELTATRO.CoreKit {
	/// <summary>
	/// How far a folder walk goes. The callers' spellings share two values.
	/// </summary>
	public enum FileTreeOperation {
		/// <summary>Only the folder itself.</summary>
		SingleLevel,
		OneLevelOnly = SingleLevel,
		DirectoryOnly = SingleLevel,
		SkipFolders = SingleLevel,
		/// <summary>The folder and all its sub folders.</summary>
		Recursive,
		Recurse = Recursive,
		DirectoryAndFile = Recursive,
		Collect = Recursive
	}
}
