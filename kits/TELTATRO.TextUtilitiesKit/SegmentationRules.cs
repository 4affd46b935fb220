using System.Linq;
using System.Xml.Serialization;

using TELTATRO.CoreKit;

namespace TELTATRO.TextUtilitiesKit {
	/// <summary>
	/// An SRX 2.0 file (element srx in the namespace http://www.lisa.org/srx20), read and written by XmlSerializer.
	/// </summary>
	[XmlRoot("srx", Namespace = "http://www.lisa.org/srx20")]
	public class SegmentationRules {
		/// <summary>The SRX version.</summary>
		[XmlAttribute("version")]
		public string Version { get; set; } = "2.0";

		/// <summary>The header.</summary>
		[XmlElement("header")]
		public SrxHeader Header { get; set; } = new SrxHeader();

		/// <summary>The language rules and the map from languages to them.</summary>
		[XmlElement("body")]
		public SrxBody Body { get; set; }

		/// <summary>The rules of the language rule that the rule editor edits: the one named by the setting UserDefinedLanguageName ("UserDefined").</summary>
		public rule[] GetUserDefinedRules() {
			string name = Registry.Shared.GetAttributeString("UserDefinedLanguageName");
			if (string.IsNullOrWhiteSpace(name)) name = "UserDefined";
			LanguageRule languageRule = Body == null || Body.languagerules == null ? null : Body.languagerules.FirstOrDefault(lr => lr.LanguageRuleName == name);
			return languageRule == null || languageRule.Rules == null ? new rule[0] : languageRule.Rules;
		}
	}
}
