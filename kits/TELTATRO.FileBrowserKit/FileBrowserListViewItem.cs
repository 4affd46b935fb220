using System.Windows.Forms;
using TELTATRO.FileBrowserApi;

namespace TELTATRO.FileBrowserKit {
	/// <summary>
	/// An item of a <see cref="FileBrowserListView"/>; its Tag is the node it shows.
	/// </summary>
	public class FileBrowserListViewItem : ListViewItem {
		/// <summary>The node shown.</summary>
		public FileBrowserNode Node {
			get { return Tag as FileBrowserNode; }
		}
	}
}
