using System.Linq;

namespace TELTATRO.CoreKit {
	/// <summary>
	/// Text layout helpers.
	/// </summary>
	public static class StringHelpers {
		/// <summary>text with each non-empty line indented by indent spaces.</summary>
		public static string Indent(string text, int indent) {
			if (indent <= 0 || string.IsNullOrEmpty(text)) return text;
			string pad = new string(' ', indent);
			return string.Join("\n", text.Split('\n').Select(l => l.Length == 0 ? l : pad + l));
		}
	}
}
