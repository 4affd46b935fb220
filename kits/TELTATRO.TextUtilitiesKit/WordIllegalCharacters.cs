using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace TELTATRO.TextUtilitiesKit {
	/// <summary>
	/// Office text holds control characters that XML cannot (vertical tab, page break, cell end...).
	/// They are kept as self-closing tags whose native code is &lt;char code="11"/&gt;.
	/// </summary>
	public static class WordIllegalCharacters {
		private static readonly Regex smTagRegex = new Regex("<char code=\"([0-9]+)\"/>", RegexOptions.Compiled);

		/// <summary>Replaces each character that XML cannot hold by a tag marker, adding its tag (numbered from id) to tokens; offset is the index of text in the whole string.</summary>
		public static string TagIllegalChars(string text, int offset, IList<ITagToken> tokens, ref int id) {
			StringBuilder sb = new StringBuilder();
			foreach (char c in text) {
				if (c < ' ' && c != '\t' && c != '\n' && c != '\r') {
					TagToken token = new TagToken(offset + sb.Length, "<char code=\"" + (int)c + "\"/>", TagType.SelfClosing, id++);
					tokens.Add(token);
					sb.Append(token.Marker);
				} else {
					sb.Append(c);
				}
			}
			return sb.ToString();
		}

		/// <summary>Whether token stands for a character that XML cannot hold.</summary>
		public static bool IsIllegalCharTag(ITagToken token) {
			if (token == null) return false;
			Match m = smTagRegex.Match(token.Content);
			return m.Success && m.Value == token.Content;
		}

		/// <summary>Escapes the native code of those tags in XML text, so that it survives reading the XML as text.</summary>
		public static string XmlEncodeIllegalCharTags(string xml) {
			return smTagRegex.Replace(xml, m => TagHelpers.Escape(m.Value));
		}

		/// <summary>Turns the native code of those tags in plain text back into the characters.</summary>
		public static string UntagIllegalChars(string text) {
			return smTagRegex.Replace(text, m => ((char)int.Parse(m.Groups[1].Value)).ToString());
		}
	}
}
