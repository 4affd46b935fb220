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

		/// <summary>s as an integer, or defaultValue.</summary>
		public static int GetIntValue(this string s, int defaultValue) {
			return Value.GetIntValue(s, defaultValue);
		}

		/// <summary>s as a format filled with args (see string.Format).</summary>
		public static string Format(this string s, params object[] args) {
			return string.Format(s, args);
		}
	}
}
