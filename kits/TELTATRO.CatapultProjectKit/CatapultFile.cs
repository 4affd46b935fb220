using System.Xml;

using TELTATRO.CoreKit;
using TELTATRO.XmlKit;

namespace TELTATRO.CatapultProjectKit {
	/// <summary>
	/// An XML file of a Flare project.
	/// </summary>
	public class CatapultFile {
		/// <summary>Where the file is loaded from and saved to.</summary>
		public IUrl SourceUrl { get; private set; }

		/// <summary>The file's document, or null before loading.</summary>
		public XmlDocument Document { get; protected set; }

		/// <summary>Reads the file at url.</summary>
		public void Load(IUrl url) {
			XmlDocument doc = new XmlDocument { PreserveWhitespace = true };
			doc.Load(url);
			SourceUrl = url;
			Document = doc;
		}

		/// <summary>Writes the document back to <see cref="SourceUrl"/>.</summary>
		public void Save() {
			Document.Save(SourceUrl);
		}
	}
}
