namespace TELTATRO.CatapultProjectKit {
	/// <summary>
	/// Flare page layouts of printed output.
	/// </summary>
	public static class CatapultPageLayoutFile {
		/// <summary>A page layout's extension.</summary>
		public static string Extension { get { return "flpgl"; } }
	}
}
