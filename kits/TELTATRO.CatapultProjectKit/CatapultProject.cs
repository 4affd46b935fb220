using System;

using TELTATRO.CoreKit;

namespace TELTATRO.CatapultProjectKit {
	/// <summary>
	/// A Flare project: the project file (.flprj) in the project folder, with Content/ and Project/ (Targets/*.fltar,
	/// VariableSets/*.flvar, ...) beside it.
	/// </summary>
	public class CatapultProject : CatapultFile, IDisposable {
		#region File types

		/// <summary>The project file's extension.</summary>
		public static string FlareExtension { get { return "flprj"; } }
		/// <summary>The extensions of Flare project files.</summary>
		public static string FlareExtensionList { get { return FlareExtension; } }
		/// <summary>The extensions of project files.</summary>
		public static string ExtensionList { get { return FlareExtension; } }
		/// <summary>The extensions of project files, Blaze projects included.</summary>
		public static string AllExtensionList { get { return FlareExtension + ";blprj"; } }
		/// <summary>The extension of a packed Flare project.</summary>
		public static string FlarePackageExtensionList { get { return "flprjzip"; } }

		#endregion

		private IUrl ProjectFolder {
			get { return SourceUrl.ToFolder().AddFolder("Project"); }
		}

		/// <summary>The targets.</summary>
		public UrlList CollectTargets() {
			return FileSystem.Shared.CollectFiles(ProjectFolder.AddFolder("Targets"), "*.fltar", FileTreeOperation.Recursive);
		}

		/// <summary>The variable sets.</summary>
		public UrlList CollectVariableSets() {
			return FileSystem.Shared.CollectFiles(ProjectFolder.AddFolder("VariableSets"), "*.flvar", FileTreeOperation.Recursive);
		}

		/// <summary>The target saved at url.</summary>
		public CatapultTargetFile LoadTarget(IUrl url) {
			CatapultTargetFile target = new CatapultTargetFile();
			target.Load(url);
			return target;
		}

		/// <summary>Drops the loaded project.</summary>
		public void Dispose() {
			Document = null;
		}
	}
}
