namespace TELTATRO.AppKit {
	/// <summary>
	/// What the find and replace panes work on: the searchable view of the editor last entered and the last search.
	/// </summary>
	public static class FindAndReplacePaneViews {
		/// <summary>Where finds and replacements go (set by an editor when it is entered, cleared when it closes).</summary>
		public static IFindAndReplaceable CurrentFindAndReplaceable { get; set; }

		/// <summary>The last search, repeated by Find Next; null before any.</summary>
		public static FindAndReplaceContext CurrentContext { get; set; }
	}
}
