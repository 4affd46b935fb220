using System.Xml;

namespace TELTATRO.CatapultProjectKit {
	/// <summary>
	/// A style sheet of a Flare project, read through its XML form (the skeleton of its internal XLIFF).
	/// </summary>
	public class CatapultCssFile : CatapultFile {
		/// <summary>A style sheet of project (null when it has none); the project is not needed to read or write it.</summary>
		public CatapultCssFile(CatapultProject project) {
		}

		/// <summary>A style sheet's extension.</summary>
		public static string Extension { get { return "css"; } }

		/// <summary>The extensions of style sheets.</summary>
		public static string ExtensionList { get { return "css"; } }

		/// <summary>The root element of the loaded XML form, or null.</summary>
		public XmlElement XmlRoot {
			get { return Document == null ? null : Document.DocumentElement; }
		}
	}
}
