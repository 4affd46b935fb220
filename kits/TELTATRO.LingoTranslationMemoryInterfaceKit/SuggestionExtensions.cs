using System;
using System.Collections.Generic;
using System.Linq;

namespace TELTATRO.LingoTranslationMemoryInterfaceKit {
	/// <summary>Helpers for lists of suggestions.</summary>
	public static class SuggestionExtensions {
		/// <summary>Whether source has an item that equals says is the same as value.</summary>
		public static bool Contains<T>(this IEnumerable<T> source, T value, Func<T, T, bool> equals) {
			return source.Any(item => equals(item, value));
		}
	}
}
