using System;
using System.Text.RegularExpressions;
using System.Windows.Documents;

namespace TELTATRO.LingoEditorKit
{
	/// <summary>
	/// Finds and replaces text in a flow document (a segment text box), run by run, from <see cref="CurrentPosition"/> on.
	/// </summary>
	public class FindAndReplaceManager
	{
		private readonly FlowDocument mDocument;

		/// <summary>A search of document from its start.</summary>
		public FindAndReplaceManager(FlowDocument document)
		{
			mDocument = document;
			CurrentPosition = document.ContentStart;
		}

		/// <summary>Where the next search starts; after a match, its end.</summary>
		public TextPointer CurrentPosition { get; set; }

		/// <summary>The next match of phrase (a regular expression when regex is set), or null.</summary>
		public TextRange FindNext(bool regex, string phrase, FindOptions options)
		{
			// Without regex set the phrase is escaped, so characters such as "." or "*" match only
			// themselves.
			return Search(MakeRegex(regex ? phrase : Regex.Escape(phrase), options));
		}

		/// <summary>The next match of regex (with options applied), or null.</summary>
		public TextRange FindNext(Regex regex, string phrase, FindOptions options)
		{
			// The pattern is rebuilt from its text, so options given when regex was constructed
			// are dropped and only options apply.
			return Search(MakeRegex(regex.ToString(), options));
		}

		/// <summary>Replaces the next match of phrase with replacement; returns the replaced range, or null when there is no match.</summary>
		public TextRange Replace(bool regex, string phrase, string replacement, FindOptions options)
		{
			Regex r = MakeRegex(regex ? phrase : Regex.Escape(phrase), options);
			TextRange range = Search(r);
			if (range != null)
				range.Text = regex ? r.Replace(range.Text, replacement) : replacement;
			return range;
		}

		/// <summary>Replaces every match of phrase from the start, calling replaced with each replaced range; returns their number.</summary>
		public int ReplaceAll(bool regex, string phrase, string replacement, FindOptions options, Action<TextRange> replaced)
		{
			CurrentPosition = mDocument.ContentStart;
			int count = 0;
			TextRange range;
			while ((range = Replace(regex, phrase, replacement, options)) != null)
			{
				// Carry on after the new text, so a replacement that still contains the phrase is
				// not found again.
				CurrentPosition = range.End;
				replaced(range);
				count++;
			}
			return count;
		}

		private static Regex MakeRegex(string pattern, FindOptions options)
		{
			if ((options & FindOptions.MatchWholeWord) != 0)
				pattern = @"\b(?:" + pattern + @")\b";
			return new Regex(pattern, (options & FindOptions.MatchCase) != 0 ? RegexOptions.None : RegexOptions.IgnoreCase);
		}

		private TextRange Search(Regex regex)
		{
			TextPointer p = CurrentPosition ?? mDocument.ContentStart;
			// Each run is searched on its own, so a match that crosses a formatting boundary is
			// never found.
			while (p != null && p.CompareTo(mDocument.ContentEnd) < 0)
			{
				if (p.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.Text)
				{
					Match m = regex.Match(p.GetTextInRun(LogicalDirection.Forward));
					// Empty matches are skipped: they would leave CurrentPosition where it was,
					// and ReplaceAll would never end.
					if (m.Success && m.Length > 0)
					{
						// Inside a text run each character is one symbol, so the match index is
						// also the offset from p.
						TextPointer start = p.GetPositionAtOffset(m.Index);
						TextPointer end = start.GetPositionAtOffset(m.Length);
						CurrentPosition = end;
						return new TextRange(start, end);
					}
				}
				p = p.GetNextContextPosition(LogicalDirection.Forward);
			}
			return null;
		}
	}
}
