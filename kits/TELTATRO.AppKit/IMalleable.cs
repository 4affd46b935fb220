namespace TELTATRO.AppKit {
	/// <summary>
	/// A piece of content that can be split or joined (a segment).
	/// </summary>
	public interface IMalleable {
	}
}
