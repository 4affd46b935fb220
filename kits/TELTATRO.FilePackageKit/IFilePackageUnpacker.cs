namespace TELTATRO.FilePackageKit {
	/// <summary>
	/// Unpacks a package file holding a project.
	/// </summary>
	public interface IFilePackageUnpacker {
		/// <summary>The ';'-separated name patterns of the project files the package must hold.</summary>
		string ProjectPattern { get; set; }
	}
}
