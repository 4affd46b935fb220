namespace TELTATRO.TextUtilitiesKit {
	/// <summary>
	/// A tag token that can be written as XLIFF inline markup.
	/// </summary>
	public interface ISubTagToken : ITagToken {
		/// <summary>The tag as XLIFF 1.2 inline markup (bpt, ept, ph, it).</summary>
		string Xliff { get; }
	}
}
