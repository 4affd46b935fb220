using System.Collections.Generic;
using System.Linq;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.FilePackageKit;
using TELTATRO.LingoTranslationMemoryInterfaceKit;
using TELTATRO.XliffKit;

namespace TELTATRO.LingoProjectKit {
	/// <summary>
	/// Merges a translated bundle (made by <see cref="BundleCreatorController"/>) into the project: each XLIFF file of the
	/// bundle whose units match the project's XLIFF of that file replaces it; the translations are uploaded to the
	/// translation memories, when there are any.
	/// </summary>
	public class BundleMergerController : Controller {
		readonly LingoProject mProject;
		readonly ITranslationMemoryController mTM;

		/// <summary>A merger of bundle into project, uploading to tm (null: no upload).</summary>
		public BundleMergerController(LingoProject project, ITranslationMemoryController tm, IUrl bundle) {
			mProject = project;
			mTM = tm;
			CompletedBundle = bundle;
		}

		/// <summary>The translated bundle.</summary>
		public IUrl CompletedBundle { get; private set; }

		/// <summary>The number of project files merged by the last run.</summary>
		public int ChangedFileCount { get; private set; }

		/// <summary>Unpacks the bundle and merges its files.</summary>
		public void Process() {
			ChangedFileCount = 0;
			Url folder = Url.GenerateTemporaryDirectory("bundle");
			try {
				new FilePackageUnpacker { SourceUrl = CompletedBundle, TargetUrl = folder, ExecContext = ExecContext }.Run();
				foreach (Url file in FileSystem.Shared.CollectFiles(folder, "*." + XliffFile.Extension)) {
					ExecContext.ThrowOnAborted();
					IUrl original = new Url(mProject.BaseUrl, file.RemoveExtension().ToRelative(folder).ToString());
					if (!mProject.CanTranslate(original))
						continue;
					ExecContext.SetStatus(original.ToUIString());
					XliffFile translated = XliffFile.GetXliff(file.RemoveExtension());
					XliffFile current = XliffFile.GetXliff(original, mProject.SourceLanguage, mProject.Language);
					if (!Matches(translated, current)) {
						ExecContext.LogException("{0} does not match the project's file {1}; it was not merged.", file.Name, original.ToUIString());
						continue;
					}
					FileSystem.Shared.CopyFile(file, current.SourceUrl);
					translated = XliffFile.GetXliff(original);
					bool done = translated.TranslationUnits.All(u => u.Target.State == TargetState.Completed);
					mProject.SetTranslationStatus(original, done ? FileTranslationStatus.Completed : FileTranslationStatus.InProgress);
					if (mTM != null && mTM.TMConnections.Count > 0)
						Upload(translated, original);
					ChangedFileCount++;
				}
			} finally {
				FileSystem.Shared.TryDeleteFolder(folder);
			}
			ExecContext.LogStandard("Merged {0} files from {1}.", ChangedFileCount, CompletedBundle.ToUIString());
		}

		// whether a has the units of b (same ids and sources)
		static bool Matches(XliffFile a, XliffFile b) {
			return a.Count == b.Count && a.TranslationUnits.Zip(b.TranslationUnits, (x, y) => x.ID == y.ID && x.Source.DisplayString == y.Source.DisplayString).All(m => m);
		}

		void Upload(XliffFile xliff, IUrl file) {
			BatchUploadController upload = new BatchUploadController(mProject.SourceLanguage, mProject.Language, mTM, SelectionUploadController.UploadSetting, file.ToUIString(), mProject.SourceUrl.ToUIString(), ExecContext);
			upload.TranslationsToUpload = SelectionUploadController.Translations(xliff);
			upload.Upload();
		}
	}
}
