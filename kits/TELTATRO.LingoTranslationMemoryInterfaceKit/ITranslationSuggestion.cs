using TELTATRO.CoreKit;
using TELTATRO.TextUtilitiesKit;

namespace TELTATRO.AppKit {
	/// <summary>A translation of a segment: a match found in a memory (or by machine translation), or one to upload.</summary>
	public interface ITranslationSuggestion {
		/// <summary>The row of the segment in its editor.</summary>
		int Index { get; }

		/// <summary>The source text.</summary>
		ITokenizedString SourceSegment { get; }

		/// <summary>The translation.</summary>
		ITokenizedString TargetSegment { get; }

		/// <summary>The text of the segment before, or "".</summary>
		string PreContext { get; }

		/// <summary>The text of the segment after, or "".</summary>
		string PostContext { get; }

		/// <summary>The match score: 101 exact in the same context, 100 exact, below 100 fuzzy.</summary>
		int Rank { get; }

		/// <summary>Where the translation comes from (a memory's url or a provider's name), or "".</summary>
		string TmSource { get; }

		/// <summary>The memory the translation comes from or goes to, or null for any.</summary>
		IUrl TMSourceUrl { get; }
	}
}
