/*
 * Turns the documents of a copy project into align segment files and pairs each with a partner
 * segment file of the same extension. Each Copy* override unpacks, extracts, converts or collects
 * its input in its own way, then hands every resulting file to ProcessFile. ProcessFile creates
 * the segment file through AlignProject. It pairs the file with the oldest queued partner, or
 * queues it in OwnFiles, and then saves it. AlignProject and PartnerFiles must be assigned before
 * any copy runs, since ProcessFile uses them without null checks; OwnFiles is needed as soon as a
 * file finds no partner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using TELTATRO.CoreKit;
using TELTATRO.LingoProjectKit;

namespace TELTATRO.AlignProjectKit
{
	public class AlignCopyProjectController: TELTATRO.LingoProjectKit.CopyProjectController
	{
		#region Attributes

		/// <summary>
		/// Own segment files still waiting for a partner, keyed by lower-cased extension;
		/// ProcessFile adds a file here only when PartnerFiles has none left for its extension.
		/// </summary>
		public Dictionary<string, Queue<AlignSegmentFile>> OwnFiles { get; set; }
		/// <summary>
		/// Partner segment files keyed by lower-cased extension, consumed first-in first-out, so
		/// files of one extension pair in the order they arrive.
		/// </summary>
		public Dictionary<string, Queue<AlignSegmentFile>> PartnerFiles { get; set; }
		/// <summary>
		/// URLs whose segment file creation threw an XmlException; these files are neither paired
		/// nor queued.
		/// </summary>
		public List<IUrl> SegmentFailures { get; protected set; }
		#endregion
		#region Convenency methods

		private AlignProject mProject = null;
		public AlignProject AlignProject
		{
			get { return mProject; }
			set { mProject = value; }
		}

		/// <summary>
		/// Category handed to every segment file that ProcessFile creates.
		/// </summary>
		private SegmentFileCategory mCategory = SegmentFileCategory.NotSet;
		public SegmentFileCategory Category
		{
			get { return mCategory; }
			set { mCategory = value; }
		}

		#endregion

		public AlignCopyProjectController(IUrl sourceFolder, IEnumerable<Url> sourceFiles, IUrl targetFolder, String languageCode)
			: base(
			sourceFolder,
			sourceFiles,
			targetFolder,
			languageCode)
		{
			SegmentFailures = new List<IUrl>();
			SkipLanguageUpdating = true;
		}

		/// <summary>
		/// Unpacks the package into a new temporary directory, processes every unpacked file except
		/// _Meta.xml, and then deletes the directory.
		/// </summary>
		protected override void CopyPackage(IUrl source)
		{
			UrlList ul = null;
			IUrl tempFolder = null;

			tempFolder = Url.GenerateTemporaryDirectory();
			using (var fp = FileSystem.OpenReadOnlyPackage(source))
			{
				// The using block closes the package before any unpacked file is read.
				fp.Unpack(tempFolder);
			}

			ul = FileSystem.CollectFiles(tempFolder, "*");
			if (ul == null)
			{
				return;
			}

			foreach (IUrl u in ul)
			{
				// _Meta.xml is skipped, so it never becomes a segment file.
				if (u.Name == "_Meta.xml") continue;

				ProcessFile(u);
			}

			FileSystem.DeleteFolder(tempFolder);
		}

		/// <summary>
		/// Copies the IDML file to the target, replacing any old file and clearing read-only
		/// attributes. It then extracts the content into a folder under TargetFolder named after
		/// the source file, processes each extracted file and deletes that folder. A missing source
		/// only shows a message to the user.
		/// </summary>
		protected override void CopyIDML(IUrl source, IUrl target)
		{
			if (source.DoesFileExist())
			{
				this.FileSystem.CopyFile(source, target, DeleteOldAction.Yes, ReadOnlyAction.ClearAttributes);

				var idmlTempFolder = TargetFolder.AddFolder(source.GetFileName());

				var idml = new TELTATRO.InDesignKit.IDMLDocument();
				idml.ExtractContent(source, idmlTempFolder);

				UrlList ul = FileSystem.CollectFiles(idmlTempFolder, "*");
				if (ul == null)
				{
					return;
				}
				foreach (IUrl u in ul)
				{
					ProcessFile(u);
				}
				FileSystem.DeleteFolder(idmlTempFolder);
			}
			else
			{
				var ua = new TELTATRO.AppKit.UserAssistent();
				ua.ConfirmOK(String.Format("Document [{0}] not found", source.ToString()));
			}
		}

		/// <summary>
		/// Ignores a null URL, and also a null segment file from CreateSegmentFile, without
		/// recording a failure. Pairing or queueing happens before Save, so the file is saved in
		/// either case.
		/// </summary>
		private void ProcessFile(IUrl u)
		{
			if (null == u)
			{
				return;
			}

			// Lower-casing lets "XML" and "xml" files share one queue.
			String extension = u.Extension.ToLower();
			AlignSegmentFile origFile = null;
			try
			{
				 origFile = AlignProject.CreateSegmentFile(u, LanguageCode, Category);
			}
			catch (XmlException)
			{
				this.SegmentFailures.Add(u);
				return;
			}

			if (null == origFile)
			{
				return;
			}

			// Example: if PartnerFiles["xml"] holds [a, b], the first xml file processed pairs
			// with a and the second with b. A third finds the queue empty and is queued in
			// OwnFiles["xml"].
			if (PartnerFiles.ContainsKey(extension) && PartnerFiles[extension].Count > 0)
			{
				var tgtFile = PartnerFiles[extension].Dequeue();
				AlignProject.AddPair(origFile, tgtFile);
			}
			else
			{
				if (!OwnFiles.ContainsKey(extension))
				{
					OwnFiles.Add(extension, new Queue<AlignSegmentFile>());
				}
				OwnFiles[extension].Enqueue(origFile);
			}
			origFile.Save();

		}

		/// <summary>
		/// Loads the DITA map without its doctype and processes every file reachable from it.
		/// </summary>
		protected override void CopyDita(IUrl orig, IUrl target)
		{
         var ditamap = new TELTATRO.DitaKit.DitamapDitaXmlFile();
         // The map loader gets this controller's execution context before loading.
         ditamap.ExecContext = ExecContext;
         ditamap.LoadWithoutDocType(orig);
			
			foreach (var file in ditamap.ReachableFiles)
			{
				ProcessFile(file);
			}
		}

		/// <summary>
		/// A .fm file is converted to MIF in a temporary folder and processed. The folder is
		/// removed even if processing throws. Any other file is replaced by its file-property file
		/// when one exists.
		/// </summary>
		protected override void CopyQuantized(IUrl source, IUrl target)
		{
			if (source.HasExtensionIn("fm"))
			{
				var tmp = Url.GenerateTemporaryDirectory("ALIGN");
				var mif = tmp.AddFile(source.Name);
				ConvertFrameToMif(source, mif);
				try
				{
					ProcessFile(mif);
				}
				finally
				{
					FileSystem.TryDeleteFolder(tmp);
				}
			}
			else
			{
				IUrl fileProperty = FileSystem.GetFilePropertyFile(source);
				if (fileProperty.DoesFileExist())
				{
					ProcessFile(fileProperty);
				}
				else
				{
					ProcessFile(source);
				}
			}
		}

		/// <summary>
		/// Gathers translation candidates from the Project and Content folders of OriginalFolder
		/// into one list and processes each of them.
		/// </summary>
		protected override void CopyCatapult(IUrl source, IUrl target)
		{
			var projectFolder = OriginalFolder.AddFolder("Project");
			var contentFolder = OriginalFolder.AddFolder("Content");

			// Exclude user adapted  data from being synced
			FileSystem.ExcludeFolders.Add(projectFolder.AddFolder("Users").ToUrl());

			TELTATRO.CoreKit.UrlList projectFiles = FileSystem.CollectFiles(projectFolder, TELTATRO.LingoProjectKit.LingoProject.TranslationCandidatePatterns);

			// Content matches are appended to the same projectFiles list, so both folders go
			// through one loop.
			FileSystem.CollectFiles(contentFolder, projectFiles, TELTATRO.LingoProjectKit.LingoProject.TranslationCandidatePatterns);

			foreach (IUrl url in projectFiles)
			{
				ProcessFile(url);
			}
		}

		/// <summary>
		/// A .book file is converted to MIF in a temporary folder; any other file is read in place.
		/// Each existing chapter is converted from .fm or copied into the temporary folder and
		/// processed there. The folder is removed in the finally block.
		/// </summary>
		protected override void CopyFrame(IUrl orig, IUrl target)
		{
			var tmp = Url.GenerateTemporaryDirectory("ALIGN");
			var tmpMif = tmp.AddFile(orig.Name);
			if (orig.HasExtensionIn("book"))
			{
				ConvertFrameToMif(orig, tmpMif);
			}
			else
			{
				tmpMif = orig; // read where it is, so that its chapters are found beside it
			}
			try
			{
				var mif = tmpMif.LoadMifDocument();
				
				// A non-book document is treated as its own single chapter, so it takes the same
				// convert-or-copy path.
				foreach (var chapter in mif.IsBook ? mif.GetChapters(false) : new[] { orig })
				{
					if (chapter.DoesFileExist())
					{
						var tmpChapter = tmp.AddFile(chapter.Name);
						
						if (chapter.HasExtensionIn("fm"))
						{
							ConvertFrameToMif(chapter, tmpChapter);
						}
						else
						{
							FileSystem.CopyFile(chapter, tmpChapter);
						}
						ProcessFile(tmpChapter);
					}
				}
			}
			finally
			{
				FileSystem.TryDeleteFolder(tmp);
			}
		}

		/// <summary>
		/// Excludes every folder named Output under OriginalFolder from collection, then processes
		/// each translation candidate file found.
		/// </summary>
		protected override void CopyMimic()
		{
			var outputFolderList = FileSystem.CollectFolders(this.OriginalFolder, "Output");
			FileSystem.ExcludeFolders.AddRange(outputFolderList);

			var files = FileSystem.CollectFiles(this.OriginalFolder, TELTATRO.LingoProjectKit.MimicLingoProject.TranslationCandidatePatterns);

			foreach (IUrl file in files)
			{
				ProcessFile(file);
			}
		}

		/// <summary>
		/// A movie is processed directly, without conversion.
		/// </summary>
		protected override void CopyMimicMovie(IUrl orig, IUrl target)
		{
			ProcessFile(orig);
		}


	}
}
