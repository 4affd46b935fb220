using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using TELTATRO.TextUtilitiesKit;

namespace TELTATRO.LingoEditorKit
{
	/// <summary>
	/// Shows formatting tags (bold, italic, colours...) as formatting instead of tag markers: reads the tags of a
	/// tokenized string in order, keeps the style of each formatting pair and formats runs with the pairs open around them.
	/// </summary>
	public class InlineWYSIWYG
	{
		/// <summary>
		/// Finds the element name in the raw tag text when the token has no name, e.g. "&lt;/
		/// b&gt;" gives "b".
		/// </summary>
		private static readonly Regex smName = new Regex(@"^<\s*/?\s*([A-Za-z][\w:.-]*)");
		private static readonly Regex smStyle = new Regex(@"\bstyle\s*=\s*[""']([^""']*)[""']", RegexOptions.IgnoreCase);
		private static readonly Regex smColor = new Regex(@"\bcolor\s*=\s*[""']?([^""'\s>]+)", RegexOptions.IgnoreCase);
		/// <summary>
		/// Takes integer components only; a component over 255 makes byte.Parse throw, and ToColor
		/// returns null.
		/// </summary>
		private static readonly Regex smRgb = new Regex(@"^rgb\(\s*(\d+)\s*,\s*(\d+)\s*,\s*(\d+)\s*\)$", RegexOptions.IgnoreCase);
		/// <summary>
		/// Only pt, px or no unit; "1.2em" does not match and gives no size.
		/// </summary>
		private static readonly Regex smSize = new Regex(@"^([\d.]+)\s*(pt|px)?$", RegexOptions.IgnoreCase);

		/// <summary>The styles of the formatting pairs met, by tag ID.</summary>
		public InlineWYSIWYGTagStyles mCurrentTags = new InlineWYSIWYGTagStyles();

		/// <summary>The IDs of the formatting pairs open at the current place, outermost first.</summary>
		public List<int> mActiveStyles = new List<int>();

		/// <summary>
		/// Whether tag index of ts is a formatting tag (shown as formatting); an opening one becomes active, a closing one ends its pair.
		/// </summary>
		public bool IdentifyWYSIWYG(ITokenizedString ts, int index)
		{
			ITagToken tag = ts.Tags[index];
			if (tag.Type == TagType.Opening)
			{
				List<KeyValuePair<InlineWYSIWYGTags, string>> own = GetFormatting(tag);
				if (own.Count == 0)
					return false;
				// A pair's style is made at its first opening, from the styles of the pairs open
				// around it at that moment.
				if (!mCurrentTags.Contains(tag.ID))
					mCurrentTags.Add(new InlineWYSIWYGTagStyle(tag.ID, mActiveStyles.Select(id => mCurrentTags[id]), own));
				// Removing first keeps each ID once and makes a reopened pair the innermost.
				mActiveStyles.Remove(tag.ID);
				mActiveStyles.Add(tag.ID);
				return true;
			}
			if (tag.Type == TagType.Closing)
				return mActiveStyles.Remove(tag.ID) | mCurrentTags.Contains(tag.ID) || GetFormatting(tag).Count > 0;
			return false;
		}

		/// <summary>Formats run as the active pairs ask.</summary>
		public void ApplyCurrentTags(Inline run)
		{
			// Outermost first, so an inner pair wins where both set a property, e.g. nested font
			// sizes.
			foreach (int id in mActiveStyles)
			{
				InlineWYSIWYGTagStyle style = mCurrentTags[id];
				if (style != null)
					Format(style, run.SetValue);
			}
		}

		/// <summary>Formats the text of selection in style.</summary>
		public void ApplyTagsSelection(TextRange selection, InlineWYSIWYGTagStyle style)
		{
			Format(style, selection.ApplyPropertyValue);
		}

		private static void Format(InlineWYSIWYGTagStyle style, Action<DependencyProperty, object> set)
		{
			for (int i = 0; i < style.Count; i++)
			{
				InlineWYSIWYGTags tag = style.AppliedTag(i);
				string value = style.AppliedValue(tag);
				switch (tag)
				{
					case InlineWYSIWYGTags.Bold:
						set(TextElement.FontWeightProperty, FontWeights.Bold);
						break;
					case InlineWYSIWYGTags.Italic:
						set(TextElement.FontStyleProperty, FontStyles.Italic);
						break;
					case InlineWYSIWYGTags.Underline:
						set(Inline.TextDecorationsProperty, TextDecorations.Underline);
						break;
					case InlineWYSIWYGTags.Superscript:
						set(Inline.BaselineAlignmentProperty, BaselineAlignment.Superscript);
						break;
					case InlineWYSIWYGTags.Subscript:
						set(Inline.BaselineAlignmentProperty, BaselineAlignment.Subscript);
						break;
					case InlineWYSIWYGTags.Foreground:
						set(TextElement.ForegroundProperty, new BrushConverter().ConvertFromString(value));
						break;
					case InlineWYSIWYGTags.Background:
						set(TextElement.BackgroundProperty, new BrushConverter().ConvertFromString(value));
						break;
					case InlineWYSIWYGTags.FontSize:
						set(TextElement.FontSizeProperty, double.Parse(value));
						break;
				}
			}
		}

		// The formatting a tag's element gives (with the colour or size value); empty for other tags.
		private static List<KeyValuePair<InlineWYSIWYGTags, string>> GetFormatting(ITagToken tag)
		{
			var result = new List<KeyValuePair<InlineWYSIWYGTags, string>>();
			string content = tag.Content ?? "";
			string name = tag.Name;
			if (string.IsNullOrEmpty(name))
			{
				Match m = smName.Match(content);
				name = m.Success ? m.Groups[1].Value : "";
			}
			// Unknown elements give an empty list, so their tags stay markers.
			switch (name.ToLowerInvariant())
			{
				case "b":
				case "strong":
					Add(result, InlineWYSIWYGTags.Bold, null);
					break;
				case "i":
				case "em":
					Add(result, InlineWYSIWYGTags.Italic, null);
					break;
				case "u":
					Add(result, InlineWYSIWYGTags.Underline, null);
					break;
				case "sup":
					Add(result, InlineWYSIWYGTags.Superscript, null);
					break;
				case "sub":
					Add(result, InlineWYSIWYGTags.Subscript, null);
					break;
				case "font":
					Match color = smColor.Match(content);
					if (color.Success)
						Add(result, InlineWYSIWYGTags.Foreground, ToColor(color.Groups[1].Value));
					// A font element may give Foreground twice, from its color attribute and from
					// its style.
					AddStyle(result, content);
					break;
				case "span":
					AddStyle(result, content);
					break;
			}
			return result;
		}

		// The CSS declarations of the style attribute that have a WYSIWYG form.
		private static void AddStyle(List<KeyValuePair<InlineWYSIWYGTags, string>> result, string content)
		{
			Match style = smStyle.Match(content);
			if (!style.Success)
				return;
			// A trailing ";" yields a piece without a colon, which is skipped.
			foreach (string declaration in style.Groups[1].Value.Split(';'))
			{
				int colon = declaration.IndexOf(':');
				if (colon < 0)
					continue;
				string property = declaration.Substring(0, colon).Trim().ToLowerInvariant();
				string value = declaration.Substring(colon + 1).Trim();
				switch (property)
				{
					case "color":
						Add(result, InlineWYSIWYGTags.Foreground, ToColor(value));
						break;
					case "background":
					case "background-color":
						Add(result, InlineWYSIWYGTags.Background, ToColor(value));
						break;
					case "font-size":
						Add(result, InlineWYSIWYGTags.FontSize, ToSize(value));
						break;
					case "font-weight":
						// Values are compared as written, so "Bold" or "Italic" in capitals add
						// nothing.
						if (value == "bold" || value == "bolder" || value == "700")
							Add(result, InlineWYSIWYGTags.Bold, null);
						break;
					case "font-style":
						if (value == "italic" || value == "oblique")
							Add(result, InlineWYSIWYGTags.Italic, null);
						break;
					case "text-decoration":
						if (value.Contains("underline"))
							Add(result, InlineWYSIWYGTags.Underline, null);
						break;
					case "vertical-align":
						if (value == "super")
							Add(result, InlineWYSIWYGTags.Superscript, null);
						else if (value == "sub")
							Add(result, InlineWYSIWYGTags.Subscript, null);
						break;
				}
			}
		}

		private static void Add(List<KeyValuePair<InlineWYSIWYGTags, string>> result, InlineWYSIWYGTags tag, string value)
		{
			bool needsValue = tag == InlineWYSIWYGTags.Foreground || tag == InlineWYSIWYGTags.Background || tag == InlineWYSIWYGTags.FontSize;
			// A colour or size that could not be read arrives as null and adds nothing.
			if (!needsValue || value != null)
				result.Add(new KeyValuePair<InlineWYSIWYGTags, string>(tag, value));
		}

		// A CSS colour as #RRGGBB, or null when it is not one.
		private static string ToColor(string css)
		{
			Match rgb = smRgb.Match(css);
			try
			{
				Color c = rgb.Success
					? Color.FromRgb(byte.Parse(rgb.Groups[1].Value), byte.Parse(rgb.Groups[2].Value), byte.Parse(rgb.Groups[3].Value))
					: (Color)ColorConverter.ConvertFromString(css);
				// Alpha is dropped, e.g. rgb(255, 0, 0) and "red" both give "#FF0000".
				return string.Format("#{0:X2}{1:X2}{2:X2}", c.R, c.G, c.B);
			}
			catch (FormatException)
			{
				return null;
			}
			catch (OverflowException)
			{
				return null;
			}
		}

		// A CSS font size (pt, px or a plain number) in device-independent pixels, or null.
		private static string ToSize(string css)
		{
			Match m = smSize.Match(css);
			double size;
			// CSS numbers use ".", hence the invariant culture.
			if (!m.Success || !double.TryParse(m.Groups[1].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out size))
				return null;
			if (m.Groups[2].Value.Equals("pt", StringComparison.OrdinalIgnoreCase))
				size = size * 96 / 72;
			return size.ToString();
		}
	}
}
