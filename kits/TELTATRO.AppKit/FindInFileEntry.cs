using TELTATRO.CoreKit;

namespace TELTATRO.AppKit {
	/// <summary>
	/// One match of a find in files: the file, the text around the match and where it is.
	/// </summary>
	public class FindInFileEntry {
		/// <summary>The file holding the match.</summary>
		public IUrl Url { get; set; }

		/// <summary>The text around the match, as listed.</summary>
		public string FindContext { get; set; }

		/// <summary>Where the match is in the file.</summary>
		public FindSelection FindSelection { get; set; }
	}
}
