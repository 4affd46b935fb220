using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.TextUtilitiesKit;

namespace TELTATRO.LingoTranslationMemoryInterfaceKit {
	/// <summary>A translation of a segment, with its context, score and origin.</summary>
	public class TranslationSuggestion : ITranslationSuggestion {
		/// <summary>The translation of row index from tmSource (a memory's url, a provider's name, or "").</summary>
		public TranslationSuggestion(int index, ITokenizedString source, ITokenizedString target, string preContext, string postContext, int rank, string tmSource) {
			Index = index;
			SourceSegment = source;
			TargetSegment = target;
			PreContext = preContext ?? "";
			PostContext = postContext ?? "";
			Rank = rank;
			TmSource = tmSource ?? "";
			TMSourceUrl = TmSource.Length == 0 ? null : new Url(TmSource);
		}

		/// <summary>The translation of row index from the memory at tmSourceUrl (null: any).</summary>
		public TranslationSuggestion(int index, ITokenizedString source, ITokenizedString target, string preContext, string postContext, int rank, IUrl tmSourceUrl)
			: this(index, source, target, preContext, postContext, rank, tmSourceUrl == null ? "" : tmSourceUrl.ToString()) {
			TMSourceUrl = tmSourceUrl;
		}

		/// <summary>A translation without a row of its own: number is its rank and its index (callers give either).</summary>
		public TranslationSuggestion(ITokenizedString source, ITokenizedString target, string preContext, string postContext, int number, string tmSource)
			: this(number, source, target, preContext, postContext, number, tmSource) {
		}

		/// <summary>A translation without a row of its own, from the memory at tmSourceUrl: number is its rank and its index.</summary>
		public TranslationSuggestion(ITokenizedString source, ITokenizedString target, string preContext, string postContext, int number, IUrl tmSourceUrl)
			: this(number, source, target, preContext, postContext, number, tmSourceUrl) {
		}

		/// <inheritdoc/>
		public int Index { get; }

		/// <inheritdoc/>
		public ITokenizedString SourceSegment { get; }

		/// <inheritdoc/>
		public ITokenizedString TargetSegment { get; }

		/// <inheritdoc/>
		public string PreContext { get; }

		/// <inheritdoc/>
		public string PostContext { get; }

		/// <inheritdoc/>
		public int Rank { get; }

		/// <inheritdoc/>
		public string TmSource { get; }

		/// <inheritdoc/>
		public IUrl TMSourceUrl { get; }
	}
}
