namespace TELTATRO.LingoProjectKit {
	/// <summary>
	/// The index keywords of a project gathered in one file (<see cref="LingoProject.IndexMapUrl"/>) to translate them once.
	/// </summary>
	public static class LingoIndexStringMap {
		/// <summary>An index keyword map's extension.</summary>
		public static string Extension { get { return "liindexmap"; } }

		/// <summary>The extensions of index keyword maps.</summary>
		public static string ExtensionList { get { return Extension; } }
	}
}
