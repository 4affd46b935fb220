using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

using TELTATRO.CatapultProjectKit;
using TELTATRO.CoreKit;
using TELTATRO.InDesignKit;
using TELTATRO.XmlKit;

namespace TELTATRO.LingoProjectKit {
	/// <summary>
	/// Copies files, with what belongs to them (a Flare or Mimic project's folder, a DITA map's topics, a MIF book's chapters,
	/// property files), from below <see cref="OriginalFolder"/> to the same places below <see cref="TargetFolder"/>. XML files get the
	/// copier's language, and those that do not parse are listed in <see cref="BadXmlFiles"/>.
	/// </summary>
	public class CopyProjectController : Controller {
		private readonly bool mIgnoreXliff;

		#region Construction

		/// <summary>A copier of sourceFiles (below originalFolder) to targetFolder for the language languageCode.</summary>
		public CopyProjectController(IUrl originalFolder, IEnumerable<Url> sourceFiles, IUrl targetFolder, string languageCode)
			: this(originalFolder, sourceFiles, targetFolder, languageCode, false) {
		}

		/// <summary>As above; ignoreXliff leaves out XLIFF files lying among the files.</summary>
		public CopyProjectController(IUrl originalFolder, IEnumerable<Url> sourceFiles, IUrl targetFolder, string languageCode, bool ignoreXliff) {
			OriginalFolder = originalFolder;
			OriginalFiles = sourceFiles as UrlList ?? new UrlList(sourceFiles);
			TargetFolder = targetFolder;
			LanguageCode = languageCode;
			mIgnoreXliff = ignoreXliff;
			FileSystem = new FileSystem();
			BadXmlFiles = new Dictionary<IUrl, Exception>();
			TargetFiles = new UrlList();
			CopiedFiles = new UrlList();
		}

		#endregion
		#region Settings and results

		/// <summary>The folder the files are copied from.</summary>
		public IUrl OriginalFolder { get; private set; }
		/// <summary>The files to copy (the list given, when it is one: a copier may take the files another has still to copy).</summary>
		public UrlList OriginalFiles { get; private set; }
		/// <summary>The folder the files are copied to.</summary>
		public IUrl TargetFolder { get; private set; }
		/// <summary>The language the copied XML files are marked with (xml:lang).</summary>
		public string LanguageCode { get; private set; }
		/// <summary>Whether existing copies are kept.</summary>
		public bool LeaveExisting { get; set; }
		/// <summary>Whether the copies keep their language.</summary>
		public bool SkipLanguageUpdating { get; set; }
		/// <summary>The file system of the walks (its excluded folders apply).</summary>
		public FileSystem FileSystem { get; private set; }

		/// <summary>The copies of <see cref="OriginalFiles"/>.</summary>
		public UrlList TargetFiles { get; private set; }
		/// <summary>Every file copied (where it was copied from).</summary>
		public UrlList CopiedFiles { get; private set; }
		/// <summary>The files that were missing or whose XML did not parse, with the error.</summary>
		public Dictionary<IUrl, Exception> BadXmlFiles { get; set; }

		#endregion
		#region Copying

		/// <summary>Copies each of <see cref="OriginalFiles"/> in the way its type needs.</summary>
		public void Copy() {
			foreach (Url source in OriginalFiles) {
				ExecContext.ThrowOnAborted();
				IUrl target = Destination(source);
				if (!source.DoesFileExist())
					BadXmlFiles[source] = new FileNotFoundException(null, source.ToFileSystemPath());
				else if (source.IsFileArchive)
					CopyPackage(source);
				else if (source.HasExtensionIn("idml"))
					CopyIDML(source, target);
				else if (source.HasExtensionIn("ditamap"))
					CopyDita(source, target);
				else if (source.HasExtensionIn(FrameLingoProject.TranslationCandidateExtensions))
					CopyFrame(source, target);
				else if (source.HasExtensionIn(CatapultProject.AllExtensionList))
					CopyCatapult(source, target);
				else if (source.HasExtensionIn("mcapp"))
					CopyMimic();
				else if (source.HasExtensionIn(MimicLingoProject.TranslationCandidateExtensions))
					CopyMimicMovie(source, target);
				else
					CopyQuantized(source, target);
				TargetFiles.Add(target.ToUrl());
			}
		}

		/// <summary>Copies a package and unpacks it into <see cref="TargetFolder"/>.</summary>
		protected virtual void CopyPackage(IUrl source) {
			CopyOne(source, Destination(source));
			using (IFilePackage package = FileSystem.OpenReadOnlyPackage(source))
				package.Unpack(TargetFolder);
			CopiedFiles.AddRange(FileSystem.CollectFiles(TargetFolder, null, FileTreeOperation.Recursive));
		}

		/// <summary>Copies an InDesign document and unpacks its stories beside it, to be translated (name/Stories/*.xml).</summary>
		protected virtual void CopyIDML(IUrl source, IUrl target) {
			CopyOne(source, target);
			IUrl package = Url.GenerateTemporaryDirectory();
			new IDMLDocument().ExtractContent(source, package);
			foreach (Url story in FileSystem.CollectFiles(package.AddFolder("Stories"), "*.xml", FileTreeOperation.SingleLevel))
				FileSystem.CopyFile(story, target.ToFolder().AddFolder(target.NameWithoutExtension).AddFolder("Stories").AddFile(story.Name));
			FileSystem.TryDeleteFolder(package);
		}

		/// <summary>Copies a DITA map and the maps and topics it reaches (below its folder, when that is not below <see cref="OriginalFolder"/>).</summary>
		protected virtual void CopyDita(IUrl orig, IUrl target) {
			IUrl root = OriginalFolder.IsPrefixOf(orig) ? OriginalFolder : orig.ToFolder();
			HashSet<IUrl> done = new HashSet<IUrl>();
			Queue<IUrl> todo = new Queue<IUrl>(new[] { orig });
			while (todo.Count > 0) {
				IUrl file = todo.Dequeue();
				if (!done.Add(file) || !file.DoesFileExist() || !root.IsPrefixOf(file)) continue;
				CopyOne(file, file.ToReplacedPrefix(root, TargetFolder));
				if (!XmlDocumentWrapper.IsXmlFile(file)) continue;
				XmlDocument doc = new XmlDocument();
				try {
					doc.LoadWithoutDocType(file);
				} catch (XmlException) {
					continue;
				}
				foreach (XmlAttribute href in doc.SelectNodes("//@href")) {
					string path = href.Value.Split('#')[0];
					if (path.Length > 0 && path.IndexOf(':') < 0)
						todo.Enqueue(new Url(file.ToFolder(), path));
				}
			}
		}

		/// <summary>Copies a single file (and its property file).</summary>
		protected virtual void CopyQuantized(IUrl source, IUrl target) {
			CopyOne(source, target);
		}

		/// <summary>Copies the Flare project in the folder of source (without its output, analyzer and user files).</summary>
		protected virtual void CopyCatapult(IUrl source, IUrl target) {
			IUrl root = source.ToFolder();
			FileSystem.ExcludeFolders.Add(root.AddFolder("Output").ToUrl());
			FileSystem.ExcludeFolders.Add(root.AddFolder("Analyzer").ToUrl());
			FileSystem.ExcludeFolders.Add(root.AddFolder("Project").AddFolder("Users").ToUrl());
			CopyFolder(root, "*.fluser");
		}

		/// <summary>Copies a FrameMaker document or book, and the chapters of a MIF book to their places.</summary>
		protected virtual void CopyFrame(IUrl orig, IUrl target) {
			CopyOne(orig, target);
			if (!orig.IsMifBook()) return;
			foreach (IUrl chapter in orig.LoadMifDocument().GetChapters(false).Where(c => c.DoesFileExist()))
				CopyOne(chapter, Destination(chapter));
		}

		/// <summary>Copies the Mimic project in <see cref="OriginalFolder"/> (without its output).</summary>
		protected virtual void CopyMimic() {
			FileSystem.ExcludeFolders.AddRange(FileSystem.CollectFolders(OriginalFolder, "Output"));
			CopyFolder(OriginalFolder, null);
		}

		/// <summary>Copies a Mimic movie.</summary>
		protected virtual void CopyMimicMovie(IUrl orig, IUrl target) {
			CopyOne(orig, target);
		}

		/// <summary>Converts a FrameMaker document to MIF, which needs Adobe FrameMaker.</summary>
		protected void ConvertFrameToMif(IUrl fm, IUrl mif) {
			throw new NotSupportedException(string.Format("Adobe FrameMaker is required to convert {0} to MIF.", fm.Name));
		}

		#endregion
		#region Private

		// the same place below TargetFolder; a file from elsewhere goes directly into it
		private IUrl Destination(IUrl source) {
			return OriginalFolder.IsPrefixOf(source) ? source.ToReplacedPrefix(OriginalFolder, TargetFolder) : TargetFolder.AddFile(source.Name);
		}

		private void CopyFolder(IUrl folder, string excludePatterns) {
			FileSystem.SetExcludeFilter2(LingoProject.SourceControlFolderFilter + (excludePatterns == null ? "" : ";" + excludePatterns));
			foreach (Url file in FileSystem.CollectFiles(folder, null, FileTreeOperation.Recursive)) {
				ExecContext.ThrowOnAborted();
				if (!file.HasExtensionIn(FileSystem.PropertyFileExtension))
					CopyOne(file, Destination(file));
			}
		}

		private void CopyOne(IUrl source, IUrl target) {
			if (mIgnoreXliff && source.HasExtensionIn("xlf;xliff;skl")) return;
			CopiedFiles.Add(source.ToUrl());
			if (LeaveExisting && target.DoesFileExist()) return;
			FileSystem.CopyFile(source, target);
			IUrl properties = FileSystem.GetFilePropertyFile(source);
			if (properties.DoesFileExist())
				FileSystem.CopyFile(properties, FileSystem.GetFilePropertyFile(target));
			if (!XmlDocumentWrapper.IsXmlFile(target)) return;
			XmlDocument doc = new XmlDocument { PreserveWhitespace = true };
			try {
				doc.Load(target);
			} catch (XmlException e) {
				BadXmlFiles[source] = e;
				return;
			}
			if (SkipLanguageUpdating || doc.DocumentElement.GetAttribute("xml:lang") == LanguageCode) return;
			doc.DocumentElement.SetAttribute("xml:lang", LanguageCode);
			doc.Save(target);
		}

		#endregion
	}
}
