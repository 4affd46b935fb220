namespace TELTATRO.AppKit {
	/// <summary>
	/// How a view scales its content.
	/// </summary>
	public enum ScaleMode {
		/// <summary>The page fits the view's width.</summary>
		Page
	}
}
