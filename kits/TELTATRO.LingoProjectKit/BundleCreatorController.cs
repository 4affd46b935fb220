using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.XliffKit;
using TELTATRO.XmlKit;

namespace TELTATRO.LingoProjectKit {
	/// <summary>
	/// Makes a bundle of project files for a translator: counts the files (the project's statistics report), applies
	/// the translation memories to them, and packs their XLIFF files (by their paths in the project folder) with the
	/// report into <see cref="LingoProject.NewBundleUrl"/>. The files are marked as sent for translation.
	/// </summary>
	public class BundleCreatorController : ProjectSuggestionController {
		/// <summary>A bundler of project's files, applying tm.</summary>
		public BundleCreatorController(LingoProject project, ITranslationMemoryController tm)
			: base(project, tm, true) {
		}

		/// <summary>Counts, pre-translates and packs the files.</summary>
		public override void Process() {
			if (GatheredFiles == null)
				GatheredFiles = Project.CollectFiles();
			GatheredFiles = GatheredFiles.Where(Project.CanTranslate).ToList();
			ExecContext.LogStandard("Computing statistics...");
			GatherStatisticsController statistics = new GatherStatisticsController(Project, TranslationMemory) { GatheredFiles = GatheredFiles, ExecContext = ExecContext };
			statistics.Process();
			statistics.Report.SaveAsXhtml(Project.ReportUrl);
			ExecContext.LogStandard("Applying the translation memory...");
			base.Process();
			IUrl bundle = Project.NewBundleUrl;
			ExecContext.LogStandard("Packing {0}", bundle.ToUIString());
			FileSystem.Shared.CreateDirectory(bundle.ToFolder());
			FileSystem.Shared.TryDeleteFile(bundle, true);
			using (ZipFile zip = ZipFile.Create(bundle.ToFileSystemPath())) {
				zip.BeginUpdate();
				foreach (IUrl url in GatheredFiles) {
					ExecContext.ThrowOnAborted();
					XliffFile xliff = XliffFile.TryGetXliff(url, Project.SourceLanguage, Project.Language);
					if (xliff == null)
						continue;
					zip.Add(xliff.SourceUrl.ToFileSystemPath(), xliff.SourceUrl.ToRelative(Project.BaseUrl).ToString());
					Project.SetTranslationStatus(url, FileTranslationStatus.SentForTranslation);
				}
				zip.Add(Project.ReportUrl.ToFileSystemPath(), Project.ReportUrl.Name);
				zip.CommitUpdate();
			}
		}
	}
}
