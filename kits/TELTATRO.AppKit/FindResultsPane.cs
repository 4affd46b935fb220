using System.Windows.Forms;

namespace TELTATRO.AppKit {
	/// <summary>
	/// The list of the matches of a find in files, each shown by the text around it.
	/// </summary>
	public class FindResultsPane : ListBox {
		/// <summary>An empty list.</summary>
		public FindResultsPane() {
			DisplayMember = "FindContext";
		}

		/// <summary>Lists entry at the end.</summary>
		public void AddEntry(FindInFileEntry entry) {
			Items.Add(entry);
		}
	}
}
