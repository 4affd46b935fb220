using System;

namespace TELTATRO.CoreKit {
	/// <summary>
	/// Base of a kit's localized strings. A string is looked up by the kit's type and its id;
	/// no translations are shipped, so every lookup gives the source-language text s.
	/// </summary>
	public abstract class StringManager {
		/// <summary>String id of owner in the user's language.</summary>
		public static string Get(Type owner, int id, string s) {
			return s;
		}

		/// <summary>String id of owner in the first of languages that has it.</summary>
		public static string Get(StringList languages, Type owner, int id, string s) {
			return s;
		}

		/// <summary>String id of owner in the source language.</summary>
		public static string GetSL(Type owner, int id, string s) {
			return s;
		}
	}
}
