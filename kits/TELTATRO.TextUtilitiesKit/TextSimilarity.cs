using System;

namespace TELTATRO.TextUtilitiesKit {
	/// <summary>
	/// How alike two texts are, as fuzzy matching measures it.
	/// </summary>
	public static class TextSimilarity {
		/// <summary>100 less the edit distance of a and b in percent of the longer one (100 for two empty texts).</summary>
		public static double Percent(string a, string b) {
			int longer = Math.Max(a.Length, b.Length);
			if (longer == 0)
				return 100;
			int[] previous = new int[b.Length + 1], current = new int[b.Length + 1];
			for (int j = 0; j <= b.Length; j++)
				previous[j] = j;
			for (int i = 1; i <= a.Length; i++) {
				current[0] = i;
				for (int j = 1; j <= b.Length; j++)
					current[j] = Math.Min(Math.Min(previous[j] + 1, current[j - 1] + 1), previous[j - 1] + (a[i - 1] == b[j - 1] ? 0 : 1));
				int[] swap = previous;
				previous = current;
				current = swap;
			}
			return 100.0 * (longer - previous[b.Length]) / longer;
		}
	}
}
