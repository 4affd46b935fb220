using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;

using TELTATRO.TextUtilitiesKit;

namespace TELTATRO.XliffKit {
	/// <summary>
	/// The source or target text of a trans-unit, or one of its sentence segments (mrk mtype="seg").
	/// A segment with sub-segments holds no text of its own: its text is theirs joined.
	/// </summary>
	public class Segment {
		/// <summary>Row colour of a context (101%) match.</summary>
		public static readonly Color kContextMatchColor = Color.FromArgb(204, 224, 255);
		/// <summary>Row colour of an exact (100%) match.</summary>
		public static readonly Color kExactMatchColor = Color.FromArgb(214, 245, 214);
		/// <summary>Row colour of a fuzzy match.</summary>
		public static readonly Color kFuzzyMatchColor = Color.FromArgb(255, 240, 200);
		/// <summary>Row colour of a confirmed translation.</summary>
		public static readonly Color kApprovedColor = Color.FromArgb(224, 224, 224);

		private readonly List<Segment> mSegments = new List<Segment>();
		private readonly TranslationUnit mUnit;
		private readonly bool mIsSource;
		private ITokenizedString mText;
		private Segment mParent;

		internal Segment(TranslationUnit unit, bool isSource, ITokenizedString text) {
			mUnit = unit;
			mIsSource = isSource;
			mText = text;
			TUID = unit.Number.ToString(CultureInfo.InvariantCulture);
		}

		#region Properties

		/// <summary>The text and inline tags; setting it drops the sub-segments.</summary>
		public ITokenizedString TokenizedString {
			get {
				if (mSegments.Count == 0) return mText;
				ITokenizedString joined = TextUtilitiesKit.TokenizedString.Empty;
				foreach (Segment s in mSegments) joined.Append(s.TokenizedString);
				return joined;
			}
			set {
				mText = value ?? TextUtilitiesKit.TokenizedString.Empty;
				mSegments.Clear();
			}
		}

		/// <summary>The text without the tags.</summary>
		public string DisplayString {
			get { return TokenizedString.DisplayString; }
		}

		/// <summary>The content as native markup (the tags' own code), as Restore writes it.</summary>
		public string OutputContent {
			get { return Output(null, false); }
		}

		/// <summary>The sentence segments (empty when the text is not divided).</summary>
		public IList<Segment> Segments {
			get { return mSegments.AsReadOnly(); }
		}

		/// <summary>The number (1-based position in the file) of the trans-unit holding the segment.</summary>
		public string TUID { get; set; }

		/// <summary>Where the translation came from and how far it got.</summary>
		public SegmentStatus Status { get; set; }

		/// <summary>The match percentage of the translation memory match the translation came from (101 for a context match), or 0.</summary>
		public double MatchPercent { get; set; }

		/// <summary>Whether the translation is confirmed; clearing it makes a confirmed translation merely translated.</summary>
		public bool Accepted {
			get { return Status == SegmentStatus.Confirmed; }
			set {
				if (value) Status = SegmentStatus.Confirmed;
				else if (Status == SegmentStatus.Confirmed) Status = SegmentStatus.Translated;
			}
		}

		/// <summary>How far the target got: from the status, or from the sub-segments' states.</summary>
		public TargetState State {
			get {
				if (mSegments.Count == 0) return TranslationUnit.StateOf(Status);
				List<TargetState> states = mSegments.Select(s => s.State).Distinct().ToList();
				return states.Count == 1 ? states[0] : TargetState.InProgress;
			}
		}

		/// <summary>The notes of the trans-unit about this side, or null.</summary>
		public string Comment { get; internal set; }

		#endregion

		#region Methods

		/// <summary>
		/// Cuts the segment at position (an index in the comparison string): this segment keeps the text before it,
		/// the returned new segment (placed right after this one in the trans-unit) gets the rest.
		/// Returns null, changing nothing, where a source segment would be left empty.
		/// </summary>
		public Segment Split(int position) {
			ITokenizedString text = TokenizedString;
			if (mIsSource && (position <= 0 || position >= text.Length)) return null;
			position = Math.Max(0, Math.Min(position, text.Length));
			int tagsBefore = TagHelpers.TokenRegex.Matches(text.ComparisonString.Substring(0, position)).Count;
			Segment second = new Segment(mUnit, mIsSource,
				new TokenizedString(text.ComparisonString.Substring(position), text.Tags.Skip(tagsBefore))) { TUID = TUID };
			TokenizedString = new TokenizedString(text.ComparisonString.Substring(0, position), text.Tags.Take(tagsBefore));
			if (mParent == null) {
				mParent = new Segment(mUnit, mIsSource, null) { Status = Status, MatchPercent = MatchPercent, Comment = Comment };
				mParent.mSegments.Add(this);
				mUnit.ReplaceSide(this, mParent);
			}
			second.mParent = mParent;
			mParent.mSegments.Insert(mParent.mSegments.IndexOf(this) + 1, second);
			return second;
		}

		/// <summary>Appends the text of segments to this one and takes them out of their trans-unit.</summary>
		public void Join(IEnumerable<Segment> segments) {
			ITokenizedString text = (ITokenizedString)TokenizedString.Clone();
			foreach (Segment s in segments.ToList()) {
				text.Append(s.TokenizedString);
				if (s.mParent != null) s.mParent.mSegments.Remove(s);
				s.mParent = null;
			}
			TokenizedString = text;
		}

		internal void Add(Segment segment) {
			segment.mParent = this;
			mSegments.Add(segment);
		}

		/// <summary>The content as native markup (or, with plainText, as text); letters are scrambled when random is given.</summary>
		internal string Output(Random random, bool plainText) {
			ITokenizedString text = TokenizedString;
			StringBuilder sb = new StringBuilder();
			int tag = 0, pos = 0;
			foreach (Match m in TagHelpers.TokenRegex.Matches(text.ComparisonString)) {
				sb.Append(Text(text.ComparisonString.Substring(pos, m.Index - pos), random, plainText));
				if (!plainText && tag < text.Tags.Count) sb.Append(text.Tags[tag].Content);
				tag++;
				pos = m.Index + 1;
			}
			return sb.Append(Text(text.ComparisonString.Substring(pos), random, plainText)).ToString();
		}

		/// <summary>text with each letter replaced by a random letter (of the same case where it has one).</summary>
		internal static string Scramble(string text, Random random) {
			char[] chars = text.ToCharArray();
			for (int i = 0; i < chars.Length; i++) {
				if (char.IsLetter(chars[i])) chars[i] = (char)((char.IsUpper(chars[i]) ? 'A' : 'a') + random.Next(26));
			}
			return new string(chars);
		}

		private static string Text(string text, Random random, bool plainText) {
			if (random != null) text = Scramble(text, random);
			return plainText ? text : SecurityElement.Escape(text);
		}

		#endregion
	}
}
