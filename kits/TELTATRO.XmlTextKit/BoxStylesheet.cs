using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;

namespace TELTATRO.XmlTextKit {
	/// <summary>
	/// The built-in stylesheet: HTML block elements and the document element become paragraphs, XLIFF inline codes
	/// (bpt, ept, ph, it, x, bx, ex, ut) become tags, br breaks the line, everything else flows inline.
	/// With HTML patches, head, script, style, meta and link are not shown.
	/// </summary>
	public class BoxStylesheet {
		internal enum Display { Inline, Block, None, Tag, Break }

		static readonly HashSet<string> smBlocks = Names("html body div p h1 h2 h3 h4 h5 h6 ul ol li dl dt dd table thead tbody tfoot tr td th caption blockquote pre address section article aside header footer nav figure figcaption hr title");
		static readonly HashSet<string> smTags = Names("bpt ept ph it x bx ex ut");
		static readonly HashSet<string> smHtmlHidden = Names("head script style meta link");

		internal static readonly BoxStylesheet Default = new BoxStylesheet();

		static HashSet<string> Names(string names) {
			return new HashSet<string>(names.Split(' '), StringComparer.OrdinalIgnoreCase);
		}

		/// <summary>How element e is laid out.</summary>
		internal Display GetDisplay(XmlElement e, bool htmlPatches) {
			string name = e.LocalName;
			if (smTags.Contains(name))
				return Display.Tag;
			if (name == "br")
				return Display.Break;
			if (htmlPatches && smHtmlHidden.Contains(name))
				return Display.None;
			return smBlocks.Contains(name) || e == e.OwnerDocument.DocumentElement ? Display.Block : Display.Inline;
		}

		/// <summary>The font style e adds to its text.</summary>
		internal FontStyle GetFontStyle(XmlElement e) {
			switch (e.LocalName.ToLowerInvariant()) {
				case "b": case "strong": case "th": case "h1": case "h2": case "h3": case "h4": case "h5": case "h6":
					return FontStyle.Bold;
				case "i": case "em": case "cite":
					return FontStyle.Italic;
				case "u":
					return FontStyle.Underline;
				default:
					return FontStyle.Regular;
			}
		}

		/// <summary>How much e enlarges its text.</summary>
		internal float GetFontScale(XmlElement e) {
			switch (e.LocalName.ToLowerInvariant()) {
				case "h1": return 1.8f;
				case "h2": return 1.5f;
				case "h3": return 1.25f;
				case "h4": return 1.1f;
				default: return 1f;
			}
		}
	}
}
