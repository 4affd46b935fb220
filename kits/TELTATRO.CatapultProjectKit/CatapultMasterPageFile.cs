namespace TELTATRO.CatapultProjectKit {
	/// <summary>
	/// Flare master pages: the frame (header, footer) around topics.
	/// </summary>
	public static class CatapultMasterPageFile {
		/// <summary>The extensions of master pages.</summary>
		public static string ExtensionList { get { return "flmsp"; } }
	}
}
