namespace TELTATRO.XmlTextKit {
	/// <summary>Which stylesheet a layout uses.</summary>
	public enum StylesheetLink {
		/// <summary>The built-in <see cref="BoxStylesheet"/>.</summary>
		Default
	}
}
