using System.Collections.Generic;

namespace TELTATRO.XmlKit {
	/// <summary>
	/// A language as named by an xml:lang code.
	/// </summary>
	public class XmlLanguage {
		internal XmlLanguage(string code, string language, bool isRightToLeft) {
			Code = code;
			Language = language;
			IsRightToLeft = isRightToLeft;
		}

		/// <summary>The code, such as en-US.</summary>
		public string Code { get; }

		/// <summary>The display name, such as English (United States).</summary>
		public string Language { get; }

		/// <summary>Whether the language is written right to left.</summary>
		public bool IsRightToLeft { get; }

		/// <summary>The spelling dictionaries (by name) given to the language besides its installed one.</summary>
		public List<string> SSCEDictionaries { get; } = new List<string>();

		/// <summary>The <see cref="SSCEDictionaries"/> of the neutral language (de for de-DE), or null for a neutral language.</summary>
		public List<string> NeutralParentDictionaries {
			get {
				int dash = Code.IndexOf('-');
				XmlLanguage parent = dash < 0 ? null : XmlLanguageManager.Shared[Code.Substring(0, dash)];
				return parent == null ? null : parent.SSCEDictionaries;
			}
		}
	}
}
