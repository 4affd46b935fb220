namespace TELTATRO.CatapultProjectKit {
	/// <summary>
	/// Flare search filter sets.
	/// </summary>
	public static class CatapultSearchFilterSetFile {
		/// <summary>A search filter set's extension.</summary>
		public static string Extension { get { return "flsfs"; } }
	}
}
