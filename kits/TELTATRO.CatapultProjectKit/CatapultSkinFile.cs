namespace TELTATRO.CatapultProjectKit {
	/// <summary>
	/// Flare skins: the look of the output window.
	/// </summary>
	public static class CatapultSkinFile {
		/// <summary>A skin's extension.</summary>
		public static string Extension { get { return "flskn"; } }
	}
}
