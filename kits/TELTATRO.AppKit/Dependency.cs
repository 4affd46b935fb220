namespace TELTATRO.AppKit {
	/// <summary>How a program depends on an outside component.</summary>
	public enum Dependency {
		/// <summary>The program does not use it.</summary>
		None,
		/// <summary>The program ships it in its own folder.</summary>
		Bundled
	}
}
