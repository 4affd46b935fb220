using System.Collections.Generic;
using System.Linq;
using TELTATRO.CoreKit;

namespace TELTATRO.FileBrowserApi {
	/// <summary>
	/// The nodes selected in a file browser.
	/// </summary>
	public class Selection {
		/// <summary>The selection of nodes, primary (or the first node) being the one the user works on.</summary>
		public Selection(IEnumerable<FileBrowserNode> nodes, FileBrowserNode primary = null) {
			Nodes = nodes.ToList();
			PrimaryNode = primary != null && Nodes.Contains(primary) ? primary : Nodes.FirstOrDefault();
		}

		/// <summary>The selected nodes.</summary>
		public List<FileBrowserNode> Nodes { get; private set; }

		/// <summary>The node the user works on, or null when nothing is selected.</summary>
		public FileBrowserNode PrimaryNode { get; private set; }

		/// <summary>The urls of the selected nodes.</summary>
		public UrlList ToUrlList() {
			return new UrlList(Nodes.Select(n => n.Url));
		}
	}
}
