using TELTATRO.AppKit;

namespace TELTATRO.MsWordInteropKit {
	/// <summary>
	/// Word documents without Microsoft Word: here they are read and written through DocumentFormat.OpenXml, not Aspose.Words.
	/// </summary>
	public class AsposeWrapper {
		/// <summary>Whether docx files can be written: always, the writer ships with the program.</summary>
		public bool IsMinimumDocxVersionInstalled(Dialog dlg) {
			return true;
		}

		/// <summary>Whether doc and rtf files can be handled: always, by the same writer as docx.</summary>
		public bool IsMinimumWordMLVersionInstalled(Dialog dlg) {
			return true;
		}

		/// <summary>Ends the session; no program or document is held open, so there is nothing to release or save.</summary>
		public void Quit(bool saveChanges) {
		}
	}
}
