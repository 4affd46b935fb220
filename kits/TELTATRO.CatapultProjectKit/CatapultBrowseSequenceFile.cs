namespace TELTATRO.CatapultProjectKit {
	/// <summary>
	/// Flare browse sequences.
	/// </summary>
	public static class CatapultBrowseSequenceFile {
		/// <summary>A browse sequence's extension.</summary>
		public static string Extension { get { return "flbrs"; } }
	}
}
