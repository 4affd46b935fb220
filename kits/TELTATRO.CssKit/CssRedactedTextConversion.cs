namespace TELTATRO.CssKit {
	/// <summary>How redacted text is printed.</summary>
	public enum CssRedactedTextConversion {
		/// <summary>Underlined.</summary>
		PrintAsUnderline
	}
}
