using TELTATRO.CoreKit;

namespace TELTATRO.FilePackageKit {
	/// <summary>
	/// Unpacks the zip package <see cref="SourceUrl"/> into the folder <see cref="TargetUrl"/>.
	/// </summary>
	public class FilePackageUnpacker : IFilePackageUnpacker {
		/// <summary>The package file.</summary>
		public IUrl SourceUrl { get; set; }

		/// <summary>The folder the package is unpacked into.</summary>
		public IUrl TargetUrl { get; set; }

		/// <summary>Where the job reports to.</summary>
		public ExecContext ExecContext { get; set; } = new ExecContext();

		/// <summary>The ';'-separated name patterns of the project files the package must hold, or null.</summary>
		public string ProjectPattern { get; set; }

		/// <summary>Unpacks the package; logs an error when it holds no file matching <see cref="ProjectPattern"/>.</summary>
		public void Run() {
			ExecContext.LogStandard("Unpacking {0} to {1}", SourceUrl.ToUIString(), TargetUrl.ToUIString());
			FileSystem.Shared.CreateDirectory(TargetUrl);
			using (IFilePackage package = FileSystem.Shared.OpenReadOnlyPackage(SourceUrl))
				package.Unpack(TargetUrl);
			if (!string.IsNullOrEmpty(ProjectPattern) && FileSystem.Shared.CollectFiles(TargetUrl, ProjectPattern).Count == 0)
				ExecContext.LogException("{0} holds no project file ({1}).", SourceUrl.ToUIString(), ProjectPattern);
		}
	}
}
