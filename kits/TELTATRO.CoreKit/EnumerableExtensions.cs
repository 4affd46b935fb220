using System;
using System.Collections.Generic;
using System.Linq;

namespace TELTATRO.CoreKit {
	/// <summary>
	/// Sequence helpers.
	/// </summary>
	public static class EnumerableExtensions {
		/// <summary>The items of first, then those of second that equals finds in neither before them.</summary>
		public static IEnumerable<T> Union<T>(this IEnumerable<T> first, IEnumerable<T> second, Func<T, T, bool> equals) {
			List<T> result = new List<T>();
			foreach (T item in first.Concat(second))
				if (!result.Any(r => equals(r, item)))
					result.Add(item);
			return result;
		}
	}
}
