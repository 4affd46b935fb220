using TELTATRO.TextUtilitiesKit;

namespace TELTATRO.AppKit {
	/// <summary>
	/// A view with a reference text (the source segment) and a working text (its translation) that panes such as
	/// the termbase read and insert into.
	/// </summary>
	public interface ITokenizedSelectedTextProvider {
		/// <summary>The reference (source) text with its tags.</summary>
		ITokenizedString ReferenceTokenizedString { get; }

		/// <summary>The reference text as shown.</summary>
		string ReferenceSegmentText { get; }

		/// <summary>The working (translated) text with its tags.</summary>
		ITokenizedString WorkingTokenizedString { get; set; }

		/// <summary>The working text as shown.</summary>
		string WorkingSegmentText { get; }

		/// <summary>Whether the working text may not be changed.</summary>
		bool ReadOnly { get; }
	}
}
