using System;
using System.Collections.Generic;
using System.Linq;

namespace TELTATRO.CoreKit {
	/// <summary>
	/// A list of strings that is written and read as one text, joined by its separator.
	/// </summary>
	public class StringList : List<string> {
		private char mSeparator = ';';

		/// <summary>An empty list joined by ';'.</summary>
		public StringList() { }

		/// <summary>An empty list joined by separator.</summary>
		public StringList(char separator) {
			mSeparator = separator;
		}

		/// <summary>The non-empty parts of text, split at separator.</summary>
		public StringList(string text, char separator) : base((text ?? "").Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries)) {
			mSeparator = separator;
		}

		/// <summary>A list of items joined by ';'.</summary>
		public StringList(IEnumerable<string> items) : base(items) { }

		/// <summary>Whether the list holds value, ignoring case.</summary>
		public bool ContainsNoCase(string value) {
			return Exists(s => string.Equals(s, value, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>Adds value unless the list holds it.</summary>
		public void AddUnique(string value) {
			if (!Contains(value)) Add(value);
		}

		/// <summary>Removes every occurrence of value.</summary>
		public int RemoveAll(string value) {
			return RemoveAll(s => s == value);
		}

		/// <summary>Drops the items after the first count.</summary>
		public void TrimToCount(int count) {
			if (Count > count) RemoveRange(count, Count - count);
		}

		/// <summary>The distinct items that other holds too, in this list's order.</summary>
		public StringList Intersect(IEnumerable<string> other) {
			return new StringList(this.Where(s => other.Contains(s)).Distinct()) { mSeparator = mSeparator };
		}

		/// <summary>The items joined by separator.</summary>
		public string Save(string separator) {
			return string.Join(separator, this);
		}

		/// <summary>The items joined by the separator.</summary>
		public override string ToString() {
			return string.Join(mSeparator.ToString(), this);
		}
	}
}
