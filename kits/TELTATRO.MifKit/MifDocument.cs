using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

using TELTATRO.CoreKit;
using TELTATRO.TextUtilitiesKit;

namespace TELTATRO.MifKit {
	/// <summary>
	/// A FrameMaker MIF file (UTF-8 from MIF 8 on, older ones byte for byte); of a book (a MIF file starting with &lt;Book&gt;) it gives
	/// the chapter files, of a document the paragraphs of its text flows as tagged text, which translations can replace.
	/// </summary>
	public class MifDocument {
		private static readonly Regex smBook = new Regex(@"^\s*<Book\s", RegexOptions.Multiline);
		private static readonly Regex smComponent = new Regex(@"<BookComponent\b");
		private static readonly Regex smFileName = new Regex(@"<FileName\s+`(?<name>(?:[^'\\]|\\.)*)'");
		private static readonly Regex smDeriveType = new Regex(@"<DeriveType\s+(?<type>\w+)");
		private static readonly Regex smPathCode = new Regex(@"<(?<code>[rvhcu])\\>(?<text>[^<]*)");
		private static readonly Regex smVersion = new Regex(@"^<(?:MIFFile|Book)\s+(?<version>\d+)");
		private static readonly Regex smName = new Regex(@"\G<(?<name>\w+)");
		private static readonly Regex smString = new Regex(@"^<String\s+`(?<text>(?:[^'\\]|\\.)*)'");
		private static readonly Regex smEscape = new Regex(@"\\(?:x(?<hex>[0-9a-fA-F]{2}) ?|(?<char>.))");
		private static readonly Encoding smFrameRoman = Encoding.GetEncoding("macintosh");
		private const string FontReset = "<Font <FTag `'> <FLocked No> >";

		private readonly IUrl mUrl;
		private readonly Encoding mEncoding;
		private string mText;

		/// <summary>The MIF file at url.</summary>
		public MifDocument(IUrl url) {
			mUrl = url;
			byte[] bytes = File.ReadAllBytes(url.ToFileSystemPath());
			Match version = smVersion.Match(Encoding.ASCII.GetString(bytes, 0, Math.Min(bytes.Length, 100)));
			mEncoding = version.Success && int.Parse(version.Groups["version"].Value, CultureInfo.InvariantCulture) >= 8 ? new UTF8Encoding(false) : Encoding.GetEncoding("iso-8859-1");
			mText = mEncoding.GetString(bytes);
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

		/// <summary>
		/// The text of each paragraph with text in the document's text flows (footnotes included), as tagged text: a Font change is
		/// a Font pair up to the next change (a Font placeholder if no text follows), any other statement of the paragraph's lines
		/// (Char, Variable, Marker, an XRef with what follows up to its XRefEnd, ...) a placeholder named after it, each with its number
		/// (rid) among the paragraph's statements.
		/// </summary>
		public IList<ITokenizedString> GetFormattedParagraphs() {
			return TextParagraphs().Select(p => (ITokenizedString)TokenizedString.CreateFromTagged(Tagged(Statements(p)))).ToList();
		}

		/// <summary>
		/// Replaces, in order, the lines of the paragraphs <see cref="GetFormattedParagraphs"/> reads by one line of the replacement,
		/// tagged text as XML: its text as strings, its tags the statements they stand for (the end of a Font pair a return to the
		/// paragraph's font).
		/// </summary>
		public void ReplaceParagraphTexts(IList<string> replacements) {
			List<int> paragraphs = TextParagraphs().ToList();
			StringBuilder text = new StringBuilder();
			int done = 0;
			for (int i = 0; i < paragraphs.Count && i < replacements.Count; i++) {
				List<int> lines = Children(paragraphs[i]).Where(c => NameOf(mText, c) == "ParaLine").ToList();
				text.Append(mText, done, lines[0] - done).Append("<ParaLine");
				foreach (int rect in Children(lines[0]).Where(c => NameOf(mText, c) == "TextRectID")) text.Append(' ').Append(Statement(rect));
				AppendStatements(XElement.Parse("<p>" + replacements[i] + "</p>", LoadOptions.PreserveWhitespace).Nodes(), Statements(paragraphs[i]), text);
				text.Append(" >");
				done = End(lines[lines.Count - 1]);
			}
			mText = text.Append(mText, done, mText.Length - done).ToString();
		}

		/// <summary>Writes the document to url.</summary>
		public void Save(IUrl url) {
			File.WriteAllText(url.ToFileSystemPath(), mText, mEncoding);
		}

		// the paragraphs of the text flows that have text, as their starts
		private IEnumerable<int> TextParagraphs() {
			return Children(-1).Where(c => NameOf(mText, c) == "TextFlow").SelectMany(Paragraphs)
				.Where(p => Statements(p).Any(s => NameOf(s, 0) == "String" && StringValue(s).Trim().Length > 0));
		}

		// the Para statements inside the statement at start
		private IEnumerable<int> Paragraphs(int start) {
			foreach (int child in Children(start)) {
				if (NameOf(mText, child) == "Para") yield return child;
				else foreach (int paragraph in Paragraphs(child)) yield return paragraph;
			}
		}

		// the statements of the paragraph's lines in order, without their TextRectIDs; an XRef with what follows up to its XRefEnd is one
		private List<string> Statements(int paragraph) {
			List<string> statements = new List<string>();
			bool inXRef = false;
			foreach (int line in Children(paragraph).Where(c => NameOf(mText, c) == "ParaLine")) {
				foreach (int child in Children(line)) {
					string name = NameOf(mText, child);
					if (name == "TextRectID") continue;
					if (inXRef) statements[statements.Count - 1] += " " + Statement(child);
					else statements.Add(Statement(child));
					inXRef = name == "XRef" || (inXRef && name != "XRefEnd");
				}
			}
			return statements;
		}

		// a paragraph's statements as tagged text (see GetFormattedParagraphs)
		private static string Tagged(List<string> statements) {
			StringBuilder sb = new StringBuilder();
			bool inFont = false;
			for (int i = 0; i < statements.Count; i++) {
				string name = NameOf(statements[i], 0);
				if (name == "String") {
					sb.Append(new XText(StringValue(statements[i])));
					continue;
				}
				string tag = "<" + name + " rid=\"" + (i + 1) + "\"";
				if (name != "Font") {
					sb.Append(tag + "/>");
					continue;
				}
				if (inFont) sb.Append("</Font>");
				inFont = statements.Skip(i + 1).TakeWhile(s => NameOf(s, 0) != "Font").Any(s => NameOf(s, 0) == "String");
				sb.Append(tag + (inFont ? ">" : "/>"));
			}
			return sb.Append(inFont ? "</Font>" : "").ToString();
		}

		// appends to text the statements of a translation's nodes: its text as strings, an element as the statement of its rid
		// (a Font pair's content then a return to the paragraph's font)
		private void AppendStatements(IEnumerable<XNode> nodes, List<string> statements, StringBuilder text) {
			foreach (XNode node in nodes) {
				XElement e = node as XElement;
				if (e == null) {
					text.Append(" <String `").Append(Escape(((XText)node).Value)).Append("'>");
					continue;
				}
				XAttribute rid = e.Attribute("rid");
				if (rid != null) text.Append(' ').Append(statements[int.Parse(rid.Value, CultureInfo.InvariantCulture) - 1]);
				if (e.IsEmpty) continue;
				AppendStatements(e.Nodes(), statements, text);
				if (e.Name == "Font") text.Append(' ').Append(FontReset);
			}
		}

		// text as a MIF string's content (characters outside ASCII as \xNN in a file older than MIF 8)
		private string Escape(string text) {
			StringBuilder sb = new StringBuilder();
			foreach (char c in text) {
				switch (c) {
				case '\\': sb.Append(@"\\"); break;
				case '>': sb.Append(@"\>"); break;
				case '\'': sb.Append(@"\q"); break;
				case '`': sb.Append(@"\Q"); break;
				case '\t': sb.Append(@"\t"); break;
				default:
					if (c > 0x7f && !(mEncoding is UTF8Encoding)) sb.Append(@"\x").Append(smFrameRoman.GetBytes(c.ToString())[0].ToString("x2")).Append(' ');
					else sb.Append(c);
					break;
				}
			}
			return sb.ToString();
		}

		// the starts of the statements directly inside the statement at start (the file's top-level ones when start is -1)
		private IEnumerable<int> Children(int start) {
			int end = start < 0 ? mText.Length : End(start) - 1;
			for (int i = start + 1; i < end; i = Skip(i) + 1) {
				if (mText[i] != '<') continue;
				yield return i;
				i = End(i) - 1;
			}
		}

		// the statement starting at start, up to its closing '>'
		private string Statement(int start) {
			return mText.Substring(start, End(start) - start);
		}

		// the index past the closing '>' of the statement starting at start (strings, comments and escapes skipped)
		private int End(int start) {
			int depth = 0;
			for (int i = start; i < mText.Length; i = Skip(i) + 1) {
				if (mText[i] == '<') depth++;
				else if (mText[i] == '>' && --depth == 0) return i + 1;
			}
			return mText.Length;
		}

		// i, or the last index of what starts at i and holds no statement: a string `...', a comment up to its line's end, an escape
		private int Skip(int i) {
			switch (mText[i]) {
			case '\\':
				return i + 1;
			case '#':
				int lineEnd = mText.IndexOf('\n', i);
				return lineEnd < 0 ? mText.Length : lineEnd;
			case '`':
				for (i++; i < mText.Length && mText[i] != '\''; i++) {
					if (mText[i] == '\\') i++;
				}
				return i;
			default:
				return i;
			}
		}

		private static string NameOf(string text, int start) {
			return smName.Match(text, start).Groups["name"].Value;
		}

		private static string StringValue(string statement) {
			return Unescape(smString.Match(statement).Groups["text"].Value);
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

		// a MIF string's content as text: \t a tab, \q and \Q quotes, \xNN a FrameMaker (Mac Roman) character, \c c
		private static string Unescape(string text) {
			return smEscape.Replace(text, m => m.Groups["hex"].Success ? smFrameRoman.GetString(new[] { byte.Parse(m.Groups["hex"].Value, NumberStyles.HexNumber) }) :
				m.Groups["char"].Value == "t" ? "\t" : m.Groups["char"].Value == "q" ? "'" : m.Groups["char"].Value == "Q" ? "`" : m.Groups["char"].Value);
		}
	}
}
