namespace TELTATRO.LingoProjectKit {
	/// <summary>
	/// File tags: a long tag is "set.name", the tag set (or tag type) and the tag's name.
	/// </summary>
	public static class FileTagSetFile {
		/// <summary>The long tag of name in set.</summary>
		public static string FormatLongFileTag(string set, string name) {
			return set + "." + name;
		}

		/// <summary>Splits a long tag at its first dot into set and name (set is empty when there is no dot).</summary>
		public static void SplitLongFileTag(string tag, ref string set, ref string name) {
			int dot = tag.IndexOf('.');
			set = dot < 0 ? string.Empty : tag.Substring(0, dot);
			name = tag.Substring(dot + 1);
		}
	}
}
