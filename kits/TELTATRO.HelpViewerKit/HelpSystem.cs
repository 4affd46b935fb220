using System.Xml;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;

namespace TELTATRO.HelpViewerKit {
	/// <summary>
	/// The program's help: a local manual file (XML), opened with the desktop's viewer. Nothing is fetched from the network.
	/// </summary>
	public class HelpSystem {
		IUrl mManual;
		XmlDocument mDocument;

		/// <summary>Reads the manual at url.</summary>
		public void Load(IUrl url) {
			XmlDocument doc = new XmlDocument();
			doc.Load(url.ToFileSystemPath());
			mManual = url;
			mDocument = doc;
		}

		/// <summary>The feedback settings of the manual (its FeedbackSettings element), or null when it has none.</summary>
		public XmlElement GetFeedbackSettings() {
			return mDocument == null || mDocument.DocumentElement == null ? null : mDocument.DocumentElement["FeedbackSettings"];
		}

		/// <summary>Opens the manual with the desktop's viewer, or tells the user that the help is not installed.</summary>
		public void Show() {
			if (mManual == null || !mManual.DoesFileExist()) {
				UA.ReportWarning("The help is not installed.", "Help");
				return;
			}
			FileSystem.Shared.SendFile("default", mManual);
		}
	}
}
