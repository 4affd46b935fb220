using TELTATRO.CoreKit;
using TELTATRO.XmlKit;

namespace TELTATRO.CatapultProjectKit {
	/// <summary>
	/// A Flare target (Project/Targets/name.fltar): how and to what output the project is built.
	/// </summary>
	public class CatapultTargetFile : CatapultFile {
		/// <summary>A target's extension.</summary>
		public static string Extension { get { return "fltar"; } }

		/// <summary>The kind of output (the root's Type attribute).</summary>
		public string Type {
			get { return Document.DocumentElement.GetAttributeString("Type"); }
			set { Document.DocumentElement.SetAttributeString("Type", value); }
		}

		/// <summary>Where the output is built: the root's OutputFolder (relative to the project folder), else Output/name/ in it.</summary>
		public IUrl OutputFolder {
			get {
				IUrl projectFolder = new Url(SourceUrl.ToFolder(), "../../");
				string folder = Document.DocumentElement.GetAttributeString("OutputFolder");
				return string.IsNullOrEmpty(folder) ? projectFolder.AddFolder("Output").AddFolder(SourceUrl.NameWithoutExtension) : new Url(projectFolder, folder.TrimEnd('/') + "/");
			}
		}
	}
}
