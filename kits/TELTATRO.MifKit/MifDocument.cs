using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

using TELTATRO.CoreKit;

namespace TELTATRO.MifKit {
	/// <summary>
	/// A FrameMaker MIF file; of a book (a MIF file starting with &lt;Book&gt;) it gives the chapter files.
	/// </summary>
	public class MifDocument {
		private static readonly Regex smBook = new Regex(@"^\s*<Book\s", RegexOptions.Multiline);
		private static readonly Regex smComponent = new Regex(@"<BookComponent\b");
		private static readonly Regex smFileName = new Regex(@"<FileName\s+`(?<name>(?:[^'\\]|\\.)*)'");
		private static readonly Regex smDeriveType = new Regex(@"<DeriveType\s+(?<type>\w+)");
		private static readonly Regex smPathCode = new Regex(@"<(?<code>[rvhcu])\\>(?<text>[^<]*)");

		private readonly IUrl mUrl;
		private readonly string mText;

		/// <summary>The MIF file at url.</summary>
		public MifDocument(IUrl url) {
			mUrl = url;
			mText = File.ReadAllText(url.ToFileSystemPath(), Encoding.GetEncoding("iso-8859-1"));
		}

		/// <summary>Whether the document is a book.</summary>
		public bool IsBook {
			get { return smBook.IsMatch(mText); }
		}

		/// <summary>
		/// The files of a book's components, in book order (relative names taken from the MIF file's folder);
		/// generated files (table of contents, index, ...) only when includeGenerated. A document that is no book has none.
		/// </summary>
		public IEnumerable<IUrl> GetChapters(bool includeGenerated) {
			if (!IsBook) yield break;
			foreach (Match m in smComponent.Matches(mText)) {
				string component = Statement(m.Index);
				Match name = smFileName.Match(component);
				Match type = smDeriveType.Match(component);
				if (!name.Success || (!includeGenerated && type.Success && type.Groups["type"].Value != "NonGeneratable")) continue;
				yield return new Url(mUrl.ToFolder(), PathOf(name.Groups["name"].Value));
			}
		}

		// the statement starting at start, up to its closing '>' (strings `...' skipped)
		private string Statement(int start) {
			int depth = 0;
			bool inString = false;
			for (int i = start; i < mText.Length; i++) {
				char c = mText[i];
				if (c == '\\') i++;
				else if (inString) inString = c != '\'';
				else if (c == '`') inString = true;
				else if (c == '<') depth++;
				else if (c == '>' && --depth == 0) return mText.Substring(start, i - start + 1);
			}
			return mText.Substring(start);
		}

		// a MIF device-independent path (<r\> root, <v\> volume, <h\> host, <c\> folder or file, <u\> up) as a path
		private static string PathOf(string mifPath) {
			if (!smPathCode.IsMatch(mifPath)) return Unescape(mifPath);
			StringBuilder path = new StringBuilder();
			foreach (Match m in smPathCode.Matches(mifPath)) {
				string text = Unescape(m.Groups["text"].Value);
				switch (m.Groups["code"].Value) {
				case "r": path.Append('/'); break;
				case "h": path.Append("//").Append(text).Append('/'); break;
				case "v": path.Append(text.TrimEnd(':')).Append(":/"); break;
				case "u": path.Append("../"); break;
				default: path.Append(text).Append('/'); break;
				}
			}
			return path.ToString().TrimEnd('/');
		}

		private static string Unescape(string text) {
			return Regex.Replace(text, @"\\(.)", "$1");
		}
	}
}
