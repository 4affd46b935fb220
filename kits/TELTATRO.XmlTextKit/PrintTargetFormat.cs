namespace TELTATRO.XmlTextKit {
	/// <summary>The format a layout is printed to.</summary>
	public enum PrintTargetFormat {
		/// <summary>The program's own page format.</summary>
		VTP
	}
}
