/*
 * Parses HTML text into an XmlDocument with a regex tokenizer and a stack of open elements.
 * TryLoad decodes the file's bytes with ReadText, then Parse walks the text token by token, adding
 * decoded text and comments to the element on top of the stack. Start opens elements, first
 * closing those a new tag implies, and End tags pop the stack. XmlName turns every element and
 * attribute name into a valid unprefixed XML name, or rejects it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

using TELTATRO.CoreKit;

namespace TELTATRO.HtmlKit {
	/// <summary>
	/// An HTML file read leniently (unclosed and unquoted markup, entities, void elements, implied end tags),
	/// so that it can be turned into well-formed XML.
	/// </summary>
	public class HtmlDocument {
		/// <summary>
		/// Alternatives in order: comment, CDATA, any other &lt;! or &lt;? declaration (matched so
		/// it is skipped), end tag, then start tag whose attributes may hold quoted '&gt;'.
		/// </summary>
		private static readonly Regex smToken = new Regex(@"<!--(?<comment>.*?)-->|<!\[CDATA\[(?<cdata>.*?)\]\]>|<[!?][^>]*>|</\s*(?<end>[A-Za-z][^\s/>]*)[^>]*>|<(?<start>[A-Za-z][^\s/>]*)(?<attrs>(?:[^>""']|""[^""]*""|'[^']*')*)>", RegexOptions.Singleline);
		private static readonly Regex smAttribute = new Regex(@"(?<name>[^\s=/]+)(?:\s*=\s*(?:""(?<value>[^""]*)""|'(?<value>[^']*)'|(?<value>[^\s>]+)))?");
		private static readonly Regex smCharset = new Regex(@"<meta[^>]+charset\s*=\s*[""']?(?<charset>[\w-]+)", RegexOptions.IgnoreCase);
		private static readonly HashSet<string> smVoid = new HashSet<string> { "area", "base", "br", "col", "embed", "hr", "img", "input", "link", "meta", "param", "source", "track", "wbr" };
		private static readonly HashSet<string> smRawText = new HashSet<string> { "script", "style" };
		private static readonly HashSet<string> smBlocks = new HashSet<string> { "p", "div", "ul", "ol", "dl", "table", "pre", "blockquote", "form", "hr", "h1", "h2", "h3", "h4", "h5", "h6", "address", "fieldset" };
		private static readonly Dictionary<string, string[]> smImpliedEnds = new Dictionary<string, string[]> {
			{ "li", new[] { "li", "p" } }, { "dt", new[] { "dt", "dd", "p" } }, { "dd", new[] { "dt", "dd", "p" } },
			{ "tr", new[] { "td", "th", "tr" } }, { "td", new[] { "td", "th" } }, { "th", new[] { "td", "th" } }, { "option", new[] { "option" } }
		};

		/// <summary>
		/// Null until a load succeeds.
		/// </summary>
		private XmlDocument mDocument;

		/// <summary>Reads the HTML file at url; false when it can't be read.</summary>
		public bool TryLoad(IUrl url) {
			try {
				Parse(ReadText(url.ToFileSystemPath()));
				return true;
			} catch (IOException) {
				return false;
			} catch (UnauthorizedAccessException) {
				return false;
			}
		}

		/// <summary>The document as XML: an html element holding the elements read (names in lower case).</summary>
		public XmlDocument ToXmlDocument() {
			return mDocument;
		}

		#region Reading

		// the text in the encoding of its byte order mark, else of its meta charset, else UTF-8
		private static string ReadText(string path) {
			byte[] bytes = File.ReadAllBytes(path);
			string text;
			using (StreamReader reader = new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true)) {
				text = reader.ReadToEnd();
			}
			Match m = smCharset.Match(text);
			// A first byte of EF, FE or FF starts a byte order mark, which the reader has already
			// honoured, so the meta charset is not applied.
			if (!m.Success || (bytes.Length > 1 && (bytes[0] == 0xEF || bytes[0] == 0xFE || bytes[0] == 0xFF))) return text;
			try {
				return Encoding.GetEncoding(m.Groups["charset"].Value).GetString(bytes);
			} catch (ArgumentException) {
				return text;
			}
		}

		private void Parse(string html) {
			mDocument = new XmlDocument();
			XmlElement root = mDocument.CreateElement("html");
			mDocument.AppendChild(root);
			// The root stays at index 0 for the whole parse and is never popped.
			List<XmlElement> open = new List<XmlElement> { root };
			int position = 0;
			while (position < html.Length) {
				Match m = smToken.Match(html, position);
				int end = m.Success ? m.Index : html.Length;
				AddText(open.Last(), html.Substring(position, end - position), true);
				if (!m.Success) break;
				position = m.Index + m.Length;
				if (m.Groups["comment"].Success) {
					// XML comments can't hold "--" or end in '-': "a--b-" becomes "a- -b-", then
					// "a- -b".
					open.Last().AppendChild(mDocument.CreateComment(Regex.Replace(m.Groups["comment"].Value, "-(?=-)", "- ").TrimEnd('-')));
				} else if (m.Groups["cdata"].Success) {
					AddText(open.Last(), m.Groups["cdata"].Value, false);
				} else if (m.Groups["end"].Success) {
					string name = XmlName(m.Groups["end"].Value);
					int index = open.FindLastIndex(e => e.Name == name);
					// An end tag matching only the root (index 0) or no open element (-1) is
					// ignored; otherwise that element and all opened after it close.
					if (index > 0) open.RemoveRange(index, open.Count - index);
				} else if (m.Groups["start"].Success) {
					position = Start(html, position, m, open);
				}
			}
		}

		// opens the element of start tag m (closing those its start implies) and returns where reading goes on
		private int Start(string html, int position, Match m, List<XmlElement> open) {
			string name = XmlName(m.Groups["start"].Value);
			// A tag with an unusable name is dropped, but its content is still read.
			if (name == null) return position;
			// An html start tag adds its attributes to the root instead of nesting a second html
			// element.
			XmlElement element = name == "html" ? open[0] : mDocument.CreateElement(name);
			foreach (Match a in smAttribute.Matches(m.Groups["attrs"].Value)) {
				string attribute = a.Groups["name"].Value.ToLowerInvariant();
				attribute = attribute.StartsWith("xml:") ? attribute : XmlName(attribute);
				// Namespace declarations are skipped, and a repeated attribute keeps its first
				// value.
				if (attribute == null || attribute == "xmlns" || attribute.StartsWith("xmlns_") || element.HasAttribute(attribute)) continue;
				// A bare attribute takes its own name as value, so checked becomes
				// checked="checked".
				element.SetAttribute(attribute, a.Groups["value"].Success ? WebUtility.HtmlDecode(a.Groups["value"].Value) : attribute);
			}
			if (element == open[0]) return position;
			string[] ends;
			if (!smImpliedEnds.TryGetValue(name, out ends)) ends = smBlocks.Contains(name) ? new[] { "p" } : new string[0];
			while (open.Count > 1 && ends.Contains(open.Last().Name)) open.RemoveAt(open.Count - 1);
			open.Last().AppendChild(element);
			bool selfClosed = m.Groups["attrs"].Value.TrimEnd().EndsWith("/");
			if (smRawText.Contains(name) && !selfClosed) {
				// Script and style content is kept as raw text up to the matching end tag, or the
				// end of the file when there is none.
				Match close = new Regex("</" + name + @"\s*>", RegexOptions.IgnoreCase).Match(html, position);
				int end = close.Success ? close.Index : html.Length;
				AddText(element, html.Substring(position, end - position), false);
				return close.Success ? close.Index + close.Length : end;
			}
			// Void and self-closed elements take no children, so they are not pushed.
			if (!smVoid.Contains(name) && !selfClosed) open.Add(element);
			return position;
		}

		private void AddText(XmlElement parent, string text, bool decode) {
			if (text.Length == 0) return;
			parent.AppendChild(mDocument.CreateTextNode(decode ? WebUtility.HtmlDecode(text) : text));
		}

		// the lower-case name as an XML name without prefix (a prefix joins with '_'), or null if it can't be one
		private static string XmlName(string name) {
			// "svg:rect" becomes "svg_rect"; VerifyNCName returns the name when it is valid.
			name = name.ToLowerInvariant().Replace(':', '_');
			try {
				return XmlConvert.VerifyNCName(name);
			} catch (XmlException) {
				return null;
			}
		}

		#endregion
	}
}
