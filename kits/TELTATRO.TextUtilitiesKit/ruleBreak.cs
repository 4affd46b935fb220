using System.Xml.Serialization;

namespace TELTATRO.TextUtilitiesKit {
	/// <summary>
	/// The break attribute of an SRX rule.
	/// </summary>
	public enum ruleBreak {
		/// <summary>A break.</summary>
		yes,
		/// <summary>An exception: no break.</summary>
		no,
		/// <summary>Same as yes.</summary>
		[XmlIgnore]
		include = yes,
		/// <summary>Same as no.</summary>
		[XmlIgnore]
		exclude = no
	}
}
