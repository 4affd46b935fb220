namespace TELTATRO.CatapultProjectKit {
	/// <summary>
	/// Flare synonym files of the search.
	/// </summary>
	public static class CatapultSynonymFile {
		/// <summary>A synonym file's extension.</summary>
		public static string Extension { get { return "flsyn"; } }
	}
}
