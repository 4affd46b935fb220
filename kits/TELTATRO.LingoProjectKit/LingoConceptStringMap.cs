namespace TELTATRO.LingoProjectKit {
	/// <summary>
	/// The concepts of a project gathered in one file (<see cref="LingoProject.ConceptMapUrl"/>) to translate them once.
	/// </summary>
	public static class LingoConceptStringMap {
		/// <summary>A concept map's extension.</summary>
		public static string Extension { get { return "liconceptmap"; } }

		/// <summary>The extensions of concept maps.</summary>
		public static string ExtensionList { get { return Extension; } }
	}
}
