namespace TELTATRO.CatapultProjectKit {
	/// <summary>
	/// Flare glossaries.
	/// </summary>
	public static class CatapultGlossaryFile {
		/// <summary>A glossary's extension.</summary>
		public static string Extension { get { return "flglo"; } }
	}
}
