using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace TELTATRO.XmlKit {
	/// <summary>
	/// The known languages (from the system cultures), ordered and looked up by code (case-insensitive).
	/// </summary>
	public class XmlLanguageManager : IEnumerable<XmlLanguage> {
		private readonly SortedDictionary<string, XmlLanguage> mLanguages = new SortedDictionary<string, XmlLanguage>(StringComparer.OrdinalIgnoreCase);

		private XmlLanguageManager() {
			foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.AllCultures)) {
				if (culture.Name.Length > 0) {
					mLanguages[culture.Name] = new XmlLanguage(culture.Name, culture.EnglishName, culture.TextInfo.IsRightToLeft);
				}
			}
		}

		/// <summary>The shared instance.</summary>
		public static XmlLanguageManager Shared { get; } = new XmlLanguageManager();

		/// <summary>The language with the code, or null if unknown.</summary>
		public XmlLanguage this[string code] {
			get { return code != null && mLanguages.TryGetValue(code, out XmlLanguage language) ? language : null; }
		}

		/// <summary>All languages (for data binding).</summary>
		public IEnumerable<XmlLanguage> Values {
			get { return mLanguages.Values; }
		}

		/// <summary>The display name of the code, or the code if unknown.</summary>
		public string GetName(string code) {
			XmlLanguage language = this[code];
			return language == null ? code : language.Language;
		}

		/// <summary>The display name with the code, as in "German (Germany) [de-DE]", or the code if unknown.</summary>
		public string GetFullName(string code) {
			XmlLanguage language = this[code];
			return language == null ? code : string.Format("{0} [{1}]", language.Language, language.Code);
		}

		/// <inheritdoc/>
		public IEnumerator<XmlLanguage> GetEnumerator() {
			return mLanguages.Values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}
	}
}
