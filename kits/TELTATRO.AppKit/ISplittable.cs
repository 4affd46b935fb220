namespace TELTATRO.AppKit {
	/// <summary>
	/// Content that can be split in two.
	/// </summary>
	public interface ISplittable : IMalleable {
		/// <summary>Splits at index, keeping the first part; returns the second part.</summary>
		ISplittable Split(int index);
	}
}
