using System.Collections.Generic;
using System.Xml;
using TELTATRO.CoreKit;

namespace TELTATRO.LingoProjectKit {
	/// <summary>
	/// Gives files new file tags: in the project's list, and in each file's property file (file.props, FileTag elements
	/// under FileTags), where <see cref="FileTagScannerController"/> reads them.
	/// </summary>
	public class FileTagUpdaterController : Controller {
		readonly LingoProject mProject;
		readonly IDictionary<IUrl, StringList> mNewTags;

		/// <summary>An updater giving each file of newTags its long tags; provider is the project.</summary>
		public FileTagUpdaterController(IFileTagProvider provider, IDictionary<IUrl, StringList> newTags) {
			mProject = provider as LingoProject;
			mNewTags = newTags;
		}

		/// <summary>Writes the tags.</summary>
		public override object DoThreadedJob(object argument) {
			SetProgress(0, mNewTags.Count);
			foreach (KeyValuePair<IUrl, StringList> pair in mNewTags) {
				ThrowOnAborted();
				if (mProject != null)
					mProject.SetFileTagsForFile(pair.Key, pair.Value);
				WriteFileTags(FileSystem.Shared.GetFilePropertyFile(pair.Key), pair.Value);
				IncProgress(1);
			}
			return null;
		}

		static void WriteFileTags(IUrl properties, StringList tags) {
			XmlDocument doc = new XmlDocument();
			if (properties.DoesFileExist())
				doc.Load(properties.ToFileSystemPath());
			else
				doc.AppendChild(doc.CreateElement("CatapultFileProperties"));
			XmlElement list = doc.DocumentElement["FileTags"] ?? (XmlElement)doc.DocumentElement.AppendChild(doc.CreateElement("FileTags"));
			list.RemoveAll();
			foreach (string tag in tags)
				((XmlElement)list.AppendChild(doc.CreateElement("FileTag"))).SetAttribute("Name", tag);
			doc.Save(properties.ToFileSystemPath());
		}
	}
}
