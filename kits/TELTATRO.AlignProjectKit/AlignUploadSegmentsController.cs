/*
 * Uploads aligned segment pairs from an AlignProject into a translation memory. Upload feeds a
 * BatchUploadController from HarvestSegments, removes every harvested file pair from the project,
 * saves the project and returns the uploader's NewCount. HarvestSegments is an iterator, so
 * AddedFilePairs fills only while the uploader enumerates it. The removal loop must therefore run
 * after bUp.Upload().
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.TextUtilitiesKit;
using TELTATRO.LingoTranslationMemoryInterfaceKit;

namespace TELTATRO.AlignProjectKit
{
	public class AlignUploadSegmentsController : Controller
	{
		#region Attributes

		private AlignProject mProject = null;
		protected AlignProject Project
		{
			get { return mProject; }
		}

		private ITranslationMemoryController mTranslationMemory;
		protected ITranslationMemoryController TranslationMemory
		{
			get { return mTranslationMemory; }
		}

		private string mSourceLanguage = "";
		protected string SourceLanguage
		{
			get { return mSourceLanguage; }
		}

		private string mTargetLanguage = "";
		protected string TargetLanguage
		{
			get { return mTargetLanguage; }
		}

		/// <summary>
		/// Maps each fully harvested source segment file to its target file, for removal after the
		/// upload.
		/// </summary>
		private Dictionary<AlignSegmentFile, AlignSegmentFile> mAddedFilePairs = null;
		protected Dictionary<AlignSegmentFile, AlignSegmentFile> AddedFilePairs
		{
			get { return mAddedFilePairs; }
			set { mAddedFilePairs = value; }
		}

		#endregion

		#region Constructor
		public AlignUploadSegmentsController(AlignProject ap, ITranslationMemoryController tm, string source, string target)
		{
			mProject = ap;
			mTranslationMemory = tm;
			mSourceLanguage = source;
			mTargetLanguage = target;
			AddedFilePairs = new Dictionary<AlignSegmentFile, AlignSegmentFile>();
		}
		#endregion
		#region Exposed Methods

		public int Upload()
		{
			var bUp = new BatchUploadController(
				SourceLanguage,
				TargetLanguage,
				TranslationMemory,
				Registry.Shared.GetEnumValue<OverwriteMode>("TM/OverwriteMode", OverwriteMode.Never),
				null,
				this.mProject.BaseUrl.GetFileName(),
				null
			);

			bUp.TranslationsToUpload = HarvestSegments();
			bUp.Upload();
			// Only pairs whose segments were all enumerated are in AddedFilePairs, so only those
			// are removed.
			foreach (var pair in AddedFilePairs)
			{
				Project.RemovePair(pair.Key, pair.Value);
			}
			Project.Save();
			return bUp.NewCount;
		}
		#endregion
		#region Building the segments

		/// <summary>
		/// Skips pairs with a null side, an empty source, or unequal segment counts. For each
		/// position it yields a suggestion scored 100, with the neighbouring source segments as
		/// context. Example: with three segments, index 0 gets "" before and one[1] after, and
		/// index 2 gets one[1] before and "" after.
		/// </summary>
		private IEnumerable<ITranslationSuggestion> HarvestSegments()
		{
			// Clearing first stops pairs recorded by an earlier run from being removed again.
			AddedFilePairs.Clear();

			foreach (var p in this.Project.FilePairs())
			{
				if (null == p.Key || null == p.Value)
				{
					continue;
				}
				var one = new AlignSegmentFile(p.Key);
				var two = new AlignSegmentFile(p.Value);

				// Segments are paired by position, so the counts must match.
				if (one.Count == 0 || one.Count != two.Count)
				{
					continue;
				}


				this.ExecContext.LogStandard(String.Format("Uploading segments in {0} ({1}) and {2} ({3})...", this.Project.GetDisplayName(p.Key), this.SourceLanguage, this.Project.GetDisplayName(p.Value), this.TargetLanguage));
				this.ExecContext.SetStatus("Uploading...");

				for (int segmentIndex = 0; segmentIndex < one.Count; segmentIndex++)
				{
					var src = one[segmentIndex];
					var tgt = two[segmentIndex];

					// When the tags differ, both sides are rebuilt from their display strings
					// instead of being passed with their tags.
					if (!src.MatchesTagsWith(tgt))
					{
						yield return new TranslationSuggestion(
							new TokenizedString(src.DisplayString),
							new TokenizedString(tgt.DisplayString),
							(segmentIndex - 1 >= 0 ? one[segmentIndex - 1].DisplayString : ""),
							(segmentIndex + 1 < one.Count ? one[segmentIndex + 1].DisplayString : ""),
							100,
							"");
					}
					else
					{
						yield return new TranslationSuggestion(
							src,
							tgt,
							(segmentIndex - 1 >= 0 ? one[segmentIndex - 1].DisplayString : ""),
							(segmentIndex + 1 < one.Count ? one[segmentIndex + 1].DisplayString : ""),
							100,
							"");
					}

				}
				// A pair is recorded only after all its segments have been yielded.
				AddedFilePairs[one] = two;
			}
		}
		#endregion

	}
}
