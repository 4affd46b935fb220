using System.Xml.Serialization;

namespace TELTATRO.TextUtilitiesKit {
	/// <summary>
	/// A named set of SRX rules (element languagerule).
	/// </summary>
	public class LanguageRule {
		/// <summary>The name that language maps refer to.</summary>
		[XmlAttribute("languagerulename")]
		public string LanguageRuleName { get; set; }

		/// <summary>The rules, in order of priority.</summary>
		[XmlElement("rule")]
		public rule[] Rules { get; set; }
	}
}
