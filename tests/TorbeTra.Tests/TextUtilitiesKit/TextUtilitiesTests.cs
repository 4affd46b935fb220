using System.Linq;
using TELTATRO.TextUtilitiesKit;
using Xunit;

namespace TorbeTra.Tests.TextUtilitiesKit {
	/// <summary>
	/// Segmentation by the shipped SRX rules, and inline tags carried through tokenized strings.
	/// </summary>
	public class TextUtilitiesTests {
		[Fact]
		public void ShippedRulesSplitSentencesButNotAbbreviations() {
			// Clearing the shared rules makes the splitter read the shipped rules, not rules left
			// by an earlier test.
			SegmentSplitter.ClearSharedRules();
			string text = "Open the file, e.g. the manual. Then save it! done? Close it.";

			var segments = new SegmentSplitter("en-US").Split(text);

			// "e.g." does not split, and neither does "!" before the lowercase "done". Each
			// trailing space stays with the segment before it.
			Assert.Equal(new[] { "Open the file, e.g. the manual. ", "Then save it! done? ", "Close it." }, segments);
			// Joining the segments must give back the exact input, so no characters are dropped or
			// added.
			Assert.Equal(text, string.Concat(segments));
		}

		[Fact]
		public void InlineTagsSurviveXliffAndTmxRoundTrips() {
			// The string holds a bpt/ept pair around "Save" and a ph tag, plus an escaped
			// ampersand. Together these are the three tags counted below.
			string xliff = "Click <bpt id=\"1\">&lt;b&gt;</bpt>Save<ept id=\"1\">&lt;/b&gt;</ept> &amp; <ph id=\"2\">&lt;br/&gt;</ph>go";

			TokenizedString s = TokenizedString.CreateFromXliff(xliff);
			TokenizedString fromTmx = TokenizedString.CreateFromTmx(s.TmxString);

			Assert.Equal("Click Save & go", s.DisplayString);
			Assert.Equal(3, s.Tags.Count);
			Assert.Equal(xliff, s.XliffString);
			// Converting to TMX and back must give a string equal to the original, tags included.
			Assert.Equal(s, fromTmx);
			Assert.True(s.MatchesTagsWith(fromTmx));
			Assert.False(s.MatchesTagsWith(TokenizedString.CreateFromXliff("Click Save")));
		}
	}
}
