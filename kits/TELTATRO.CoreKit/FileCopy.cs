namespace TELTATRO.CoreKit {
	/// <summary>
	/// How a folder copy treats existing files.
	/// </summary>
	public enum FileCopy {
		/// <summary>Overwrite them.</summary>
		Force
	}
}
