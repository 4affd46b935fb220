namespace TELTATRO.LingoProjectKit {
	/// <summary>
	/// String helpers of the project kit.
	/// </summary>
	public static class ExtensionMethods {
		/// <summary>s with its first letter in upper case ("segmentCount" gives "SegmentCount").</summary>
		public static string Capitalize(this string s) {
			return string.IsNullOrEmpty(s) ? s : char.ToUpperInvariant(s[0]) + s.Substring(1);
		}
	}
}
