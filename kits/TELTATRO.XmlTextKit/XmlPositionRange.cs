namespace TELTATRO.XmlTextKit {
	/// <summary>Where a find match lies as text positions of a document; a new one is empty (the match has no position in a document).</summary>
	public class XmlPositionRange {
	}
}
