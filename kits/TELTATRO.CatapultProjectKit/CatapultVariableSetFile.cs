namespace TELTATRO.CatapultProjectKit {
	/// <summary>
	/// Flare variable sets: named texts put into topics.
	/// </summary>
	public static class CatapultVariableSetFile {
		/// <summary>A variable set's extension.</summary>
		public static string Extension { get { return "flvar"; } }
	}
}
