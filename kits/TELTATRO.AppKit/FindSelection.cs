using TELTATRO.XmlTextKit;

namespace TELTATRO.AppKit {
	/// <summary>
	/// Where a find matched: the text found, its range and what may be done with it.
	/// </summary>
	public class FindSelection {
		/// <summary>The text found.</summary>
		public string Phrase { get; set; }

		/// <summary>The length of the match.</summary>
		public int Length { get; set; }

		/// <summary>The match as a range of node paths.</summary>
		public XmlNodeRange NodeRange { get; set; }

		/// <summary>The match as a range of document positions.</summary>
		public XmlPositionRange NodePositionRange { get; set; }

		/// <summary>Whether the match may be replaced.</summary>
		public bool CanReplace { get; set; }

		/// <summary>Whether the holder can search whole files.</summary>
		public bool SupportsFullTextSearch { get; set; }

		/// <summary>The column holding the match ("Source" or "Target").</summary>
		public string ColumnName { get; set; }

		/// <summary>The index of the element (segment) holding the match.</summary>
		public int Element { get; set; }

		/// <summary>A copy of this selection.</summary>
		public FindSelection Clone() {
			return (FindSelection)MemberwiseClone();
		}
	}
}
