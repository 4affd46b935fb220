/*
 * Updates a translation project from a newer copy of its original material. Do first collects the
 * newer version's files, unpacking an archive or IDML or copying a book or ditamap set into a
 * temporary folder. UpdateFile then runs on each file: it stages a copy, builds a fresh XLIFF,
 * carries the old translations into it and replaces the project's source, target and XLIFF copies.
 * After that loop, files missing from the newer version leave the project, and the index and
 * concept string maps are merged and saved. SmartCopy shares RelevantFiles and CorruptedFiles with
 * the loop, and the finally block in Do deletes the staging and temporary folders.
 */
namespace TELTATRO.LingoControlsKit
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Text.RegularExpressions;
	using System.Xml;
	using TELTATRO.AppKit;
	using TELTATRO.CatapultProjectKit;
	using TELTATRO.CoreKit;
	using TELTATRO.FilePackageKit;
	using TELTATRO.HtmlKit;
	using TELTATRO.InDesignKit;
	using TELTATRO.LingoMachineTranslationKit;
	using TELTATRO.LingoProjectKit;
	using TELTATRO.MsPowerPointInteropKit;
	using TELTATRO.MsWordInteropKit;
	using TELTATRO.XliffKit;
	using TELTATRO.XmlKit;

	public class ProjectDiffProgressDialog : GenerateDialog
	{
		#region Task Setter

		/// <summary>
		/// Source and target languages are read from the project once here and reused by every
		/// SmartCopy call. Both lists start empty, so SmartCopy can append to CorruptedFiles before
		/// any file is collected.
		/// </summary>
		public ProjectDiffProgressDialog(LingoProject currentProject, IUrl updatedVersion, TELTATRO.AppKit.ITranslationMemoryController tm)
		{
			this.Project = currentProject;
			this.SourceLanguage = this.Project.SourceLanguage;
			this.TargetLanguage = this.Project.Language;
			this.NewerOriginalFile = updatedVersion;
			this.TranslationMemory = tm;
			this.CorruptedFiles = new List<IUrl>();
			this.RelevantFiles = new List<IUrl>();
		}

		#endregion

		#region Variables

		/// <summary>
		/// NewFiles and DiffFiles are incremented by UpdateFile for each added or changed file. The
		/// two entry counts take the number of Inserted entries that UpdateMap returns for each
		/// map.
		/// </summary>
		public int NewFiles { get; private set; }
		public int DiffFiles { get; private set; }
		public int NewIndexEntries { get; private set; }
		public int NewConceptEntries { get; private set; }
		/// <summary>
		/// Handed to VariableReplacementController together with newRoot when ReplaceVariables is
		/// set.
		/// </summary>
		public IUrl VariableOverrideSource { get; set; }
		#endregion

		#region Update

		/// <summary>
		/// Updates the project from the newer version of its original: each changed or new file gets a new XLIFF that keeps
		/// the translations of the old one, files gone from the newer version leave the file list, and the index and concept
		/// maps take in the new entries.
		/// </summary>
		public override void Do()
		{
			// Created first because status calls, CopyProjectController runs and variable
			// replacement all take this context.
			this.ExecContext = new ExecContext(this);
			FileSystem fs = new FileSystem();
			// For IDML, the newer file is copied into a temporary folder under the project's first
			// source name, so newRoot below becomes that folder.
			if (this.NewerOriginalFile.HasExtensionIn("idml"))
			{
				this.MakeTempFolderForIDMLAndMatchTheName();
			}

			IUrl newRoot = this.NewerOriginalFile.ToFolder();
			// Receives the staged copy and generated XLIFF of each file; Cleanup deletes it.
			IUrl temporaryFolder = Url.GenerateTemporaryDirectory("LingoDiff");
			// Starts as the newer original's own folder, which Cleanup never deletes, so an
			// exception before collection finishes leaves that folder alone.
			IUrl stagingFolder = newRoot;
			try
			{
				this.ExecContext.SetStatus("Collecting the updated files...");
				// CollectRelevantFiles may redirect newRoot to an unpack or copy folder, and paths
				// that no longer exist are dropped.
				this.RelevantFiles = this.CollectRelevantFiles(ref newRoot).Where(u => u.DoesFileExist()).ToList();
				// Records the redirected root so Cleanup deletes it when it differs from the
				// original folder.
				stagingFolder = newRoot;
				if (this.RelevantFiles.Count == 0)
				{
					// Sets UserAborted before returning; the finally block still cleans up.
					this.ReportNothingToTranslate();
					return;
				}

				// Computed against the project's current source list before any file is replaced.
				bool totalUpdate = this.DetermineTotalUpdate(this.RelevantFiles, this.Project.CollectSourceFiles(), newRoot);
				if (this.ReplaceVariables)
				{
					using (VariableReplacementController v = new VariableReplacementController(this.VariableOverrideSource, newRoot) { ExecContext = this.ExecContext })
					{
						v.ReplaceVariables();
					}
				}

				this.SetProgress(0, this.RelevantFiles.Count);
				// The loop walks a snapshot because SmartCopy reassigns RelevantFiles whenever it
				// finds bad XML. ThrowOnAborted lets a cancel stop the work between files.
				foreach (IUrl updated in this.RelevantFiles.ToList())
				{
					this.ExecContext.ThrowOnAborted();
					this.ExecContext.SetStatus(updated.Name);
					this.UpdateFile(newRoot, updated, temporaryFolder);
					this.IncProgress(1);
				}

				// Cancel stays disabled from here until StupidDelegateCancelEnabler, while
				// deletions, map merges and basis information are written.
				this.StupidDelegateCancelDisabler();
				var deleted = this.GetDeletedFiles(newRoot, this.RelevantFiles).ToList();
				if (deleted.Count > 0)
				{
					this.ExecContext.LogStandard("Removed {0} files that the newer version no longer has.", deleted.Count);
					this.Project.RemoveFilesFromList(deleted);
				}

				if (this.Project.SupportsKeywords)
				{
					// Index and alink caches are refreshed only for files that can carry keywords,
					// before UpdateMap merges the maps built from them.
					foreach (IUrl source in this.RelevantFiles.Where(u => u.CouldHaveKeywordsOrConcepts()))
					{
						this.Project.UpdateIndexCache(source);
						this.Project.UpdateAlinkCache(source);
					}

					this.NewIndexEntries = this.UpdateMap(this.Project, this.Project.IndexMap, this.Project.IndexMapUrl, totalUpdate);
					this.NewConceptEntries = this.UpdateMap(this.Project, this.Project.ConceptMap, this.Project.ConceptMapUrl, totalUpdate);
				}

				// The basis becomes the newer original, or its IDML copy, followed by the earlier
				// basis files that lie outside its folder.
				this.Project.SetBasisInformation(new UrlList(new[] { this.NewerOriginalFile }.Concat(this.OtherBasisFiles)));
				this.StupidDelegateCancelEnabler();
				foreach (IUrl corrupted in this.CorruptedFiles)
				{
					this.ExecContext.LogException("The XML markup of {0} is invalid; it was not updated.", corrupted.ToUIString());
				}

				this.ExecContext.SetStatus("Done.");
				this.ExecContext.LogStandard("Found {0} new and {1} changed files.", this.NewFiles, this.DiffFiles);
			}
			finally
			{
				this.Cleanup(fs, stagingFolder, temporaryFolder);
			}
		}

		// brings the project's copy of updated (below newRoot) up to date through a staged copy in temporaryFolder
		private void UpdateFile(IUrl newRoot, IUrl updated, IUrl temporaryFolder)
		{
			IUrl target = updated.ToReplacedPrefix(newRoot, this.Project.TargetFolder);
			// Decides between updating an existing project file and inserting a new one below.
			bool known = this.Project.CanTranslate(target);
			if (!known && !XliffGeneratorController.IsToTranslate(updated))
			{
				// Unknown, non-translatable files are skipped if they are Catapult project files;
				// any other is copied as is into both the source and the target folder.
				if (updated.HasExtensionIn(CatapultProject.AllExtensionList))
				{
					return;
				}

				this.SmartCopy(newRoot, updated, this.Project.SourceFolder, true, false, this.SourceLanguage);
				this.SmartCopy(newRoot, updated, this.Project.TargetFolder, true, false, this.TargetLanguage);
				return;
			}

			// The staging copy goes through CopyProjectController, which records bad XML in
			// CorruptedFiles; that is why the next line checks the list.
			IUrl staged = this.SmartCopy(newRoot, updated, temporaryFolder, true, false, this.TargetLanguage);
			XliffFile newXliff = staged == null || this.CorruptedFiles.Contains(updated) ? null : XliffFile.TryGetXliff(updated.ToReplacedPrefix(newRoot, temporaryFolder), this.SourceLanguage, this.TargetLanguage);
			// Without an XLIFF, a known file stays as it is in the project.
			if (newXliff == null)
			{
				if (staged != null && !known) // a new file whose XML does not parse is listed without units, to be fixed
				{
					FileSystem.Shared.CopyFile(updated, updated.ToReplacedPrefix(newRoot, this.Project.SourceFolder));
					FileSystem.Shared.CopyFile(updated, target);
					this.NewFiles++;
					this.Project.AddFiles(this.Project.SourceFolder, new[] { new KeyValuePair<IUrl, int>(target, 0) }, null);
				}

				return;
			}

			// Reset to the mirrored path because SmartCopy returns the first copied file that
			// matches by name or extension, which may be another file.
			staged = updated.ToReplacedPrefix(newRoot, temporaryFolder);
			XliffFile oldXliff = known ? XliffFile.GetXliff(target) : null;
			// If the unit counts are equal and every pair of sources reads the same, nothing is
			// written and no counter moves. Example: three old units against three new ones with
			// one edited source makes Zip yield a false, so the update goes on.
			if (oldXliff != null && oldXliff.Count == newXliff.Count && oldXliff.TranslationUnits.Zip(newXliff.TranslationUnits, (a, b) => a.Source.DisplayString == b.Source.DisplayString).All(same => same))
			{
				return;
			}

			if (oldXliff != null)
			{
				// Old targets are applied with the project TM's suggestion threshold, or 100
				// without a TM. The save comes before the copy below so the project receives the
				// merged XLIFF.
				newXliff.ApplyOldXliff(oldXliff, this.Project.ProjectTMController == null ? 100 : this.Project.ProjectTMController.SuggestionThreshold, false);
				newXliff.Save();
			}

			// The new original goes into the source folder, and the staged file, its XLIFF and any
			// skeleton and property file overwrite the target copies.
			this.SmartCopy(newRoot, updated, this.Project.SourceFolder, true, false, this.SourceLanguage);
			FileSystem.Shared.CopyFile(staged, target);
			FileSystem.Shared.CopyFile(newXliff.SourceUrl, target.AddExtension(XliffFile.Extension));
			if (newXliff.Skeleton.DoesFileExist())
			{
				FileSystem.Shared.CopyFile(newXliff.Skeleton, target.AddExtension(XliffFile.SkeletonExtension));
			}

			IUrl props = FileSystem.Shared.GetFilePropertyFile(staged);
			if (props.DoesFileExist())
			{
				FileSystem.Shared.CopyFile(props, FileSystem.Shared.GetFilePropertyFile(target));
			}

			if (known)
			{
				this.DiffFiles++;
				this.Project.SetFileProperty(target, "segmentCount", newXliff.Count);
				this.Project.SetFileDiffStatus(target, XmlDiffStatus.Updated);
			}
			else
			{
				this.NewFiles++;
				this.Project.AddFiles(this.Project.SourceFolder, new[] { new KeyValuePair<IUrl, int>(target, newXliff.Count) }, null);
				this.Project.SetFileDiffStatus(target, XmlDiffStatus.Inserted);
			}

			// All units completed gives Completed. Some completed, or an old XLIFF existing, gives
			// InProgress; otherwise Untranslated. Example: a known file with 10 units and 0
			// completed is InProgress. An XLIFF with 0 units counts as Completed because 0 equals
			// 0.
			int completed = newXliff.TranslationUnits.Count(tu => tu.Target.State == TargetState.Completed);
			this.Project.SetTranslationStatus(target, completed == newXliff.Count ? FileTranslationStatus.Completed : completed > 0 || oldXliff != null ? FileTranslationStatus.InProgress : FileTranslationStatus.Untranslated);
		}

		#endregion

		#region Members

		protected override string LogDescription
		{
			get
			{
				// Falls back to a generic line when the project or the newer file is missing.
				if ((this.Project == null) || (this.NewerOriginalFile == null))
				{
					return "Updated Lingo project to latest source";
				}

				return string.Format("Updated {0} with latest changes from {1}", this.Project.SourceUrl.Name, this.NewerOriginalFile.Name);
			}
		}

		protected override string ReportTitle
		{
			get { return "Update Source"; }
		}

		protected IUrl NewerOriginalFile { get; set; }
		protected List<IUrl> RelevantFiles { get; set; }
		protected List<IUrl> CorruptedFiles { get; set; }

		/// <summary>
		/// Compares current projects string map to the old xliff file and does a merge if appropriate.
		/// Then Copies the project string map back to the project.
		/// </summary>
		/// <param name="lp">Current Lingo Project</param>
		/// <param name="map">Updated StringMap</param>
		/// <param name="destination">Xliff File</param>
		/// <returns>Number of new untranslated segments encountered</returns>
		private int UpdateMap(LingoProject lp, LingoStringMap map, IUrl destination, bool totalUpdate)
		{
			var oldXliff = destination;
			// The old map is rebuilt from the XLIFF at destination with every entry reset to
			// Unmodified, so the merge's Inserted count covers this run only.
			var lookupSegs = RestoreStringMap(oldXliff);
			var newSegs = MergeStringMap(map, lookupSegs);
			// In a total update whose counts differ, the freshly built project map replaces the
			// merged one as the map saved below.
			if (totalUpdate && map.Count != lookupSegs.Count)
			{
				lookupSegs = map;
			}

			lp.SetFileProperty(map.SourceUrl, "segmentCount", lookupSegs.Count);
			if (newSegs > 0)
			{
				lp.SetFileDiffStatus(map.SourceUrl, XmlDiffStatus.Updated);
			}

			var value = lookupSegs.Entries.Count(ent => ent.HasChanged);
			// Untranslated unless some entry reports HasChanged; lines further down may upgrade
			// this after old targets are reapplied.
			var status = FileTranslationStatus.Untranslated;
			if (value > 0)
			{
				status = FileTranslationStatus.InProgress;
			}

			lp.SetTranslationStatus(map.SourceUrl, status);

			// Files named like destination plus a three-character extension in the same folder are
			// deleted. oldXliffFile is taken before SaveTo overwrites destination and later
			// supplies the old targets.
			var candidateTempXliffs = FileSystem.Shared.CollectFiles(destination.ToFolder(), destination.Name + ".???", FileTreeOperation.SkipFolders);
			var oldXliffFile = XliffFile.GetXliff(destination, lp.SourceLanguage, lp.Language);
			foreach (var xml in candidateTempXliffs.Where(a => !a.Equals(destination)))
			{
				FileSystem.Shared.TryDeleteFile(xml, true);
			}

			lookupSegs.SaveTo(destination);
			var newXliffFile = XliffFile.GetXliff(destination, lp.SourceLanguage, lp.Language);
			if ((lp.ProjectTMController != null) && (newXliffFile.TranslationUnits.Count > 0))
			{
				newXliffFile.ApplyOldXliff(oldXliffFile, lp.ProjectTMController.SuggestionThreshold, false);
			}
			else if (newXliffFile.TranslationUnits.Count > 0)
			{
				newXliffFile.ApplyOldXliff(oldXliffFile, 100, false);
			}

			var completed = newXliffFile.TranslationUnits.Where(tu => tu.Target.State == TargetState.Completed).Count();
			// Only raises the status: all completed gives Completed, some gives InProgress, and
			// none keeps the status set above.
			if (completed == newXliffFile.TranslationUnits.Count)
			{
				lp.SetTranslationStatus(map.SourceUrl, FileTranslationStatus.Completed);
			}
			else if (completed > 0)
			{
				lp.SetTranslationStatus(map.SourceUrl, FileTranslationStatus.InProgress);
			}

			newXliffFile.Save();

			return newSegs;
		}

		private void MakeTempFolderForIDMLAndMatchTheName()
		{
			var tempFolder = TELTATRO.CoreKit.Url.GenerateTemporaryDirectory("IDMLDiffTemp");
			// First throws when the project lists no source files.
			var tempSource = new Url(tempFolder, this.Project.SourceProjectFiles.First().Name);
			UA.TryCopyFile(this.NewerOriginalFile, tempSource);
			this.NewerOriginalFile = tempSource;
		}

		private static LingoStringMap RestoreStringMap(IUrl iUrl)
		{
			// Returned empty when destination has no XLIFF, so every entry of the new map then
			// counts as inserted.
			LingoStringMap lookupSegs = new LingoStringMap();
			XliffFile queryFile = XliffFile.GetXliff(iUrl);
			if (queryFile == null)
			{
				return lookupSegs;
			}

			// The trial flag is cleared only around Restore and set back in finally even if
			// Restore throws.
			if (GlobalVariables.InTrial)
			{
				try
				{
					GlobalVariables.InTrial = false;
					queryFile.Restore();
				}
				finally
				{
					GlobalVariables.InTrial = true;
				}
			}
			else
			{
				queryFile.Restore();
			}

			lookupSegs.Load(iUrl);
			foreach (LingoStringMapEntry ent in lookupSegs.Entries.Where(ent => ent.DiffStatus != XmlDiffStatus.Unmodified))
			{
				ent.DiffStatus = XmlDiffStatus.Unmodified;
			}

			return lookupSegs;
		}

		/// <summary>
		/// True when both maps are empty. Otherwise true only when every old keyword-capable source
		/// has a counterpart among the new files mapped into the source folder. Example: old a.htm
		/// and b.htm against a new set holding only a.htm leaves b.htm in Except, so the result is
		/// false.
		/// </summary>
		private bool DetermineTotalUpdate(IEnumerable<IUrl> relevant, IEnumerable<IUrl> oldSources, IUrl relevantBase)
		{
			if ((Project.IndexMap.Count == 0) && (Project.ConceptMap.Count == 0))
			{
				return true;
			}

			var sources = relevant.Where(r => r.CouldHaveKeywordsOrConcepts()).Select(r => r.ToReplacedPrefix(relevantBase, Project.SourceFolder));
			var oldStuff = oldSources.Where(o => o.CouldHaveKeywordsOrConcepts());

			var except = oldStuff.Except(sources);

			return !except.Any();
		}

		/// <summary>
		/// A project with one source file never reports deletions. Otherwise each old source except
		/// internal XLIFFs and skeletons is mirrored into the new folder. One found neither there
		/// nor under any other basis file's folder is returned as its target URL. The query is lazy
		/// and runs when Do calls ToList.
		/// </summary>
		private IEnumerable<IUrl> GetDeletedFiles(IUrl newerOriginalFolder, List<IUrl> newProjectFiles)
		{
			var oldProjectFiles = this.Project.CollectSourceFiles();
			if (oldProjectFiles.Count == 1)
			{
				return new IUrl[] { };
			}

			var otherBasisFiles = this.OtherBasisFiles.ToList();
			var deletedFileList = oldProjectFiles.Where(u => !u.IsInternalXliff() && !u.HasExtensionIn(XliffFile.SkeletonExtension))
				.Select(u => new { old = u, mapped = u.ToReplacedPrefix(Project.SourceFolder, newerOriginalFolder) })
				.Where(a => !a.mapped.DoesFileExist())
				.Where(a => !otherBasisFiles.Any(b => a.old.ToReplacedPrefix(Project.SourceFolder, b.ToFolder()).DoesFileExist()))
				.Select(a => Project.GetTargetUrl(a.old));
			return deletedFileList;
		}

		// the original files picked outside the first one's folder (a DITA map from another folder): their files stand at the project's
		// root, so the newer version of the first file's folder does not have them; they are still where they came from
		private IEnumerable<Url> OtherBasisFiles
		{
			get
			{
				UrlList basis = this.Project.BasisFiles;
				// Example: a basis of docs/main.ditamap, docs/sub/x.ditamap and other/y.ditamap
				// yields only other/y.ditamap.
				return basis.Skip(1).Where(b => !basis[0].ToFolder().IsPrefixOf(b));
			}
		}

		private bool CopyNewOriginalToTemp(FileSystem fs, IUrl updatedOriginal, IUrl tempSource)
		{
			// "Special" cases are where we should let copy controller do the work...
			if (updatedOriginal.HasExtensionIn("book;ditamap") || (updatedOriginal.IsMifBook() || updatedOriginal.IsFileArchive))
			{
				// Returns true without copying, leaving those types to the copy controller; an fm
				// file returns false when SmartCopy copied nothing.
				return true;
			}
			else if (updatedOriginal.HasExtensionIn("fm"))
			{
				var temp = SmartCopy(updatedOriginal.ToFolder(), updatedOriginal, tempSource);
				return (temp != null);
			}

			// Plain files are copied together with their property file when one exists.
			fs.CopyFileToFolder(updatedOriginal, tempSource);

			var fswprop = fs.GetFilePropertyFile(this.NewerOriginalFile);
			if (fswprop.DoesFileExist())
			{
				fs.CopyFileToFolder(fswprop, tempSource);
			}

			return true;
		}

		/// <summary>
		/// Mirrors every existing target file and its property file into tempTarget, clearing the
		/// read-only flag on the project copy first. A Flare package also brings its companion
		/// .flare file.
		/// </summary>
		private void CopyCurrentTargetToTemp(FileSystem fs, IUrl tempTarget)
		{
			foreach (var oldTargetFile in Project.TargetProjectFiles)
			{
				if (!oldTargetFile.DoesFileExist())
				{
					continue;
				}

				// Save the old file to the target folder...
				var tempTargetNewBase = oldTargetFile.ToReplacedPrefix(Project.TargetFolder, tempTarget);
				fs.SetReadOnly(oldTargetFile, false);
				fs.CopyFile(oldTargetFile, tempTargetNewBase);

				var fswprop = fs.GetFilePropertyFile(oldTargetFile);
				if (fswprop.DoesFileExist())
				{
					fs.CopyFile(fswprop, fswprop.ToReplacedPrefix(Project.TargetFolder, tempTarget));
				}

				if (oldTargetFile.HasExtensionIn(CatapultProject.FlarePackageExtensionList))
				{
					// Need to copy both the "foo.zip" and the "foo.flare"
					var flare = oldTargetFile.RemoveExtension().AddExtension(CatapultProject.FlareExtension);
					tempTargetNewBase = flare.ToReplacedPrefix(Project.TargetFolder, tempTarget);
					fs.SetReadOnly(flare, false);
					fs.CopyFile(flare, tempTargetNewBase);
				}
			}
		}

		private IUrl SmartCopy(IUrl baseFolder, IUrl updated, IUrl newFolder)
		{
			return SmartCopy(baseFolder, updated, newFolder, true, true, this.SourceLanguage);
		}

		/// <summary>
		/// Runs CopyProjectController for one file. Files with bad XML go into CorruptedFiles and
		/// out of RelevantFiles. The result is the first copied file whose name matches or whose
		/// extension is among the updated file's, or null when nothing was copied.
		/// </summary>
		private IUrl SmartCopy(IUrl baseFolder, IUrl updated, IUrl newFolder, bool ignoreXliff, bool leaveExisting, string language)
		{
			CopyProjectController cp = new CopyProjectController(baseFolder, new Url[] { updated.ToUrl() }, newFolder, language, ignoreXliff) { LeaveExisting = leaveExisting, ExecContext = this.ExecContext };
			cp.Copy();

			this.CorruptedFiles.AddRange(cp.BadXmlFiles.Keys);
			if ((this.RelevantFiles != null) && (this.RelevantFiles.Count > 0))
			{
				this.RelevantFiles = this.RelevantFiles.Except(cp.BadXmlFiles.Keys).ToList();
			}

			var updatedFileWhereverTheHellItIs = cp.CopiedFiles.FirstOrDefault(f => f.Name.Equals(updated.Name) || f.HasExtensionIn(updated.Extension));
			return updatedFileWhereverTheHellItIs;
		}

		private void Cleanup(FileSystem fs, IUrl stagingFolder, IUrl temporaryFolder)
		{
			// The temporary folder always goes. The staging folder goes only when it is an unpack
			// or copy folder rather than the newer original's own.
			if (temporaryFolder.DoesDirectoryExist())
			{
				fs.DeleteFolder(temporaryFolder, true);
			}

			if (!stagingFolder.Equals(this.NewerOriginalFile.ToFolder()))
			{
				fs.DeleteFolder(stagingFolder, true);
			}

			var updateLocations = temporaryFolder.ToFolder();
			// Also removes folders named like the LINGOUNPACK and MAPPYDIFF folders that
			// CollectRelevantFiles creates.
			var candidates = fs.CollectFolders(updateLocations, "LINGOUNPACK*;MAPPYDIFF*", FileTreeOperation.SkipFolders);
			foreach (var tempFolder in candidates)
			{
				fs.DeleteFolder(tempFolder, true);
			}
		}

		/// <summary>
		/// Merges updated stirngs into current and returns number of new strings requiring attention
		/// </summary>
		/// <param name="updated">Updated file</param>
		/// <param name="current">Old file</param>
		/// <returns>Number of new untranslated segments encountered</returns>
		private static int MergeStringMap(LingoStringMap updated, LingoStringMap current)
		{
			// Mutates and saves current, so the caller's restored map holds the merge result
			// afterwards.
			current.MergeMap(updated);
			current.Save();

			return current.Entries.Count(e => (e.DiffStatus == XmlDiffStatus.Inserted));
		}

		private IEnumerable<IUrl> CollectRelevantFiles(ref IUrl newRoot)
		{
			// An archive is unpacked first, and IDML content is then extracted into whatever root
			// is current.
			if (this.NewerOriginalFile.IsFileArchive)
			{
				newRoot = this.UnpackNewPackage();
			}

			if (this.NewerOriginalFile.HasExtensionIn("idml"))
			{
				newRoot = this.UnpackIdml(newRoot);
			}

			// FrameMaker and ditamap originals take their file list from a copy of everything the
			// original references.
			if (this.NewerOriginalFile.HasExtensionIn(FrameLingoProject.TranslationCandidateExtensions))
			{
				// Fm 'project' not properly modelled: need to bootstrap a new one to get the right file list...
				// Hackish but we run with it...
				return this.CollectMappyFiles(ref newRoot);
			}

			if (this.NewerOriginalFile.HasExtensionIn("ditamap"))
			{
				return this.CollectMappyFiles(ref newRoot);
			}

			var pattern = "*.*";
			var op = FileTreeOperation.Recurse;
			// Without subfolders, only the first source file and its .props file are collected
			// from the top folder.
			if (!this.Project.HasSubfolders)
			{
				pattern = this.Project.SourceProjectFiles.First().Name + ";" + this.Project.SourceProjectFiles.First().Name + ".props";
				op = FileTreeOperation.SkipFolders;
			}

			// Leaves out output, analyzer, report and version-control folders, backup MIF/FM/book
			// files, and Word or PowerPoint files whose names begin with ~$.
			Regex excludeStuff = new Regex("(/Analyzer/|/Project/Reports/|/Output/|/_Meta.xml$|scc$|/\\.(svn|hg|cvs|git)/|Thumbs\\.db(\\.props)?$|Project/Users|\\.\\w+\\.xml$|\\.backup\\.(mif|fm|book)$|\\.svn-base|/~\\$.*?\\.(docx?|pptx?)$)", RegexOptions.IgnoreCase);
			FileSystem fs = new FileSystem();
			// Unless newRoot is a special folder, source-control folders under it are excluded as
			// well.
			if (!newRoot.IsSpecialFolder)
			{
				fs.SetExcludeFilter2();
				fs.ExcludeFolders.AppendUnique(fs.CollectFolders(newRoot, LingoProject.SourceControlFolderFilter, FileTreeOperation.Recurse));
				fs.SetExcludeFilter2(LingoProject.SourceControlFolderFilter);
			}
			// A copy is taken because a lambda cannot capture a ref parameter such as newRoot. The
			// evaluator also rejects the Output and Analyzer folders directly under the root.
			var workaround = newRoot.Clone();
			fs.Evaluator = (u) => !excludeStuff.IsMatch(u.ToString()) && (!u.IsFolderPath || (! u.EqualsNormalizedPlain(workaround.AddFolder("Output")) && ! u.EqualsNormalizedPlain(workaround.AddFolder("Analyzer"))));

			var sourceTest = this.Project.SourceProjectFiles.First();
			// A Flare source collects the .flare files at the root plus everything matching the
			// pattern under Project and Content.
			if (sourceTest?.HasExtensionIn(CatapultProject.FlareExtension) == true)
			{
				var updated = fs.CollectFiles(newRoot, CatapultProject.FlareExtension, FileTreeOperation.SkipFolders);
				var projectFolder = newRoot.AddFolder("Project");
				updated.AddRange(fs.CollectFiles(projectFolder, pattern, FileTreeOperation.Recurse));
				var contentFolder = newRoot.AddFolder("Content");
				updated.AddRange(fs.CollectFiles(contentFolder, pattern, FileTreeOperation.Recurse));
				return updated.Cast<IUrl>();
			}

			return fs.CollectFiles(newRoot, pattern, op).Cast<IUrl>();
		}

		private IEnumerable<IUrl> CollectMappyFiles(ref IUrl newRoot)
		{
			var apple = Url.GenerateTemporaryDirectory("MAPPYDIFF");
			// LeaveExisting and SkipLanguageUpdating are set, and newRoot is redirected to the
			// copy folder so later prefix mapping works from there.
			CopyProjectController cp = new CopyProjectController(newRoot, new Url[] { this.NewerOriginalFile.ToUrl() }, apple, this.SourceLanguage) { LeaveExisting = true, SkipLanguageUpdating = true, ExecContext = this.ExecContext };
			cp.Copy();

			var updated = cp.CopiedFiles;
			newRoot = apple;
			return updated;
		}

		private IUrl UnpackNewPackage()
		{
			var apple = TELTATRO.CoreKit.Url.GenerateTemporaryDirectory("LINGOUNPACK");

			// The package is disposed once unpacked; the caller uses the new folder as its root.
			using (IFilePackage fancyDancyComplexFile = FileSystem.Shared.OpenReadOnlyPackage(this.NewerOriginalFile))
			{
				fancyDancyComplexFile.Unpack(apple);
			}

			return apple;
		}

		private IUrl UnpackIdml(IUrl tempSource)
		{
			// Extracts into a file of the newer original's name inside the given folder and
			// returns that folder unchanged.
			var tempFile = new Url(tempSource, this.NewerOriginalFile.GetFileName());
			IDMLDocument idml = new IDMLDocument();
			idml.ExtractContent((Url)this.NewerOriginalFile, tempFile);
			return tempSource;
		}

		private void StupidDelegateCancelDisabler()
		{
			// Wrappers around EnableCancelButton used to bracket the part of Do that cannot be
			// cancelled.
			this.EnableCancelButton(false);
		}

		private void StupidDelegateCancelEnabler()
		{
			this.EnableCancelButton(true);
		}

		private void UpdateLingoProjectFile(IUrl tempLingoProject, IEnumerable<IUrl> oldSources, IUrl newSource)
		{
			// Is there a "source" file of the same extension as the new one, or are we going from "foo.zip" to "foo.flare"?
			List<IUrl> candidates = oldSources.Where(u => u.Extension == newSource.Extension || (u.Extension == CatapultProject.FlarePackageExtensionList && newSource.Extension == CatapultProject.FlareExtension)).ToList();

			// Reports and changes nothing when no old source matches. Otherwise only the first
			// candidate's ProjectFile node gets its Source attribute rewritten.
			if (candidates.Count == 0)
			{
				this.UA.ReportException(string.Format("Unable to find a source project similar to {0} to update", newSource.Name));
				return;
			}

			var match = candidates[0];

			XmlDocument tempXmlLingomap = new XmlDocument();
			TELTATRO.XmlKit.XmlDocumentWrapper.Load(tempXmlLingomap, tempLingoProject);
			var pfnode = TELTATRO.XmlKit.XmlNodeWrapper.LookupChildWithAttribute(tempXmlLingomap.DocumentElement, "ProjectFile", "Source", "Source/" + match.Name);
			// The old source file is deleted when its name differs, except for a Flare package
			// whose .flare counterpart is the new source.
			if (!match.Name.Equals(newSource.Name))
			{
				if (!match.HasExtensionIn(CatapultProject.FlarePackageExtensionList) ||
					(match.RemoveExtension().AddExtension(CatapultProject.FlareExtension).Name != newSource.Name))
				{
					FileSystem.Shared.Delete(match);
				}
			}

			XmlNodeWrapper.SetAttribute(pfnode, "Source", tempLingoProject.ToFolder(), match.HasExtensionIn(CatapultProject.FlarePackageExtensionList) ? newSource.RemoveExtension().AddExtension(CatapultProject.FlarePackageExtensionList) : newSource);
			TELTATRO.XmlKit.XmlDocumentWrapper.Save(tempXmlLingomap, tempLingoProject);
		}

		private void ReportNothingToTranslate()
		{
			UA.ReportException("Unable to find any files that have changed.");
			// Marks the run as aborted so the dialog treats it as not done.
			base.UserAborted = true;
		}
		#endregion
	}
}
