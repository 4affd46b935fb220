using System.Collections.Generic;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;

namespace TELTATRO.LingoTranslationMemoryInterfaceKit {
	/// <summary>Uploads translations of one document to the translation memories of a project and counts the outcomes.</summary>
	public class BatchUploadController : Controller {
		readonly string mSourceLanguage;
		readonly string mTargetLanguage;
		readonly ITranslationMemoryController mTranslationMemory;
		readonly OverwriteMode mMode;
		readonly string mDocument;
		readonly string mProject;

		/// <summary>Uploads from the document (path) of project, in the language pair, as mode allows, reporting to context (null: nowhere).</summary>
		public BatchUploadController(string sourceLanguage, string targetLanguage, ITranslationMemoryController translationMemory, OverwriteMode mode, string document, string project, ExecContext context) {
			mSourceLanguage = sourceLanguage;
			mTargetLanguage = targetLanguage;
			mTranslationMemory = translationMemory;
			mMode = mode;
			mDocument = document;
			mProject = project;
			if (context != null)
				ExecContext = context;
		}

		/// <summary>The translations to upload; each goes to its memory (TMSourceUrl), else to every writable one.</summary>
		public IEnumerable<ITranslationSuggestion> TranslationsToUpload { get; set; }

		/// <summary>The outcome of each translation, by its Index.</summary>
		public IDictionary<int, IUploadInfo> Results { get; } = new Dictionary<int, IUploadInfo>();

		/// <summary>The outcome of the last translation, or null.</summary>
		public IUploadInfo UploadInfo { get; private set; }

		/// <summary>Translations added as new units.</summary>
		public int NewCount { get; private set; }

		/// <summary>Translations that replaced the memory's.</summary>
		public int UpdatedCount { get; private set; }

		/// <summary>Translations the memory had already, or could not take.</summary>
		public int UnchangedCount { get; private set; }

		/// <summary>Translations for which the memory keeps its own, different one.</summary>
		public int CorrectedCount { get; private set; }

		/// <summary>Uploads the translations.</summary>
		public void Upload() {
			foreach (ITranslationSuggestion t in TranslationsToUpload) {
				ExecContext.ThrowOnAborted();
				IUploadInfo info = mTranslationMemory.Upload(mSourceLanguage, mTargetLanguage, t, mMode);
				Results[t.Index] = info;
				UploadInfo = info;
				switch (info.Status) {
					case UploadStatus.Uploaded:
						NewCount++;
						break;
					case UploadStatus.Replaced:
					case UploadStatus.SegmentUpdated:
						UpdatedCount++;
						break;
					case UploadStatus.ExactMatchConflict:
						CorrectedCount++;
						break;
					default:
						UnchangedCount++;
						break;
				}
			}
			ExecContext.LogStandard("Uploaded {0} new and {1} updated translations of {2} ({3}).", NewCount, UpdatedCount, mDocument ?? "the project", mProject);
		}
	}
}
