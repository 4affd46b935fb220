using System.Linq;
using System.Text.RegularExpressions;
using TELTATRO.CoreKit;
using TELTATRO.LingoProjectKit;
using TELTATRO.TextUtilitiesKit;
using TELTATRO.XliffKit;

namespace TELTATRO.LingoMachineTranslationKit {
	/// <summary>
	/// Machine translates a project: each empty target of the project's files gets the first suggestion of the
	/// MT controller, as a suggestion to review.
	/// </summary>
	public class ProjectMTController : Controller {
		/// <summary>
		/// Words are runs of letters, digits and underscores, so "don't stop" counts as three.
		/// </summary>
		static readonly Regex smWord = new Regex(@"\w+");
		readonly LingoProject mProject;
		readonly IMTController mController;

		/// <summary>A translator of project's empty targets through controller.</summary>
		public ProjectMTController(LingoProject project, IMTController controller) {
			mProject = project;
			mController = controller;
		}

		/// <summary>The number of segments filled by the last run.</summary>
		public int ReplacedSegmentCount { get; private set; }

		/// <summary>The number of source words of the segments filled by the last run.</summary>
		public int ReplacedWordCount { get; private set; }

		/// <summary>Fills the empty targets and saves the files changed.</summary>
		public void Process() {
			// Both counters describe only the current run.
			ReplacedSegmentCount = ReplacedWordCount = 0;
			foreach (IUrl url in mProject.CollectFiles()) {
				// Abort is checked once per file, so a run stops only between files.
				ExecContext.ThrowOnAborted();
				ExecContext.SetStatus(url.ToUIString());
				XliffFile xliff = XliffFile.TryGetXliff(url, mProject.SourceLanguage, mProject.Language);
				if (xliff == null)
					continue;
				int before = ReplacedSegmentCount;
				foreach (TranslationUnit unit in xliff.TranslationUnits) {
					ITokenizedString source = unit.Source.TokenizedString;
					// Filled targets and whitespace-only sources are skipped and never reach the
					// MT controller.
					if (!unit.Target.TokenizedString.IsEmpty || source.DisplayString.Trim().Length == 0)
						continue;
					// Only the first key of the suggestions is used. An empty result leaves the
					// target empty.
					ITokenizedString translation = mController.GetMTSuggestions(source).Keys.FirstOrDefault();
					if (translation == null)
						continue;
					unit.Target.TokenizedString = translation;
					unit.Target.Status = SegmentStatus.Suggestion;
					ReplacedSegmentCount++;
					ReplacedWordCount += smWord.Matches(source.DisplayString).Count;
				}
				// A file is saved only when at least one of its units changed in this run.
				if (ReplacedSegmentCount == before)
					continue;
				xliff.Save();
				// Only Untranslated files move to InProgress; any other status is kept.
				if (mProject.GetTranslationStatus(url) == FileTranslationStatus.Untranslated)
					mProject.SetTranslationStatus(url, FileTranslationStatus.InProgress);
			}
		}
	}
}
