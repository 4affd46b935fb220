namespace TELTATRO.CoreKit {
	/// <summary>The product a program is branded as.</summary>
	public enum Brand {
		/// <summary>TorbeTra Lingo.</summary>
		TorbeTraLingo,
		/// <summary>Same as <see cref="TorbeTraLingo"/>.</summary>
		Lingo = TorbeTraLingo,
		/// <summary>TorbeTra Align.</summary>
		Align
	}
}
