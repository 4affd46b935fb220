using System.Collections.Generic;
using System.Linq;
using System.Xml;
using TELTATRO.CoreKit;
using TELTATRO.XmlKit;

namespace TELTATRO.LingoProjectKit {
	/// <summary>
	/// Reads the file tags of files from their property files (file.props): each FileTag element's Name, a long tag "set.name".
	/// </summary>
	public class FileTagScannerController : Controller {
		readonly List<IUrl> mFiles;

		/// <summary>A scanner of files.</summary>
		public FileTagScannerController(IEnumerable<IUrl> files) {
			mFiles = files.ToList();
		}

		/// <summary>The files that have tags, with their long tags.</summary>
		public IDictionary<IUrl, StringList> TaggedFiles { get; } = new Dictionary<IUrl, StringList>();

		/// <summary>Reads the tags.</summary>
		public void Scan() {
			foreach (IUrl file in mFiles) {
				ExecContext.ThrowOnAborted();
				IUrl properties = FileSystem.Shared.GetFilePropertyFile(file);
				if (!XmlDocumentWrapper.IsXmlFile(properties))
					continue;
				XmlDocument doc = new XmlDocument();
				doc.Load(properties.ToFileSystemPath());
				StringList tags = new StringList(',');
				foreach (XmlElement tag in doc.GetElementsByTagName("FileTag"))
					if (tag.GetAttribute("Name").Length > 0)
						tags.AddUnique(tag.GetAttribute("Name"));
				if (tags.Count > 0)
					TaggedFiles[file] = tags;
			}
		}
	}
}
