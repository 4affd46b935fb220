using System.Xml.Serialization;

namespace TELTATRO.TextUtilitiesKit {
	/// <summary>
	/// The body of an SRX file.
	/// </summary>
	public class SrxBody {
		/// <summary>The named sets of rules.</summary>
		[XmlArray("languagerules"), XmlArrayItem("languagerule")]
		public LanguageRule[] languagerules { get; set; }

		/// <summary>The maps from language codes to sets of rules, in order.</summary>
		[XmlArray("maprules"), XmlArrayItem("languagemap")]
		public LanguageMap[] maprules { get; set; }
	}
}
