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
	}
}
