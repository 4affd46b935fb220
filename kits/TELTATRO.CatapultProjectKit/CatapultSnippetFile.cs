namespace TELTATRO.CatapultProjectKit {
	/// <summary>
	/// Flare snippets: pieces of topic content used in several topics.
	/// </summary>
	public static class CatapultSnippetFile {
		/// <summary>The extensions of snippets.</summary>
		public static string ExtensionList { get { return "flsnp"; } }
	}
}
