namespace TELTATRO.CoreKit {
	/// <summary>The brand of the running program.</summary>
	public static class Branding {
		/// <summary>The product the running program is branded as.</summary>
		public static Brand Name { get; set; }
	}
}
