namespace TELTATRO.CatapultProjectKit {
	/// <summary>
	/// Flare auto-index phrase sets.
	/// </summary>
	public static class CatapultAutoIndexFile {
		/// <summary>An auto-index phrase set's extension.</summary>
		public static string Extension { get { return "flaix"; } }
	}
}
