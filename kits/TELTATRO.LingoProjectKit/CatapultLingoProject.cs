using System.Linq;

using TELTATRO.CoreKit;

namespace TELTATRO.LingoProjectKit {
	/// <summary>
	/// A project made from a Flare project.
	/// </summary>
	public class CatapultLingoProject : LingoProject {
		/// <summary>The folder of the file tag sets: Project/Advanced/ of the Flare project in the Target folder, or null.</summary>
		public IUrl FileTagSetFolder {
			get {
				IUrl flare = TargetProjectFiles.FirstOrDefault();
				return flare == null ? null : flare.ToFolder().AddFolder("Project").AddFolder("Advanced");
			}
		}
	}
}
