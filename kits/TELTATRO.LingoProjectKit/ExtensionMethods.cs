using TELTATRO.CatapultProjectKit;
using TELTATRO.CoreKit;

namespace TELTATRO.LingoProjectKit {
	/// <summary>
	/// String and url helpers of the project kit.
	/// </summary>
	public static class ExtensionMethods {
		/// <summary>s with its first letter in upper case ("segmentCount" gives "SegmentCount").</summary>
		public static string Capitalize(this string s) {
			return string.IsNullOrEmpty(s) ? s : char.ToUpperInvariant(s[0]) + s.Substring(1);
		}

		/// <summary>Whether url is of a type that holds index keywords or concepts (topics and snippets).</summary>
		public static bool CouldHaveKeywordsOrConcepts(this IUrl url) {
			return url.HasExtensionIn(CatapultTopicFile.HtmlExtensionList, CatapultSnippetFile.ExtensionList);
		}
	}
}
