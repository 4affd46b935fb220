namespace TELTATRO.TextUtilitiesKit {
	/// <summary>
	/// The kind of an inline tag. Names that mean the same kind share one value.
	/// </summary>
	public enum TagType {
		/// <summary>Opens a pair (bpt, &lt;b&gt;).</summary>
		Opening,
		/// <summary>Same as Opening.</summary>
		Start = Opening,
		/// <summary>Same as Opening.</summary>
		BTag = Opening,
		/// <summary>Closes a pair (ept, &lt;/b&gt;).</summary>
		Closing,
		/// <summary>Same as Closing.</summary>
		End = Closing,
		/// <summary>Same as Closing.</summary>
		ETag = Closing,
		/// <summary>Same as Closing.</summary>
		Ept = Closing,
		/// <summary>An empty element (&lt;br/&gt;).</summary>
		SelfClosing,
		/// <summary>Same as SelfClosing.</summary>
		Atomic = SelfClosing,
		/// <summary>Same as SelfClosing.</summary>
		STag = SelfClosing,
		/// <summary>A placeholder for native code (ph, x).</summary>
		Placeholder,
		/// <summary>Same as Placeholder.</summary>
		CLTag = Placeholder,
		/// <summary>An isolated closing tag whose opening is outside the segment (it pos="close").</summary>
		Isolated,
		/// <summary>An isolated opening tag whose closing is outside the segment (it pos="open").</summary>
		ForceStart
	}
}
