namespace TELTATRO.CatapultProjectKit {
	/// <summary>
	/// Flare topics: XHTML files.
	/// </summary>
	public static class CatapultTopicFile {
		/// <summary>A topic's extension.</summary>
		public static string Extension { get { return "htm"; } }
		/// <summary>The extensions of topics.</summary>
		public static string ExtensionList { get { return "htm;html"; } }
		/// <summary>The extensions of HTML files that can be read as topics.</summary>
		public static string HtmlExtensionList { get { return "htm;html;xhtml"; } }
	}
}
