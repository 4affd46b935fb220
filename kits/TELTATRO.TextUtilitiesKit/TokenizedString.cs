using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace TELTATRO.TextUtilitiesKit {
	/// <summary>
	/// A segment's text with its inline tags; the text holds a marker character where each tag stands.
	/// Two strings are equal when their comparison strings and tags are equal.
	/// </summary>
	[Serializable]
	public class TokenizedString : ITokenizedString {
		private static readonly Regex smEmptyElementRegex = new Regex(@"^<[^!?][^>]*/>$", RegexOptions.Compiled);
		private static readonly Regex smTaggedRegex = new Regex(@"<!--.*?-->|<!\[CDATA\[(?<cdata>.*?)\]\]>|<[^>]*>", RegexOptions.Singleline | RegexOptions.Compiled);

		private string mText;
		private List<ITagToken> mTags;

		#region Construction

		/// <summary>A string of plain text without tags.</summary>
		public TokenizedString(string text) : this(text, null) {
		}

		/// <summary>A string of text holding one marker per tag; the tags are copied and placed at their markers.</summary>
		public TokenizedString(string text, IEnumerable<ITagToken> tags) {
			mText = text ?? string.Empty;
			mTags = tags == null ? new List<ITagToken>() : tags.Select(t => (ITagToken)t.Clone()).ToList();
			UpdateLocationsAfterSplit();
		}

		/// <summary>A new empty string.</summary>
		public static TokenizedString Empty {
			get { return new TokenizedString(string.Empty); }
		}

		/// <summary>Reads XLIFF inline markup; text that is not XML is taken as plain text.</summary>
		public static TokenizedString Create(string text) {
			try {
				return CreateFromXliff(text);
			} catch (XmlException) {
				return new TokenizedString(text);
			}
		}

		/// <summary>Reads XLIFF 1.2 inline markup: text, bpt, ept, ph, it, x, bx, ex (a ph of an empty element is self-closing); other elements (g, mrk) become opening and closing tags.</summary>
		public static TokenizedString CreateFromXliff(string xliff) {
			return Parse(xliff, false);
		}

		/// <summary>Reads TMX 1.4 inline markup: text, bpt, ept, ph, it, ut; other elements (hi, sub) become opening and closing tags.</summary>
		public static TokenizedString CreateFromTmx(string tmx) {
			return Parse(tmx, true);
		}

		/// <summary>Reads XML text holding native markup (such as "a &lt;b&gt;bold&lt;/b&gt; word"): each start, end or empty tag becomes a tag.</summary>
		public static TokenizedString CreateFromTagged(string tagged) {
			tagged = tagged ?? string.Empty;
			StringBuilder sb = new StringBuilder();
			List<ITagToken> tags = new List<ITagToken>();
			Stack<ITagToken> open = new Stack<ITagToken>();
			int pos = 0;
			foreach (Match m in smTaggedRegex.Matches(tagged)) {
				sb.Append(WebUtility.HtmlDecode(tagged.Substring(pos, m.Index - pos)));
				pos = m.Index + m.Length;
				if (m.Groups["cdata"].Success) {
					sb.Append(m.Groups["cdata"].Value);
					continue;
				}
				string tag = m.Value;
				TagType type = tag.StartsWith("</") ? TagType.Closing : tag.StartsWith("<!") || tag.StartsWith("<?") ? TagType.Placeholder :
					tag.EndsWith("/>") ? TagType.SelfClosing : TagType.Opening;
				int id = type == TagType.Closing && open.Count > 0 && open.Peek().Name == TagToken.NameOf(tag) ? open.Pop().ID : NextId(tags);
				TagToken token = new TagToken(sb.Length, tag, type, id);
				if (type == TagType.Opening) open.Push(token);
				sb.Append(token.Marker);
				tags.Add(token);
			}
			sb.Append(WebUtility.HtmlDecode(tagged.Substring(pos)));
			return new TokenizedString(sb.ToString(), tags);
		}

		private static TokenizedString Parse(string xml, bool tmx) {
			XmlDocument doc = new XmlDocument { PreserveWhitespace = true };
			XmlDocumentFragment fragment = doc.CreateDocumentFragment();
			fragment.InnerXml = xml ?? string.Empty;
			StringBuilder sb = new StringBuilder();
			List<ITagToken> tags = new List<ITagToken>();
			AddNodes(fragment.ChildNodes, tmx, sb, tags, new Stack<int>());
			return new TokenizedString(sb.ToString(), tags);
		}

		private static void AddNodes(XmlNodeList nodes, bool tmx, StringBuilder sb, List<ITagToken> tags, Stack<int> open) {
			foreach (XmlNode node in nodes) {
				XmlElement e = node as XmlElement;
				if (e == null) {
					if (node is XmlCharacterData && !(node is XmlComment)) sb.Append(node.Value);
					continue;
				}
				string pos = e.GetAttribute("pos");
				TagType type;
				switch (e.LocalName) {
					case "bpt": case "bx": type = TagType.Opening; break;
					case "ept": case "ex": type = TagType.Closing; break;
					case "ph": case "x": case "ut": type = TagType.Placeholder; break;
					case "it": type = pos == "close" || pos == "end" ? TagType.Isolated : TagType.ForceStart; break;
					default:
						if (!e.HasChildNodes) {
							AddTag(StartTag(e, true), TagType.SelfClosing, e.GetAttribute("id"), null, sb, tags, open);
						} else {
							AddTag(StartTag(e, false), TagType.Opening, e.GetAttribute("id"), null, sb, tags, open);
							AddNodes(e.ChildNodes, tmx, sb, tags, open);
							AddTag("</" + e.Name + ">", TagType.Closing, null, null, sb, tags, open);
						}
						continue;
				}
				string id = tmx ? e.GetAttribute(e.HasAttribute("i") ? "i" : "x") : e.GetAttribute(e.HasAttribute("rid") ? "rid" : "id");
				string content = e.InnerText.Length > 0 ? e.InnerText : StartTag(e, true);
				if (type == TagType.Placeholder && smEmptyElementRegex.IsMatch(content)) type = TagType.SelfClosing;
				string ctype = e.GetAttribute(tmx ? "type" : "ctype");
				AddTag(content, type, id, ctype.Length > 0 ? ctype : null, sb, tags, open);
			}
		}

		private static void AddTag(string content, TagType type, string idText, string ctype, StringBuilder sb, List<ITagToken> tags, Stack<int> open) {
			int id;
			if (!int.TryParse(idText, out id))
				id = type == TagType.Closing && open.Count > 0 ? open.Peek() : NextId(tags);
			if (type == TagType.Opening) open.Push(id);
			else if (type == TagType.Closing && open.Count > 0 && open.Peek() == id) open.Pop();
			TagToken token = new TagToken(sb.Length, content, type, id) { Ctype = ctype };
			sb.Append(token.Marker);
			tags.Add(token);
		}

		private static string StartTag(XmlElement e, bool empty) {
			StringBuilder sb = new StringBuilder("<" + e.Name);
			foreach (XmlAttribute a in e.Attributes) {
				if (a.Name != "xmlns" && a.Prefix != "xmlns")
					sb.AppendFormat(" {0}=\"{1}\"", a.Name, TagHelpers.EscapeAttribute(a.Value));
			}
			return sb.Append(empty ? "/>" : ">").ToString();
		}

		private static int NextId(List<ITagToken> tags) {
			return tags.Count == 0 ? 1 : tags.Max(t => t.ID) + 1;
		}

		#endregion

		#region Properties

		/// <summary>The tags, in the order of their markers.</summary>
		public IList<ITagToken> Tags {
			get { return mTags; }
		}

		/// <summary>The text without the tags.</summary>
		public string DisplayString {
			get { return TagHelpers.TokenRegex.Replace(mText, string.Empty); }
		}

		/// <summary>The text with a marker character for each tag.</summary>
		public string ComparisonString {
			get { return mText; }
		}

		/// <summary>The content as XLIFF 1.2 inline markup.</summary>
		public string XliffString {
			get { return ToMarkup(t => t.Xliff); }
		}

		/// <summary>The content as TMX 1.4 inline markup.</summary>
		public string TmxString {
			get { return ToMarkup(t => t.Tmx); }
		}

		/// <summary>Whether there is neither text nor a tag.</summary>
		public bool IsEmpty {
			get { return mText.Length == 0; }
		}

		/// <summary>Whether every opening tag is closed by its partner, properly nested.</summary>
		public bool IsWellFormed {
			get {
				Stack<ITagToken> open = new Stack<ITagToken>();
				foreach (ITagToken tag in mTags) {
					if (tag.Type == TagType.Opening) open.Push(tag);
					else if (tag.Type == TagType.Closing && (open.Count == 0 || !open.Pop().IsPartnerOf(tag))) return false;
				}
				return open.Count == 0;
			}
		}

		/// <summary>The length of the comparison string.</summary>
		public int Length {
			get { return mText.Length; }
		}

		#endregion

		#region Methods

		/// <summary>Sets each tag's location to the index of its marker (after the text was cut or rewritten).</summary>
		public void UpdateLocationsAfterSplit() {
			int i = 0;
			foreach (Match m in TagHelpers.TokenRegex.Matches(mText)) {
				if (i >= mTags.Count) break;
				mTags[i++].Location = m.Index;
			}
		}

		/// <summary>A copy without leading and trailing white space.</summary>
		public ITokenizedString Trim() {
			return new TokenizedString(mText.Trim(), mTags);
		}

		/// <summary>Appends other's text and tags to this string (renumbering other's tags if a tag of the same number and kind is here); returns this string.</summary>
		public ITokenizedString Append(ITokenizedString other) {
			if (other == null) return this;
			List<ITagToken> added = other.Tags.Select(t => (ITagToken)t.Clone()).ToList();
			if (added.Any(a => mTags.Any(t => t.ID == a.ID && t.Type == a.Type))) {
				int offset = mTags.Max(t => t.ID);
				foreach (TagToken tag in added.OfType<TagToken>()) tag.ID += offset;
			}
			mText += other.ComparisonString;
			mTags.AddRange(added);
			UpdateLocationsAfterSplit();
			return this;
		}

		/// <summary>Replaces each occurrence of oldText in the text by newText; the tags within a replaced part follow the new text.</summary>
		public void ReplaceText(string oldText, string newText) {
			string display = DisplayString;
			List<int> starts = new List<int>();
			if (string.IsNullOrEmpty(oldText)) {
				if (display.Length == 0) starts.Add(0);
			} else {
				for (int i = display.IndexOf(oldText, StringComparison.Ordinal); i >= 0; i = display.IndexOf(oldText, i + oldText.Length, StringComparison.Ordinal))
					starts.Add(i);
			}
			int length = oldText == null ? 0 : oldText.Length;
			for (int k = starts.Count - 1; k >= 0; k--) {
				int from = ToTextIndex(starts[k]);
				int to = length == 0 ? from : ToTextIndex(starts[k] + length - 1) + 1;
				string markers = string.Concat(TagHelpers.TokenRegex.Matches(mText.Substring(from, to - from)).Cast<Match>().Select(m => m.Value));
				mText = mText.Substring(0, from) + newText + markers + mText.Substring(to);
			}
			UpdateLocationsAfterSplit();
		}

		/// <summary>A copy of other whose tags are replaced by this string's tags of the same number and kind (else at the same position and of the same kind).</summary>
		public ITokenizedString ApplyTokensTo(ITokenizedString other) {
			List<ITagToken> used = new List<ITagToken>();
			List<ITagToken> tags = new List<ITagToken>();
			for (int i = 0; i < other.Tags.Count; i++) {
				ITagToken tag = other.Tags[i];
				ITagToken mine = mTags.FirstOrDefault(t => t.ID == tag.ID && t.Type == tag.Type && !used.Any(u => ReferenceEquals(u, t)));
				if (mine == null && i < mTags.Count && mTags[i].Type == tag.Type && !used.Any(u => ReferenceEquals(u, mTags[i])))
					mine = mTags[i];
				if (mine != null) used.Add(mine);
				tags.Add(mine ?? tag);
			}
			return new TokenizedString(other.ComparisonString, tags);
		}

		/// <summary>Whether other has the same tags (number and kind), in any order.</summary>
		public bool MatchesTagsWith(ITokenizedString other) {
			if (other == null || other.Tags.Count != mTags.Count) return false;
			List<ITagToken> rest = other.Tags.ToList();
			foreach (ITagToken tag in mTags) {
				int i = rest.FindIndex(t => t.ID == tag.ID && t.Type == tag.Type);
				if (i < 0) return false;
				rest.RemoveAt(i);
			}
			return true;
		}

		/// <summary>A copy with copies of the tags.</summary>
		public object Clone() {
			return new TokenizedString(mText, mTags);
		}

		/// <summary>Whether obj is a tokenized string with the same comparison string and tags.</summary>
		public override bool Equals(object obj) {
			ITokenizedString other = obj as ITokenizedString;
			return other != null && other.ComparisonString == mText && other.Tags.SequenceEqual(mTags);
		}

		/// <summary>The hash of the comparison string.</summary>
		public override int GetHashCode() {
			return mText.GetHashCode();
		}

		/// <summary>The text without the tags.</summary>
		public override string ToString() {
			return DisplayString;
		}

		// index in mText of the displayIndex-th character that is not a marker (mText.Length past the end)
		private int ToTextIndex(int displayIndex) {
			for (int i = 0; i < mText.Length; i++) {
				if (TagHelpers.Markers.IndexOf(mText[i]) >= 0) continue;
				if (displayIndex-- == 0) return i;
			}
			return mText.Length;
		}

		private string ToMarkup(Func<TagToken, string> markup) {
			StringBuilder sb = new StringBuilder();
			int i = 0, pos = 0;
			foreach (Match m in TagHelpers.TokenRegex.Matches(mText)) {
				sb.Append(TagHelpers.Escape(mText.Substring(pos, m.Index - pos)));
				if (i < mTags.Count) {
					ITagToken tag = mTags[i];
					sb.Append(markup(tag as TagToken ?? new TagToken(tag.Location, tag.Content, tag.Type, tag.ID) { Ctype = tag.Ctype }));
				}
				i++;
				pos = m.Index + 1;
			}
			return sb.Append(TagHelpers.Escape(mText.Substring(pos))).ToString();
		}

		#endregion
	}
}
