using System;

namespace TELTATRO.CoreKit {
	/// <summary>
	/// String helpers.
	/// </summary>
	public static class StringExtensions {
		/// <summary>Whether value occurs in s, ignoring case.</summary>
		public static bool ContainsIgnoreCase(this string s, string value) {
			return s.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0;
		}
	}
}
