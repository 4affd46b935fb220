using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.TextUtilitiesKit;

namespace TELTATRO.LingoTranslationMemoryInterfaceKit {
	/// <summary>Looks up the translation memory matches of one segment in the background.</summary>
	public class SuggestionBackgroundWorker : CustomBackgroundWorker {
		readonly ITranslationMemoryController mController;
		readonly string mSourceLanguage;
		readonly string mTargetLanguage;

		/// <summary>A lookup of segment (row rowIndex, between prevSeg and postSeg) in controller's memories.</summary>
		public SuggestionBackgroundWorker(ITranslationMemoryController controller, int rowIndex, string sourceLanguage,
			ITokenizedString segment, ITokenizedString prevSeg, ITokenizedString postSeg, string targetLanguage)
			: base(new ExecContext()) {
			mController = controller;
			RowIndex = rowIndex;
			mSourceLanguage = sourceLanguage;
			Segment = segment;
			PrevSegment = prevSeg;
			PostSegment = postSeg;
			mTargetLanguage = targetLanguage;
			Results = new List<ITranslationSuggestion>();
		}

		/// <summary>The row of the segment.</summary>
		public int RowIndex { get; }

		/// <summary>The segment looked up.</summary>
		public ITokenizedString Segment { get; }

		/// <summary>The segment before.</summary>
		public ITokenizedString PrevSegment { get; }

		/// <summary>The segment after.</summary>
		public ITokenizedString PostSegment { get; }

		/// <summary>
		/// The suggestions, best first: before the work, the ones known already (kept unless a match found has the same
		/// source, translation and origin); after it, with the matches found.
		/// </summary>
		public List<ITranslationSuggestion> Results { get; set; }

		/// <summary>Looks the segment up.</summary>
		protected override void OnDoCustomWork(DoWorkEventArgs e) {
			IList<ITranslationSuggestion> found = mController.GetSuggestions(mSourceLanguage, mTargetLanguage, Segment,
				PrevSegment == null ? "" : PrevSegment.DisplayString, PostSegment == null ? "" : PostSegment.DisplayString);
			Results = Results.Where(k => !found.Any(f => f.TmSource == k.TmSource && f.SourceSegment.ComparisonString == k.SourceSegment.ComparisonString
				&& f.TargetSegment.ComparisonString == k.TargetSegment.ComparisonString)).Concat(found).OrderByDescending(s => s.Rank).ToList();
		}
	}
}
