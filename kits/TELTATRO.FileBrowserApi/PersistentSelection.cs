using System.Collections.Generic;
using System.Linq;
using TELTATRO.CoreKit;

namespace TELTATRO.FileBrowserApi {
	/// <summary>
	/// A selection kept by url, to select the same files again once the browser reloaded its nodes.
	/// </summary>
	public class PersistentSelection {
		readonly UrlList mUrls;

		/// <summary>Keeps the urls of nodes, the first being the primary one.</summary>
		public PersistentSelection(IEnumerable<FileBrowserNode> nodes) {
			mUrls = new UrlList(nodes.Select(n => n.Url));
		}

		/// <summary>The url of the primary node, or null.</summary>
		public IUrl Primary {
			get { return mUrls.FirstOrDefault(); }
		}

		/// <summary>Whether url was selected.</summary>
		public bool Contains(IUrl url) {
			return mUrls.Any(u => u.EqualsNormalizedPlain(url));
		}
	}
}
