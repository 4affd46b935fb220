namespace TELTATRO.CatapultProjectKit {
	/// <summary>
	/// Flare tables of contents.
	/// </summary>
	public static class CatapultTocFile {
		/// <summary>A table of contents's extension.</summary>
		public static string Extension { get { return "fltoc"; } }
	}
}
