namespace TELTATRO.CoreKit {
	/// <summary>How far a program's build is along: a beta or the build shipped to users.</summary>
	public enum ReleaseStatus {
		/// <summary>The build shipped to users.</summary>
		Release,
		/// <summary>Same as <see cref="Release"/>.</summary>
		Stable = Release,
		/// <summary>Same as <see cref="Release"/>.</summary>
		EndUser = Release,
		/// <summary>Same as <see cref="Release"/>.</summary>
		Deploy = Release,
		/// <summary>A pre-release build.</summary>
		Beta
	}
}
