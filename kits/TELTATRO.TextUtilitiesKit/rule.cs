using System.Xml.Serialization;

namespace TELTATRO.TextUtilitiesKit {
	/// <summary>
	/// An SRX rule: a break (or an exception, no break) where the text before matches beforebreak and the text after matches afterbreak.
	/// </summary>
	public class rule {
		/// <summary>The pattern that the text before the position must end with.</summary>
		[XmlElement("beforebreak")]
		public beforebreak beforebreak { get; set; }

		/// <summary>The pattern that the text after the position must start with.</summary>
		[XmlElement("afterbreak")]
		public afterbreak afterbreak { get; set; }

		/// <summary>Whether the rule breaks (yes) or prevents a break (no).</summary>
		[XmlAttribute("break")]
		public ruleBreak @break { get; set; }

		/// <summary>Whether the break attribute is written.</summary>
		[XmlIgnore]
		public bool breakSpecified { get; set; }
	}
}
