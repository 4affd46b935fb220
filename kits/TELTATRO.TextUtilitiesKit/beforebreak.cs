using System.Collections.Generic;
using System.Xml.Serialization;

namespace TELTATRO.TextUtilitiesKit {
	/// <summary>
	/// The regular expression before a break position.
	/// </summary>
	public class beforebreak {
		/// <summary>The text of the element (the pattern).</summary>
		[XmlText]
		public List<string> Text { get; set; } = new List<string>();
	}
}
