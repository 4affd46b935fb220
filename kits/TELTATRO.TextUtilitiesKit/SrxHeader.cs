using System.Xml.Serialization;

namespace TELTATRO.TextUtilitiesKit {
	/// <summary>
	/// The header of an SRX file.
	/// </summary>
	public class SrxHeader {
		/// <summary>"yes" if text in sub-flows is segmented.</summary>
		[XmlAttribute("segmentsubflows")]
		public string SegmentSubflows { get; set; } = "yes";

		/// <summary>"yes" if the rules of every matching language map apply, in order; "no" if only the first's.</summary>
		[XmlAttribute("cascade")]
		public string Cascade { get; set; } = "yes";
	}
}
