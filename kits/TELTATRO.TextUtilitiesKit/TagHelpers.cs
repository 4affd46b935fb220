using System.Text.RegularExpressions;

namespace TELTATRO.TextUtilitiesKit {
	/// <summary>
	/// The marker characters that stand for tags in a comparison string.
	/// </summary>
	public static class TagHelpers {
		/// <summary>Marks an opening tag.</summary>
		public const string StartMarker = "\uE101";

		/// <summary>Marks a closing tag.</summary>
		public const string EndMarker = "\uE102";

		internal const string EmptyMarker = "\uE103";

		/// <summary>All marker characters, for use inside a regex character class.</summary>
		public const string Markers = StartMarker + EndMarker + EmptyMarker;

		/// <summary>Matches one marker character.</summary>
		public static readonly Regex TokenRegex = new Regex("[" + Markers + "]", RegexOptions.Compiled);

		internal static string MarkerFor(TagType type) {
			switch (type) {
				case TagType.Opening:
				case TagType.ForceStart:
					return StartMarker;
				case TagType.Closing:
				case TagType.Isolated:
					return EndMarker;
				default:
					return EmptyMarker;
			}
		}

		internal static string Escape(string text) {
			return text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
		}

		internal static string EscapeAttribute(string value) {
			return Escape(value).Replace("\"", "&quot;");
		}
	}
}
