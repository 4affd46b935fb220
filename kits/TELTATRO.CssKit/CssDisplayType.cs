namespace TELTATRO.CssKit {
	/// <summary>The medium a layout is made for, as CSS @media names it.</summary>
	public enum CssDisplayType {
		/// <summary>A computer screen.</summary>
		Screen
	}
}
