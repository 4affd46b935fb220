using TELTATRO.CoreKit;

namespace TELTATRO.FilePackageKit {
	/// <summary>
	/// Packs a project into one zip file: its root folders, without the files matching a pattern.
	/// </summary>
	public interface IFilePackageCreator {
		/// <summary>The project file packed.</summary>
		IUrl SourceUrl { get; set; }

		/// <summary>The name of the package type shown in file dialogs.</summary>
		string PackageFileType { get; set; }

		/// <summary>The extension of the package file, without the dot.</summary>
		string PackageExtension { get; set; }

		/// <summary>The folders of the project (beside <see cref="SourceUrl"/>) that go into the package.</summary>
		StringList RootFolders { get; }

		/// <summary>The ';'-separated name patterns of the files left out.</summary>
		string ExcludeFilesPattern { get; set; }
	}
}
