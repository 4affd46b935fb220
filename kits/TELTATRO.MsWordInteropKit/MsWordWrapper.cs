using TELTATRO.CoreKit;

namespace TELTATRO.MsWordInteropKit {
	/// <summary>
	/// A Word document session: open a document, change it, save it in another format. Microsoft Word over COM is a host
	/// program that can't be had here; <see cref="AsposeWrapper"/> does the work without it.
	/// </summary>
	public abstract class MsWordWrapper {
		/// <summary>The formats a document is saved in.</summary>
		public enum FileFormat {
			/// <summary>Word's filtered HTML: the text and its formatting, without Word's own markup.</summary>
			FilteredHtml,
			/// <summary>A Word 2007 or newer document (.docx).</summary>
			DocX
		}

		/// <summary>Opens url as the current document.</summary>
		public abstract void OpenCurrentDocument(IUrl url, bool readOnly);

		/// <summary>Marks the whole text of the current document as written in language (e.g. "de-DE").</summary>
		public abstract void SetDocumentLanguage(string language);

		/// <summary>Saves the current document to url in format.</summary>
		public abstract void SaveCurrentDocumentAs(IUrl url, FileFormat format);

		/// <summary>Ends the session, saving the current document first if saveChanges.</summary>
		public abstract void Quit(bool saveChanges);
	}
}
