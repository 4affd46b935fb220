namespace TELTATRO.CatapultProjectKit {
	/// <summary>
	/// Flare index link sets.
	/// </summary>
	public static class CatapultIndexLinkFile {
		/// <summary>An index link set's extension.</summary>
		public static string Extension { get { return "flixl"; } }
	}
}
