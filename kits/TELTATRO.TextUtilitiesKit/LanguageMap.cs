using System.Xml.Serialization;

namespace TELTATRO.TextUtilitiesKit {
	/// <summary>
	/// Maps language codes matching a pattern to a set of rules (element languagemap).
	/// </summary>
	public class LanguageMap {
		/// <summary>The regular expression a language code must match in full.</summary>
		[XmlAttribute("languagepattern")]
		public string LanguagePattern { get; set; }

		/// <summary>The name of the language rule to apply.</summary>
		[XmlAttribute("languagerulename")]
		public string LanguageRuleName { get; set; }
	}
}
