using System.Collections.Generic;
using System.Linq;

namespace TELTATRO.CoreKit {
	/// <summary>
	/// A list of urls.
	/// </summary>
	public class UrlList : List<Url> {
		/// <summary>An empty list.</summary>
		public UrlList() { }

		/// <summary>A list of copies of urls.</summary>
		public UrlList(IEnumerable<IUrl> urls) : base(urls.Select(u => u.ToUrl())) { }

		/// <summary>A list of the urls or paths in texts.</summary>
		public UrlList(IEnumerable<string> texts) : base(texts.Select(t => new Url(t))) { }

		/// <summary>A list of the urls in text, separated by separator.</summary>
		public UrlList(string text, char separator)
			: this((text ?? "").Split(new[] { separator }, System.StringSplitOptions.RemoveEmptyEntries)) { }

		/// <summary>The urls joined by separator.</summary>
		public string ToString(string separator) {
			return string.Join(separator, this);
		}

		/// <summary>Adds each url that is not in the list yet.</summary>
		public void AppendUnique(IEnumerable<Url> urls) {
			foreach (Url url in urls)
				if (!Contains(url)) Add(url);
		}

		/// <summary>Removes the urls whose files do not exist; folders go too when removeFolders is set.</summary>
		public void RemoveNonExistentFiles(bool removeFolders) {
			RemoveAll(u => !u.DoesFileExist() && (removeFolders || !u.DoesDirectoryExist()));
		}

		/// <summary>Removes the urls whose extension is in the ';'-separated list.</summary>
		public void RemoveFileWithExtensions(string extensionList) {
			RemoveAll(u => u.HasExtensionIn(extensionList));
		}
	}
}
