namespace TELTATRO.XmlTextKit {
	/// <summary>How a layout divides the document.</summary>
	public enum LayoutMode {
		/// <summary>Into pages.</summary>
		Paged
	}
}
