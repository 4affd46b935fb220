namespace TELTATRO.AppKit {
	/// <summary>
	/// How a pane is framed.
	/// </summary>
	public enum PaneStyle {
		/// <summary>A caption bar with a close button, resizable by a splitter.</summary>
		Default,
		/// <summary>Resizable by a splitter, without a close button.</summary>
		Resizable
	}
}
