using System;

namespace TELTATRO.CoreKit {
	/// <summary>
	/// The path to a property, as a list of tokens: "attribute/TranslationMemory" is the tokens attribute and TranslationMemory.
	/// </summary>
	public class PropertyPath {
		/// <summary>The delimiter of a path's text form.</summary>
		internal const char DefaultDelimiter = '/';

		readonly string[] mTokens;

		/// <summary>The path written as text, tokens separated by '/'.</summary>
		public PropertyPath(string path) : this(path, DefaultDelimiter) {
		}

		/// <summary>The path written as text, tokens separated by delimiter.</summary>
		internal PropertyPath(string path, char delimiter) {
			mTokens = path.Split(delimiter);
		}

		/// <summary>The path made of the given tokens.</summary>
		public PropertyPath(params string[] tokens) {
			mTokens = tokens;
		}

		/// <summary>The tokens.</summary>
		public string[] Tokens {
			get { return mTokens; }
		}

		/// <summary>The number of tokens.</summary>
		public int Count {
			get { return mTokens.Length; }
		}

		/// <summary>The token at index.</summary>
		public string this[int index] {
			get { return mTokens[index]; }
		}

		/// <summary>The last token, or null.</summary>
		public string Last {
			get { return TryGetAt(Count - 1); }
		}

		/// <summary>The token at index, or null when there is none.</summary>
		public string TryGetAt(int index) {
			return index >= 0 && index < Count ? mTokens[index] : null;
		}

		/// <summary>The count tokens from start.</summary>
		public PropertyPath Subpath(int start, int count) {
			string[] tokens = new string[count];
			Array.Copy(mTokens, start, tokens, 0, count);
			return new PropertyPath(tokens);
		}

		/// <summary>The tokens separated by '/'.</summary>
		public override string ToString() {
			return string.Join(DefaultDelimiter.ToString(), mTokens);
		}
	}
}
