using System.Collections.Generic;
using System.Linq;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.LingoTranslationMemoryInterfaceKit;
using TELTATRO.TextUtilitiesKit;
using TELTATRO.XliffKit;

namespace TELTATRO.LingoProjectKit {
	/// <summary>
	/// Uploads the translated segments (each sentence of a divided unit) of chosen project files to the translation memories.
	/// </summary>
	public class SelectionUploadController : Controller {
		readonly LingoProject mProject;
		readonly ITranslationMemoryController mTM;
		readonly IEnumerable<IUrl> mFiles;

		/// <summary>An uploader of files (folders: the files in them; null: all files to translate) of project to tm.</summary>
		public SelectionUploadController(LingoProject project, ITranslationMemoryController tm, IEnumerable<IUrl> files) {
			mProject = project;
			mTM = tm;
			mFiles = files;
		}

		/// <summary>The number of translations added or updated by the last run.</summary>
		public int UploadedTranslations { get; private set; }

		/// <summary>What an upload does with a different translation in the memory (the TM option).</summary>
		public static OverwriteMode UploadSetting {
			get { return Registry.Shared.GetEnumValue<OverwriteMode>("TM/OverwriteMode", OverwriteMode.DontOverwriteTranslationsAndReviews); }
		}

		/// <summary>Uploads the files' translations.</summary>
		public void Process() {
			UploadedTranslations = 0;
			foreach (IUrl url in (mFiles ?? mProject.CollectFiles()).SelectMany(u => u.IsFolderPath ? FileSystem.Shared.CollectFiles(u, FileTreeOperation.Recursive).Cast<IUrl>() : new[] { u }).Where(mProject.CanTranslate).ToList()) {
				ExecContext.ThrowOnAborted();
				ExecContext.SetStatus(url.ToUIString());
				XliffFile xliff = XliffFile.GetXliff(url);
				if (xliff == null)
					continue;
				BatchUploadController upload = new BatchUploadController(mProject.SourceLanguage, mProject.Language, mTM, UploadSetting, url.ToUIString(), mProject.SourceUrl.ToUIString(), ExecContext);
				upload.TranslationsToUpload = Translations(xliff);
				upload.Upload();
				UploadedTranslations += upload.NewCount + upload.UpdatedCount;
			}
		}

		/// <summary>The translated sentence pairs of xliff, with their neighbouring sources as context.</summary>
		public static IList<ITranslationSuggestion> Translations(XliffFile xliff) {
			List<KeyValuePair<ITokenizedString, ITokenizedString>> pairs = new List<KeyValuePair<ITokenizedString, ITokenizedString>>();
			foreach (XliffKit.TranslationUnit unit in xliff.TranslationUnits) {
				IList<Segment> sources = unit.Source.Segments, targets = unit.Target.Segments;
				if (sources.Count == 0 || targets.Count == 0)
					pairs.Add(new KeyValuePair<ITokenizedString, ITokenizedString>(unit.Source.TokenizedString, unit.Target.TokenizedString));
				else
					for (int i = 0; i < sources.Count; i++)
						pairs.Add(new KeyValuePair<ITokenizedString, ITokenizedString>(sources[i].TokenizedString, i < targets.Count ? targets[i].TokenizedString : TokenizedString.Empty));
			}
			List<ITranslationSuggestion> result = new List<ITranslationSuggestion>();
			for (int i = 0; i < pairs.Count; i++) {
				if (pairs[i].Value.IsEmpty || pairs[i].Key.DisplayString.Trim().Length == 0)
					continue;
				result.Add(new TranslationSuggestion(i, pairs[i].Key, pairs[i].Value, i > 0 ? pairs[i - 1].Key.DisplayString : "",
					i + 1 < pairs.Count ? pairs[i + 1].Key.DisplayString : "", 0, (IUrl)null));
			}
			return result;
		}
	}
}
