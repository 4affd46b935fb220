/*
 * Turns the document's XML into a Page of lines, runs, caret stops and block extents for one view
 * width. Build creates a Builder, which first numbers every node under the root in document order
 * and then walks the root element recursively. Block elements flush pending atoms and open a new
 * block, text is split into word runs, tag elements become labelled runs, and breaks become break
 * atoms. Flush wraps the collected atoms into lines at the right edge, and EndLine sizes each line
 * and records its caret stops. Fonts are cached per page and are disposed with it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using TELTATRO.SpellCheckKit;

namespace TELTATRO.XmlTextKit {
	/// <summary>
	/// Lays a <see cref="BoxDocument"/> out with one <see cref="BoxLayoutSettings"/>: block elements become paragraphs
	/// whose words wrap at the view's width. Each <see cref="BoxView"/> of the layout gets its own lines.
	/// </summary>
	public class BoxLayout {
		/// <summary>
		/// NoPrefix keeps an ampersand literal, NoPadding drops side padding so run widths add up,
		/// and SingleLine measures each word on one line.
		/// </summary>
		const TextFormatFlags Flags = TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine;
		const int Margin = 4;
		/// <summary>
		/// Matches letters and combining marks, with straight or curly apostrophes allowed between
		/// letter groups, so "don't" is checked as one word and surrounding punctuation is left
		/// out.
		/// </summary>
		static readonly Regex smWord = new Regex(@"[\p{L}\p{M}]+(?:['\u2019][\p{L}\p{M}]+)*");

		/// <summary>The layout of doc with settings.</summary>
		public BoxLayout(BoxDocument doc, BoxLayoutSettings settings) {
			Owner = doc;
			Settings = settings;
			BoxViews = new List<BoxView>();
		}

		/// <summary>How the document is laid out.</summary>
		public BoxLayoutSettings Settings { get; private set; }

		/// <summary>The document laid out.</summary>
		public BoxDocument Owner { get; set; }

		/// <summary>The document laid out (<see cref="Owner"/>).</summary>
		public BoxDocument BoxDocument {
			get { return Owner; }
		}

		/// <summary>The views showing this layout.</summary>
		public List<BoxView> BoxViews { get; private set; }

		/// <summary>The stylesheet named by <see cref="BoxLayoutSettings.StylesheetLink"/>.</summary>
		public BoxStylesheet Stylesheet {
			get { return BoxStylesheet.Default; }
		}

		/// <summary>Makes a view of the layout and adds it to <see cref="BoxViews"/>.</summary>
		public virtual BoxView AddView() {
			BoxView view = new BoxView(this);
			BoxViews.Add(view);
			return view;
		}

		/// <summary>Whether element holds footnote elements.</summary>
		public bool HasFootnotes(XmlNode element) {
			XmlElement e = element as XmlElement;
			// Searches all descendant elements, not just children, and matches by local name, so
			// any prefix counts.
			return e != null && e.GetElementsByTagName("*").Cast<XmlElement>().Any(c => c.LocalName == "footnote");
		}

		/// <summary>Lays the footnotes (and so the views) out again.</summary>
		public void InvalidateFootnotes() {
			Invalidate();
		}

		/// <summary>Lays every view out again.</summary>
		internal void Invalidate() {
			foreach (BoxView view in BoxViews)
				view.InvalidateLayout();
		}

		internal BoxStylesheet.Display GetDisplay(XmlElement e) {
			// HTML patches apply only when the layout has an owner with EnableHtmlPatches set.
			return Stylesheet.GetDisplay(e, Owner != null && Owner.EnableHtmlPatches);
		}

		/// <summary>The lines of the document at width, in baseFont, misspelled words marked by checker (or null).</summary>
		internal Page Build(int width, Font baseFont, SpellChecker checker) {
			Page page = new Page();
			// With no owner or no document element, the page stays empty with zero width and
			// height.
			XmlElement root = Owner == null ? null : Owner.RootNode as XmlElement;
			if (root != null)
				new Builder(this, page, width, baseFont, checker).Block(root, FontStyle.Regular, 1f);
			return page;
		}

		#region Layout results

		/// <summary>The lines of one view.</summary>
		internal class Page : IDisposable {
			public readonly List<Line> Lines = new List<Line>();
			public readonly List<Stop> Stops = new List<Stop>();
			public readonly List<Block> Blocks = new List<Block>();
			public readonly List<XmlNode> TextNodes = new List<XmlNode>();
			/// <summary>
			/// Document-order index of every node under the root, filled by Builder.Number before
			/// layout; the root gets 0.
			/// </summary>
			public readonly Dictionary<XmlNode, int> Order = new Dictionary<XmlNode, int>();
			/// <summary>
			/// Keyed by style and scale; the page owns these fonts, so the runs' Font references
			/// are valid only until the page is disposed.
			/// </summary>
			public readonly Dictionary<string, Font> Fonts = new Dictionary<string, Font>();
			public int Width;
			public int Height;

			public void Dispose() {
				foreach (Font font in Fonts.Values)
					font.Dispose();
			}
		}

		/// <summary>A line: runs placed from left to right.</summary>
		internal class Line {
			public int Y;
			public int Height;
			public readonly List<Run> Runs = new List<Run>();
		}

		/// <summary>A word (part of a text node), a tag or a line break.</summary>
		internal class Run {
			public XmlNode Node;
			public int Start;
			public int Length;
			public string Text;
			public Font Font;
			public bool SpaceAfter;
			/// <summary>
			/// Offset just past white space that ends the text node, or 0; EndLine uses it to add a
			/// caret stop after that space.
			/// </summary>
			public int SpaceEnd;
			public bool IsTag;
			public bool IsBreak;
			public int X;
			public int Width;
			public SpellError Error;
		}

		/// <summary>A caret position: an offset in a text node, before (0) or after (1) a tag, or in an empty block (0).</summary>
		internal class Stop {
			public XmlNode Node;
			public int Offset;
			public Line Line;
			public int X;
		}

		/// <summary>The extent of a block element.</summary>
		internal class Block {
			public XmlElement Element;
			public int Left;
			public int Top;
			public int Bottom;
		}

		#endregion
		#region Building

		class Builder {
			readonly BoxLayout mLayout;
			readonly Page mPage;
			readonly Font mBaseFont;
			readonly SpellChecker mChecker;
			readonly List<Run> mAtoms = new List<Run>();
			readonly int mLeft;
			readonly int mRight;
			int mY;

			public Builder(BoxLayout layout, Page page, int width, Font baseFont, SpellChecker checker) {
				mLayout = layout;
				mPage = page;
				mBaseFont = baseFont;
				// Spell checking stays off when the settings disable it, even if a checker is
				// passed.
				mChecker = layout.Settings.SpellCheck ? checker : null;
				// Text starts after the margin plus the marker column when markers are shown.
				mLeft = Margin + (layout.Settings.ShowMarkers ? layout.Settings.MarkerWidth : 0);
				// The line keeps at least 20 pixels: width 10 without markers gives mLeft 4 and
				// mRight max(24, 6) = 24.
				mRight = Math.Max(mLeft + 20, width - Margin);
				page.Width = width;
				// Numbering happens before any layout, so Order also covers nodes that are never
				// displayed.
				Number(layout.Owner.RootNode);
			}

			void Number(XmlNode node) {
				// Preorder numbering, so a parent's index is lower than its children's.
				mPage.Order[node] = mPage.Order.Count;
				foreach (XmlNode child in node.ChildNodes)
					Number(child);
			}

			Font GetFont(FontStyle style, float scale) {
				// One font per distinct style and scale pair, with keys such as "Regular/1".
				string key = style + "/" + scale;
				Font font;
				if (!mPage.Fonts.TryGetValue(key, out font))
					mPage.Fonts[key] = font = new Font(mBaseFont.FontFamily, mBaseFont.Size * scale * mLayout.Settings.ScaleFont, style);
				return font;
			}

			public void Block(XmlElement element, FontStyle style, float scale) {
				// The line count before the children reveals a block that produced no lines.
				int lines = mPage.Lines.Count;
				// Left is 0 without markers and the marker width with them.
				Block block = new Block { Element = element, Left = mLeft - Margin, Top = mY };
				mPage.Blocks.Add(block);
				// Styles accumulate: the element's style is ORed onto the inherited one, and its
				// scale multiplies the inherited scale.
				Children(element, style | mLayout.Stylesheet.GetFontStyle(element), scale * mLayout.Stylesheet.GetFontScale(element));
				Flush();
				// An empty block still gets one line in the inherited font's height and a stop at
				// offset 0, so the caret can enter it.
				if (mPage.Lines.Count == lines) {
					Line empty = NewLine();
					empty.Height = GetFont(style, scale).Height;
					mY += empty.Height;
					AddStop(element, 0, empty, mLeft);
				}
				block.Bottom = mY;
				// A margin gap follows each block; Height is updated after every block, so it ends
				// at the last bottom plus the margin.
				mY += Margin;
				mPage.Height = mY;
			}

			void Children(XmlNode parent, FontStyle style, float scale) {
				foreach (XmlNode child in parent.ChildNodes) {
					XmlElement e = child as XmlElement;
					if (e == null) {
						// Comments, processing instructions and other non-text nodes are skipped.
						if (child is XmlText || child is XmlCDataSection || child is XmlWhitespace || child is XmlSignificantWhitespace)
							AddText(child, GetFont(style, scale));
						continue;
					}
					switch (mLayout.GetDisplay(e)) {
						case BoxStylesheet.Display.Block:
							// A nested block ends the current paragraph: pending atoms become
							// lines before it.
							Flush();
							Block(e, style, scale);
							break;
						case BoxStylesheet.Display.Tag:
							AddTag(e, GetFont(style, scale * 0.8f));
							break;
						case BoxStylesheet.Display.Break:
							mAtoms.Add(new Run { Node = e, IsBreak = true, Font = GetFont(style, scale) });
							break;
						case BoxStylesheet.Display.Inline:
							// Inline elements add no run of their own; their content joins the
							// current paragraph with their style and scale applied.
							Children(e, style | mLayout.Stylesheet.GetFontStyle(e), scale * mLayout.Stylesheet.GetFontScale(e));
							break;
					}
				}
			}

			void AddText(XmlNode node, Font font) {
				// Every shown text node is listed, even one made only of white space that yields
				// no runs.
				mPage.TextNodes.Add(node);
				string s = node.Value;
				int i = 0;
				while (i < s.Length) {
					// White space makes no run; it only marks the previous atom, which may be a
					// tag or belong to an earlier node, as followed by a space.
					if (char.IsWhiteSpace(s[i])) {
						while (i < s.Length && char.IsWhiteSpace(s[i]))
							i++;
						if (mAtoms.Count > 0) {
							Run last = mAtoms[mAtoms.Count - 1];
							last.SpaceAfter = true;
							// For "ab  " the run "ab" gets SpaceEnd 4; this is set only when the
							// space ends this same node.
							if (i == s.Length && last.Node == node)
								last.SpaceEnd = i;
						}
						continue;
					}
					int start = i;
					while (i < s.Length && !char.IsWhiteSpace(s[i]))
						i++;
					// Start and Length index into the node's value, so stops map back to text
					// offsets.
					Run run = new Run { Node = node, Start = start, Length = i - start, Text = s.Substring(start, i - start), Font = font };
					run.Width = Measure(run.Text, font);
					if (mChecker != null) {
						// Only the first word-like match in the run is checked, at its offset in
						// the node: "(hello)," checks "hello" at Start + 1.
						Match m = smWord.Match(run.Text);
						if (m.Success)
							run.Error = mChecker.Check(m.Value, start + m.Index);
					}
					mAtoms.Add(run);
				}
			}

			void AddTag(XmlElement e, Font font) {
				// The label is the trimmed text or else the element name; a label over 20
				// characters is cut to 19 plus an ellipsis.
				string label = e.InnerText.Trim();
				if (label.Length == 0)
					label = e.LocalName;
				if (label.Length > 20)
					label = label.Substring(0, 19) + "\u2026";
				// A hidden tag stays as a zero-width run so it still gets caret stops; a shown
				// label gets 6 extra pixels.
				bool show = mLayout.Settings.ShowTags && !(mLayout.Settings.ShowInnerTagsOnly && IsOuter(e));
				mAtoms.Add(new Run { Node = e, IsTag = true, Text = label, Font = font, Width = show ? Measure(label, font) + 6 : 0 });
			}

			bool IsOuter(XmlElement tag) {
				// A tag is outer when all siblings on one side are tags or blank text, as at the
				// start or end of its parent's content.
				return Blank(tag.PreviousSibling, n => n.PreviousSibling) || Blank(tag.NextSibling, n => n.NextSibling);
			}

			bool Blank(XmlNode node, Func<XmlNode, XmlNode> next) {
				for (; node != null; node = next(node)) {
					XmlElement e = node as XmlElement;
					// An element counts as blank only when it also displays as a tag; other nodes
					// count when their value is null or white space.
					if (e != null ? mLayout.GetDisplay(e) != BoxStylesheet.Display.Tag : node.Value != null && node.Value.Trim().Length > 0)
						return false;
				}
				return true;
			}

			Line NewLine() {
				Line line = new Line { Y = mY };
				mPage.Lines.Add(line);
				return line;
			}

			void Flush() {
				if (mAtoms.Count == 0)
					return;
				Line line = NewLine();
				// The break element that began the current line, so an empty line after it can
				// take a caret stop.
				XmlNode lineBreak = null;
				int x = mLeft;
				foreach (Run atom in mAtoms) {
					if (atom.IsBreak) {
						EndLine(line, atom.Font, lineBreak);
						line = NewLine();
						lineBreak = atom.Node;
						x = mLeft;
						continue;
					}
					// Wrapping needs a run already on the line, so a word wider than the view is
					// placed anyway and overflows.
					if (mLayout.Settings.WordWrap && x + atom.Width > mRight && line.Runs.Count > 0) {
						EndLine(line, atom.Font, lineBreak);
						line = NewLine();
						lineBreak = null;
						x = mLeft;
					}
					atom.X = x;
					line.Runs.Add(atom);
					// The gap is one space in the atom's font, however many white-space characters
					// the source had.
					x += atom.Width + (atom.SpaceAfter ? Measure(" ", atom.Font) : 0);
				}
				// If the last line is empty, as after a trailing break, it takes the height of the
				// break's font.
				EndLine(line, mAtoms[mAtoms.Count - 1].Font, lineBreak);
				mAtoms.Clear();
			}

			/// <summary>Sizes line and adds its caret stops; an empty line after a line break gets a stop after the break.</summary>
			void EndLine(Line line, Font font, XmlNode lineBreak) {
				// The tallest run's font sets the height of a line.
				line.Height = line.Runs.Count == 0 ? font.Height : line.Runs.Max(r => r.Font.Height);
				mY += line.Height;
				if (line.Runs.Count == 0)
					AddStop(lineBreak, 1, line, mLeft);
				foreach (Run run in line.Runs) {
					if (run.IsTag) {
						AddStop(run.Node, 0, line, run.X);
						AddStop(run.Node, 1, line, run.X + run.Width);
						continue;
					}
					// One stop per character boundary, measured from the run's start; a
					// three-letter word gives four stops.
					for (int k = 0; k <= run.Length; k++)
						AddStop(run.Node, run.Start + k, line, run.X + Measure(run.Text.Substring(0, k), run.Font));
					if (run.SpaceEnd > 0)
						AddStop(run.Node, run.SpaceEnd, line, run.X + run.Width + Measure(" ", run.Font));
				}
			}

			void AddStop(XmlNode node, int offset, Line line, int x) {
				// A null node, as on an empty line not started by a break, adds no stop.
				if (node == null)
					return;
				Stop last = mPage.Stops.Count == 0 ? null : mPage.Stops[mPage.Stops.Count - 1];
				// A stop at the previous stop's line and x is dropped, so a zero-width hidden tag
				// next to a word leaves one caret position, the first one added.
				if (last != null && last.Line == line && last.X == x)
					return;
				mPage.Stops.Add(new Stop { Node = node, Offset = offset, Line = line, X = x });
			}

			static int Measure(string text, Font font) {
				// Empty text measures 0 without calling the renderer.
				return text.Length == 0 ? 0 : TextRenderer.MeasureText(text, font, Size.Empty, Flags).Width;
			}
		}

		#endregion
	}
}
