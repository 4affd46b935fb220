namespace TELTATRO.AppKit {
	/// <summary>
	/// Which output an <see cref="IOutputControl"/> shows.
	/// </summary>
	public enum OutputControlMode {
		/// <summary>The standard output.</summary>
		Output,
		/// <summary>The errors.</summary>
		Errors
	}
}
