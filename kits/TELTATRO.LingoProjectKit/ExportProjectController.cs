using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using TELTATRO.CoreKit;
using TELTATRO.XliffKit;

namespace TELTATRO.LingoProjectKit {
	/// <summary>
	/// Exports the translated project: the Target folder is copied to the exported folder (a project of one file to the
	/// exported file), each translated file restored there from its XLIFF to its own format (scrambled in trial mode), the
	/// stories of an InDesign document packed back into it, and, if asked, the export is zipped into <see cref="TargetFile"/>.zip.
	/// </summary>
	public class ExportProjectController : Controller {
		readonly LingoProject mProject;
		readonly bool mZip;

		/// <summary>An exporter of project to url (a folder, or a file when the project needs none), zipped if zip.</summary>
		public ExportProjectController(LingoProject project, IUrl url, bool zip) {
			mProject = project;
			TargetFile = url;
			mZip = zip;
		}

		/// <summary>The exported folder or file.</summary>
		public IUrl TargetFile { get; private set; }

		/// <summary>Exports the project (to argument, an IUrl, when given).</summary>
		public override object DoThreadedJob(object argument) {
			TargetFile = argument as IUrl ?? TargetFile;
			IUrl[] files;
			if (mProject.RequiresFolderOnExport) {
				IUrl folder = TargetFile.IsFolderPath ? TargetFile : TargetFile.ToFolder().AddFolder(TargetFile.Name);
				FileSystem.Shared.CreateDirectory(folder);
				foreach (Url file in FileSystem.Shared.CollectFiles(mProject.TargetFolder, null, FileTreeOperation.Recursive)) {
					ExecContext.ThrowOnAborted();
					if (!IsInternal(file))
						FileSystem.Shared.CopyFile(file, file.ToReplacedPrefix(mProject.TargetFolder, folder));
				}
				files = mProject.CollectFiles().Where(mProject.TargetFolder.IsPrefixOf).Select(u => u.ToReplacedPrefix(mProject.TargetFolder, folder)).ToArray();
				foreach (IUrl file in files)
					Restore(file.ToReplacedPrefix(folder, mProject.TargetFolder), file);
				foreach (Url idml in FileSystem.Shared.CollectFiles(folder, "*.idml", FileTreeOperation.Recursive))
					PackStories(idml);
			} else {
				files = new[] { TargetFile };
				Restore(mProject.CollectFiles().First(), TargetFile);
			}
			if (mZip) {
				IUrl zip = TargetFile.AddExtension("zip");
				ExecContext.SetStatus("Zipping " + zip.Name);
				using (ZipFile package = ZipFile.Create(zip.ToFileSystemPath())) {
					package.BeginUpdate();
					if (mProject.RequiresFolderOnExport) {
						IUrl folder = TargetFile.IsFolderPath ? TargetFile : TargetFile.ToFolder().AddFolder(TargetFile.Name);
						foreach (Url file in FileSystem.Shared.CollectFiles(folder, null, FileTreeOperation.Recursive))
							package.Add(file.ToFileSystemPath(), file.ToRelative(folder).ToString());
					} else {
						package.Add(TargetFile.ToFileSystemPath(), TargetFile.Name);
					}
					package.CommitUpdate();
				}
			}
			ExecContext.LogStandard("Exported {0} files to {1}", files.Length, TargetFile.ToUIString());
			return TargetFile;
		}

		// writes the translation of the project file source as exported, from source's XLIFF (and skeleton)
		void Restore(IUrl source, IUrl exported) {
			ExecContext.ThrowOnAborted();
			XliffFile xliff = XliffFile.GetXliff(source);
			if (xliff == null) {
				if (!exported.DoesFileExist())
					FileSystem.Shared.CopyFile(source, exported);
				return;
			}
			ExecContext.SetStatus(exported.ToUIString());
			IUrl original = xliff.Original.Equals(source) ? exported : FileSystem.Shared.GetFilePropertyFile(exported);
			IUrl copy = original.AddExtension(XliffFile.Extension);
			FileSystem.Shared.CopyFile(xliff.SourceUrl, copy);
			if (xliff.Skeleton.DoesFileExist())
				FileSystem.Shared.CopyFile(xliff.Skeleton, copy.ToExtension(XliffFile.SkeletonExtension));
			XliffFile restored = XliffFile.GetXliff(original);
			restored.Restore();
			restored.Cleanup();
		}

		// puts the stories unpacked beside an InDesign document (name/Stories) back into it
		static void PackStories(IUrl idml) {
			IUrl stories = idml.ToFolder().AddFolder(idml.NameWithoutExtension);
			if (!stories.DoesDirectoryExist())
				return;
			using (ZipFile package = new ZipFile(idml.ToFileSystemPath())) {
				package.BeginUpdate();
				foreach (Url story in FileSystem.Shared.CollectFiles(stories, null, FileTreeOperation.Recursive))
					package.Add(story.ToFileSystemPath(), story.ToRelative(stories).ToString());
				package.CommitUpdate();
			}
			FileSystem.Shared.DeleteFolder(stories, true);
		}

		// whether file is the internal XLIFF or skeleton of a project file
		static bool IsInternal(IUrl file) {
			return file.IsInternalXliff() || (file.HasExtensionIn(XliffFile.SkeletonExtension) && file.ToExtension(XliffFile.Extension).IsInternalXliff());
		}
	}
}
