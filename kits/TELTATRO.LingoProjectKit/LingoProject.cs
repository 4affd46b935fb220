using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;

using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.LingoMachineTranslationKit;
using TELTATRO.LingoTranslationMemoryInterfaceKit;
using TELTATRO.ReplicatedFileSystemKit;
using TELTATRO.XmlKit;

namespace TELTATRO.LingoProjectKit {
	/// <summary>
	/// A Lingo project: name.liprj in the folder name.liprjf, beside the folders Source (copies of the original files),
	/// Target (the copies being translated), Data (report, logs, keyword maps), Backups and Output. The root
	/// &lt;LingoProject xml:lang="target" SourceLanguage="source" FileFormatVersion="n"&gt; holds
	/// &lt;ProjectFile Source="" Target=""/&gt; (the files the project was made from), &lt;TMConnection Connection="" ReadOnly=""
	/// Type="StandAlone|Server"/&gt; and one &lt;File Url=""/&gt; per file to translate, with its properties as attributes
	/// (SegmentCount, TranslationStatus, DiffStatus, Title, Tags). Urls are relative to the project folder.
	/// Changes to files' properties are saved at once.
	/// </summary>
	public class LingoProject : LingoFile, IProject, IDisposable {
		#region File types

		/// <summary>The project file's extension.</summary>
		public static string Extension { get { return "liprj"; } }
		/// <summary>The project folder's extension.</summary>
		public static string FolderExtension { get { return "liprjf"; } }
		/// <summary>The extension of a packed project.</summary>
		public static string PackageExtension { get { return "liprjzip"; } }
		/// <summary>The extensions of project files.</summary>
		public static string ExtensionList { get { return Extension; } }
		/// <summary>The extensions of packages that open as projects.</summary>
		public static string OpenPackageExtensionList { get { return PackageExtension; } }
		/// <summary>The file format version this kit writes.</summary>
		public const int CurrentFileFormatVersion = 1;

		/// <summary>Image files (translated through their property files).</summary>
		public static string ImageExtensionList { get { return "bmp;gif;jpg;jpeg;png;tif;tiff;emf;wmf"; } }
		/// <summary>Word documents.</summary>
		public static string WordDocumentExtensionList { get { return "doc;docx"; } }
		/// <summary>PowerPoint documents.</summary>
		public static string PowerPointExtensionList { get { return "ppt;pptx"; } }
		/// <summary>Word and PowerPoint documents.</summary>
		public static string OfficeDocumentExtensionList { get { return WordDocumentExtensionList + ";" + PowerPointExtensionList; } }
		/// <summary>The text and XML files a project translates (topics, snippets, layouts, TOCs, ...).</summary>
		public static string TranslationCandidateExtensions { get { return "htm;html;xhtml;xml;txt;resx;flsnp;flmsp;flpgl;fltoc;flbrs;flglo;flvar;flixl"; } }
		/// <summary><see cref="TranslationCandidateExtensions"/> as file name patterns.</summary>
		public static string TranslationCandidatePatterns { get { return Url.ExtensionListToPatternList(TranslationCandidateExtensions); } }
		/// <summary>The folders of source control systems, as name patterns.</summary>
		public static string SourceControlFolderFilter { get { return ".svn;_svn;.hg;.git;CVS"; } }
		/// <summary>Whether projects work with termbases.</summary>
		public static bool SupportsTermbase { get { return true; } }

		#endregion
		#region Fields

		private readonly Dictionary<IUrl, XmlElement> mFiles = new Dictionary<IUrl, XmlElement>();
		private ITranslationMemoryController mProjectTMController;
		private readonly HashSet<IUrl> mRecentlyCompleted = new HashSet<IUrl>();
		private RfsFileSystem mRootRfs;
		private ExecContext mExecContext;
		private XmlDocument mReport;
		private DateTime mReportTime;

		#endregion
		#region Creating, loading and closing

		/// <summary>An empty project; <see cref="LingoFile.Load"/> reads one.</summary>
		public LingoProject() {
			CanExport = true;
		}

		/// <summary>The project saved at url.</summary>
		public static LingoProject Create(IUrl url) {
			LingoProject project = new LingoProject();
			project.Load(url);
			return project;
		}

		/// <summary>What went wrong while loading that did not stop it (the translation memories), or null.</summary>
		public Exception SavedException { get; private set; }

		/// <summary>Where the project's jobs (and its translation memories) report.</summary>
		public ExecContext ExecContext {
			get { return mExecContext; }
			set {
				mExecContext = value;
				TranslationMemoryController tm = ProjectTMController as TranslationMemoryController;
				if (tm != null)
					tm.ExecContext = value;
			}
		}

		/// <summary>The editor showing the project's properties, if one is open.</summary>
		public Editor CurrentEditor { get; set; }

		/// <summary>Reads the project file again.</summary>
		public void Reload() {
			Load(SourceUrl);
		}

		/// <summary>Indexes the files and connects the translation memories.</summary>
		protected override void Cache() {
			base.Cache();
			mFiles.Clear();
			foreach (XmlElement file in Root.LookupChildren("File"))
				mFiles[Key(file.GetAttributeUrl("Url", BaseUrl))] = file;
			try {
				SavedException = null;
				ProjectMTController = new LingoMTController(SourceLanguage, Language);
				foreach (XmlNode node in Root.LookupChildren("MTProvider"))
					ProjectMTController.AddWrapper((MTProviders)Enum.Parse(typeof(MTProviders), node.GetAttributeString("Name")));
				LoadProjectTMController();
			} catch (Exception e) {
				SavedException = e;
			}
		}

		/// <summary>Writes the translation memory connections.</summary>
		protected override void Uncache() {
			base.Uncache();
			SaveProjectTMController();
			Root.RemoveChildren("MTProvider");
			foreach (IMTWrapper wrapper in ProjectMTController.Wrappers)
				Root.AddChild("MTProvider").SetAttribute("Name", wrapper.MTProviderName());
		}

		/// <summary>Closes the translation memories and stops watching the project folder.</summary>
		public void Dispose() {
			if (ProjectTMController != null)
				ProjectTMController.Dispose();
			if (mRootRfs != null)
				mRootRfs.StopWatchingRoot(BaseUrl);
			mRootRfs = null;
		}

		/// <summary>Whether the file was written by an older version and needs <see cref="TryToUpgradeProjectFile"/>.</summary>
		public bool NeedsFormatUpdate {
			get { return Root.GetAttributeInt("FileFormatVersion", 0) < CurrentFileFormatVersion; }
		}

		/// <summary>Brings the project file to the current format.</summary>
		public virtual bool TryToUpgradeProjectFile() {
			SetAttribute("FileFormatVersion", CurrentFileFormatVersion);
			Save();
			return true;
		}

		#endregion
		#region Languages and settings

		/// <summary>The target language.</summary>
		public string Language {
			get { return LookupAttributeString("xml:lang", null); }
		}

		/// <summary>The project's settings in the registry.</summary>
		public virtual Registry GetProjectRegistry() {
			if (SourceUrl == null) return null;
			return new Registry(Registry.Shared, "Projects/Project" + SourceUrl.GetHashCode());
		}

		/// <summary>The value shown for path in the project editor: prop/name and prop/location; else defValue.</summary>
		public object GetDefaultValue(PropertyPath path, object defValue) {
			if (path.TryGetAt(0) != "prop") return defValue;
			switch (path.TryGetAt(1)) {
				case "name": return SourceUrl.NameWithoutExtension;
				case "location": return BaseUrl.ToFileSystemPath().TrimEnd(Path.DirectorySeparatorChar);
				default: return defValue;
			}
		}

		/// <summary>Whether a translation is copied to the file's other segments with the same source.</summary>
		public bool AutoPropagateCurrent {
			get { return LookupAttributeString("AutoPropagate", "true") != "false"; }
		}

		#endregion
		#region Translation memories

		/// <summary>The project's translation memories (read from its TMConnection elements, written back when set and when it is saved).</summary>
		public ITranslationMemoryController ProjectTMController {
			get { return mProjectTMController; }
			set {
				mProjectTMController = value;
				if (value == null && Root != null) Root.RemoveChildren("TMConnection"); // no memory chosen
				SaveProjectTMController();
			}
		}

		/// <summary>The project's machine translation providers (read from its MTProvider Name="" elements, written back when it is saved).</summary>
		public IMTController ProjectMTController { get; set; }

		/// <summary>The lowest match score put into a segment without asking (100 without memories).</summary>
		public int AcceptFuzzyThreshold {
			get { return ProjectTMController == null ? 100 : ProjectTMController.AcceptFuzzyThreshold; }
		}

		/// <summary>Makes <see cref="ProjectTMController"/> from the TMConnection elements (a local memory's Connection is
		/// relative to the memories folder, a server memory's is its lingo: url).</summary>
		protected void LoadProjectTMController() {
			if (ProjectTMController != null)
				ProjectTMController.Dispose();
			LingoTranslationMemoryController controller = new LingoTranslationMemoryController { ExecContext = ExecContext };
			if (Root != null) {
				foreach (XmlNode node in Root.LookupChildren("TMConnection")) {
					string connection = node.GetAttributeString("Connection");
					IUrl url = node.GetAttributeString("Type") == "Server" ? new Url(connection) : new Url(LingoTranslationMemoryController.TMLocation, connection);
					bool readOnly;
					bool.TryParse(node.GetAttributeString("ReadOnly"), out readOnly);
					controller.TMConnections.Add(LingoTranslationMemoryController.CreateConnection(url, readOnly));
				}
			}
			ProjectTMController = controller;
		}

		private void SaveProjectTMController() {
			if (ProjectTMController == null || Root == null) return;
			Root.RemoveChildren("TMConnection");
			foreach (ITranslationMemoryConnection tm in ProjectTMController.TMConnections) {
				XmlNode node = Root.AddChild("TMConnection");
				bool server = LingoTranslationMemoryController.IsServerUrl(tm.ConnectionUrl);
				if (server)
					node.SetAttribute("Connection", tm.ConnectionUrl);
				else
					node.SetAttribute("Connection", LingoTranslationMemoryController.TMLocation, tm.ConnectionUrl);
				node.SetAttribute("ReadOnly", tm.IsReadOnly);
				node.SetAttribute("Type", server ? "Server" : "StandAlone");
			}
		}

		#endregion
		#region Folders and files

		/// <summary>The copies of the original files.</summary>
		public virtual IUrl SourceFolder { get { return BaseUrl.AddFolder("Source"); } }
		/// <summary>The files being translated.</summary>
		public virtual IUrl TargetFolder { get { return BaseUrl.AddFolder("Target"); } }
		/// <summary>The folders the file list shows.</summary>
		public UrlList RootFolders { get { return new UrlList { TargetFolder.ToUrl() }; } }

		private IUrl DataFolder { get { return BaseUrl.AddFolder("Data"); } }

		/// <summary>The file system of the project folder, watched for outside changes.</summary>
		public RfsFileSystem RootRfs {
			get { return mRootRfs ?? (mRootRfs = new RfsNativeFileSystem(BaseUrl)); }
		}

		/// <summary>The files the project was made from, in the Source folder.</summary>
		public UrlList SourceProjectFiles { get { return ProjectFiles("Source"); } }
		/// <summary>Their copies in the Target folder.</summary>
		public UrlList TargetProjectFiles { get { return ProjectFiles("Target"); } }

		private UrlList ProjectFiles(string attr) {
			return new UrlList(Root.LookupChildren("ProjectFile").Cast<XmlNode>()
				.Select(n => n.GetAttributeUrl(attr, BaseUrl)).Where(u => u != null));
		}

		/// <summary>Records the original files the project was made from.</summary>
		public void SetBasisInformation(UrlList sourceFiles) {
			Root.RemoveChildren("Basis");
			foreach (Url file in sourceFiles)
				Root.AddChild("Basis").SetAttribute("Url", file);
			Save();
		}

		/// <summary>The recorded original files, the first one first.</summary>
		public UrlList BasisFiles {
			get { return new UrlList(Root.LookupChildren("Basis").Cast<XmlNode>().Select(n => n.GetAttributeString("Url"))); }
		}

		/// <summary>Renames the recorded original files to updatedName (keeping their extensions).</summary>
		public virtual void RenameBasisProject(string updatedName) {
			foreach (XmlNode basis in Root.LookupChildren("Basis")) {
				IUrl url = new Url(basis.GetAttributeString("Url"));
				basis.SetAttribute("Url", url.ToFolder().AddFile(updatedName).AddExtension(url.Extension));
			}
			Save();
		}

		/// <summary>Adds the files to translate, with their segment counts and tags (originalFolder, where they were copied from, is not kept).</summary>
		public void AddFiles(IUrl originalFolder, IEnumerable<KeyValuePair<IUrl, int>> filesWithCounts, IDictionary<IUrl, StringList> filesWithTags) {
			foreach (KeyValuePair<IUrl, int> pair in filesWithCounts) {
				XmlElement file = FileElement(pair.Key) ?? AddFileElement(pair.Key);
				file.SetAttribute("SegmentCount", pair.Value);
				StringList tags;
				if (filesWithTags != null && filesWithTags.TryGetValue(pair.Key, out tags) && tags.Count > 0)
					file.SetAttribute("Tags", string.Join(",", tags));
			}
			Save();
		}

		/// <summary>Drops the files from the project (as files to translate and as project files).</summary>
		public void RemoveFilesFromList(IEnumerable<IUrl> files) {
			foreach (IUrl url in files) {
				XmlElement file = FileElement(url);
				if (file != null) {
					Root.RemoveChild(file);
					mFiles.Remove(Key(url));
				}
				foreach (XmlNode pf in Root.LookupChildren("ProjectFile").Cast<XmlNode>().ToList())
					if (url.Equals(pf.GetAttributeUrl("Source", BaseUrl)) || url.Equals(pf.GetAttributeUrl("Target", BaseUrl)))
						Root.RemoveChild(pf);
			}
			Save();
		}

		/// <summary>The files to translate.</summary>
		public UrlList CollectFiles() {
			return CollectFiles(RootRfs);
		}

		/// <summary>The files to translate that exist in rfs.</summary>
		public virtual UrlList CollectFiles(RfsFileSystem rfs) {
			return new UrlList(mFiles.Keys.Where(rfs.DoesExist));
		}

		/// <summary>The files in the Source folder.</summary>
		public UrlList CollectSourceFiles() {
			return CollectSourceFiles(FileSystem.Shared);
		}

		/// <summary>The files in the Source folder, walked by fs.</summary>
		public virtual UrlList CollectSourceFiles(FileSystem fs) {
			return fs.CollectFiles(SourceFolder, null, FileTreeOperation.Recursive);
		}

		/// <summary>Whether url is a file to translate, or a folder holding one.</summary>
		public bool Evaluator(IUrl url) {
			if (url.IsFolderPath)
				return mFiles.Keys.Any(url.IsPrefixOf);
			return mFiles.ContainsKey(Key(url));
		}

		/// <summary>Whether url (or its target) is a file to translate.</summary>
		public bool CanTranslate(IUrl url) {
			return mFiles.ContainsKey(Key(GetTargetUrl(url)));
		}

		/// <summary>Whether some files to translate lie in sub folders of the Target folder.</summary>
		public bool HasSubfolders {
			get { return mFiles.Keys.Any(u => !u.ToFolder().EqualsNormalizedPlain(TargetFolder)); }
		}

		/// <summary>Whether files can be dropped into the file list (never: files join a project when it is made).</summary>
		public bool SupportsPaste {
			get { return false; }
		}

		/// <summary>The copy in the Source folder of a file in the Target folder.</summary>
		public virtual IUrl GetSourceUrl(IUrl targetFile) {
			return TargetFolder.IsPrefixOf(targetFile) ? targetFile.ToReplacedPrefix(TargetFolder, SourceFolder) : targetFile;
		}

		/// <summary>The copy in the Target folder of a file in the Source folder.</summary>
		public virtual IUrl GetTargetUrl(IUrl sourceFile) {
			return SourceFolder.IsPrefixOf(sourceFile) ? sourceFile.ToReplacedPrefix(SourceFolder, TargetFolder) : sourceFile;
		}

		/// <summary>The name shown for file.</summary>
		public virtual string GetDisplayName(IUrl file) {
			return file.Name;
		}

		#endregion
		#region File properties

		private static readonly string[] smFileProperties = { "segmentCount", "translationStatus", "diffStatus", "title" };

		/// <summary>Whether the project keeps prop (segmentCount, translationStatus, diffStatus, title) for file.</summary>
		public virtual bool IsFileProperty(IUrl file, string prop) {
			return FileElement(file) != null && smFileProperties.Contains(prop);
		}

		/// <summary>The property prop of file: a <see cref="FileTranslationStatus"/>, an int (segmentCount), an XmlDiffStatus, or the text kept; null when file is not a file to translate.</summary>
		public virtual object LookupFileProperty(IUrl file, string prop) {
			XmlElement element = FileElement(file);
			if (element == null) return null;
			switch (prop) {
				case "translationStatus": return GetTranslationStatus(file);
				case "segmentCount": return LookupSegmentCount(file);
				case "diffStatus": return GetFileDiffStatus(file);
				default: return prop == null ? null : element.GetAttributeString(prop.Capitalize());
			}
		}

		/// <summary>The property prop of file (no property is inherited from the file's folders).</summary>
		public virtual object LookupInheritedFileProperty(IUrl file, string prop) {
			return LookupFileProperty(file, prop);
		}

		/// <summary>Sets and saves the property prop of file (a translationStatus may be a status or its code); false when file is not a file to translate.</summary>
		public virtual bool SetFileProperty(IUrl file, string prop, object value) {
			XmlElement element = FileElement(file);
			if (element == null) return false;
			if (prop == "translationStatus")
				value = value as FileTranslationStatus ?? FileTranslationStatus.StatusWithCode(value as string);
			SetFileAttribute(file, prop.Capitalize(), value);
			return true;
		}

		/// <summary>Adds the pages of the properties dialog of the files urls.</summary>
		public virtual void SetupPropertiesDialog(PropertiesDialog dialog, UrlList urls) {
			dialog.HelpSystemCSHID = "Properties_Dialog_Generic";
			dialog.AddPage(new BasicFilePropertyDialogPage { HelpSystemCSHID = "Properties_Dialog_Generic_Basic_Tab" });
		}

		/// <summary>The translation status of file (<see cref="FileTranslationStatus.Untranslated"/> when none is kept).</summary>
		public FileTranslationStatus GetTranslationStatus(IUrl file) {
			XmlElement element = FileElement(file);
			return FileTranslationStatus.StatusWithCode(element == null ? null : element.GetAttributeString("TranslationStatus"));
		}

		/// <summary>Sets and saves the translation status of file.</summary>
		public void SetTranslationStatus(IUrl file, FileTranslationStatus status) {
			SetFileAttribute(file, "TranslationStatus", status);
		}

		/// <summary>The number of segments of file (0 when unknown).</summary>
		public int LookupSegmentCount(IUrl file) {
			XmlElement element = FileElement(file);
			return element == null ? 0 : element.GetAttributeInt("SegmentCount", 0);
		}

		/// <summary>How file differs from its version before the last update (Empty when no update changed it).</summary>
		public XmlDiffStatus GetFileDiffStatus(IUrl file) {
			XmlElement element = FileElement(file);
			return element == null ? XmlDiffStatus.Empty : element.GetAttributeEnum("DiffStatus", XmlDiffStatus.Empty);
		}

		/// <summary>Sets and saves how file differs from its version before the update.</summary>
		public void SetFileDiffStatus(IUrl file, XmlDiffStatus status) {
			SetFileAttribute(file, "DiffStatus", status);
		}

		/// <summary>Forgets the differences of the last update (before a new one).</summary>
		public void ResetDiffs() {
			foreach (XmlElement file in mFiles.Values)
				file.RemoveAttribute("DiffStatus");
			Save();
		}

		/// <summary>The completed files.</summary>
		public IEnumerable<IUrl> AllCompleted {
			get { return mFiles.Keys.Where(u => GetTranslationStatus(u) == FileTranslationStatus.Completed).ToList(); }
		}

		/// <summary>The files completed since the project was opened.</summary>
		public IEnumerable<IUrl> RecentlyCompleted {
			get { return AllCompleted.Where(mRecentlyCompleted.Contains).ToList(); }
		}

		private void SetFileAttribute(IUrl file, string name, object value) {
			XmlElement element = FileElement(file);
			if (element == null) return;
			FileTranslationStatus status = value as FileTranslationStatus;
			if (status != null) {
				if (status == FileTranslationStatus.Completed)
					mRecentlyCompleted.Add(Key(file));
				value = status == FileTranslationStatus.Untranslated ? null : status.Code;
			}
			element.SetAttribute(name, value);
			Save();
		}

		#endregion
		#region File tags, conditions and variables

		/// <summary>The long tags (see <see cref="FileTagSetFile"/>) of file.</summary>
		public StringList GetFileTagsForFile(IUrl file) {
			XmlElement element = FileElement(file);
			return element == null ? new StringList(',') : element.GetAttributeStringList("Tags", ',');
		}

		/// <summary>Sets and saves the long tags of file.</summary>
		public void SetFileTagsForFile(IUrl file, StringList tags) {
			SetFileAttribute(file, "Tags", tags == null || tags.Count == 0 ? null : string.Join(",", tags));
		}

		/// <summary>The tag sets the files' tags come from.</summary>
		public IEnumerable<string> UsedTagSets {
			get {
				string set = null, name = null;
				return mFiles.Keys.SelectMany(GetFileTagsForFile).Select(t => { FileTagSetFile.SplitLongFileTag(t, ref set, ref name); return set; }).Distinct().ToList();
			}
		}

		/// <summary>The condition tags ("set.name") on the root element of file (its TorbeTra:conditions), or null.</summary>
		public StringList TryGetConditionsForFile(IUrl file) {
			if (!file.DoesFileExist() || !XmlDocumentWrapper.IsXmlFile(file)) return null;
			try {
				using (XmlReader reader = XmlReader.Create(file.ToFileSystemPath(), new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null })) {
					reader.MoveToContent();
					string conditions = reader.GetAttribute("conditions", XmlDocumentWrapper.TorbeTraURI);
					return string.IsNullOrEmpty(conditions) ? null : new StringList(conditions, ',');
				}
			} catch (XmlException) {
				return null;
			}
		}

		/// <summary>The background colour of the condition tag longname ("set.name"), from the condition tag sets
		/// (*.flcts, &lt;ConditionTag Name="" BackgroundColor=""/&gt;) in the Target folder; white when none defines it.</summary>
		public Color GetConditionTagBackgroundColor(string longname) {
			string set = null, name = null;
			FileTagSetFile.SplitLongFileTag(longname, ref set, ref name);
			foreach (Url url in FileSystem.Shared.CollectFiles(TargetFolder, set + ".flcts", FileTreeOperation.Recursive)) {
				XmlDocument doc = new XmlDocument();
				doc.Load(url);
				XmlNode tag = doc.DocumentElement.LookupChildWithAttribute("ConditionTag", "Name", name);
				string color = tag == null ? null : tag.GetAttributeString("BackgroundColor");
				if (!string.IsNullOrEmpty(color))
					return ColorTranslator.FromHtml(color);
			}
			return Color.White;
		}

		/// <summary>A row of squares in the colours of conditions, or null when there are none.</summary>
		public Image CreateIndicatorImage(StringList conditions) {
			if (conditions == null || conditions.Count == 0) return null;
			const int size = 8;
			Bitmap image = new Bitmap(conditions.Count * size, size);
			using (Graphics g = Graphics.FromImage(image)) {
				for (int i = 0; i < conditions.Count; i++) {
					using (Brush brush = new SolidBrush(GetConditionTagBackgroundColor(conditions[i])))
						g.FillRectangle(brush, i * size, 0, size - 1, size - 1);
					g.DrawRectangle(Pens.Gray, i * size, 0, size - 2, size - 2);
				}
			}
			return image;
		}

		/// <summary>The variable set file set.flvar in the Target folder, or null.</summary>
		public IUrl GetVariableSetUrl(string set) {
			return FileSystem.Shared.CollectFiles(TargetFolder, set + ".flvar", FileTreeOperation.Recursive).FirstOrDefault();
		}

		/// <summary>The value of the variable longname ("set.name"): the text of its &lt;Variable Name=""&gt; in the set, or null.</summary>
		public virtual string GetVariableValue(string longname) {
			string set = null, name = null;
			FileTagSetFile.SplitLongFileTag(longname, ref set, ref name);
			IUrl url = GetVariableSetUrl(set);
			if (url == null) return null;
			XmlDocument doc = new XmlDocument();
			doc.Load(url);
			XmlNode variable = doc.DocumentElement.LookupChildWithAttribute("Variable", "Name", name);
			return variable == null ? null : variable.InnerText;
		}

		#endregion
		#region File list filters

		/// <summary>Adds "Translation Candidates" and one filter per extension of the files to translate.</summary>
		public virtual void LoadFileFilters(DialogItemList filters) {
			filters.Add(new DialogItem(DefaultFilter, "Translation Candidates"));
			foreach (string extension in FileExtensions())
				filters.Add(new DialogItem(extension, extension + " files"));
		}

		/// <summary>The extensions of all the files to translate.</summary>
		public virtual string DefaultFilter {
			get { return string.Join(";", FileExtensions()); }
		}

		/// <summary>The name patterns of the files to translate.</summary>
		public string GetFindFilePatterns() {
			return Url.ExtensionListToPatternList(DefaultFilter);
		}

		private IEnumerable<string> FileExtensions() {
			return mFiles.Keys.Select(u => u.Extension.ToLowerInvariant()).Distinct().OrderBy(e => e);
		}

		#endregion
		#region Capabilities

		/// <summary>Whether the translated files can be exported.</summary>
		public bool CanExport { get; protected set; }

		/// <summary>Whether the project can be updated from a newer version of its original files.</summary>
		public virtual bool CanDiff { get { return SourceProjectFiles.Count > 0; } }

		/// <summary>Whether files can be bundled for a translator.</summary>
		public virtual bool CanBundle { get { return true; } }

		/// <summary>Whether a translated bundle can be merged back.</summary>
		public bool CanMerge { get { return CanBundle; } }

		/// <summary>Whether an export goes to a folder (else to one file, when the project is one file).</summary>
		public virtual bool RequiresFolderOnExport {
			get {
				UrlList targets = TargetProjectFiles;
				return !(targets.Count == 1 && mFiles.Count == 1 && mFiles.ContainsKey(Key(targets[0])));
			}
		}

		/// <summary>The program the export goes back to.</summary>
		public virtual string ExportApplicationName { get { return "Original Format"; } }

		/// <summary>The id of that program when it is a TorbeTra program, else null.</summary>
		public virtual string ExportApplicationID { get { return null; } }

		/// <summary>Whether the project keeps index keywords and concepts (maps of the topics' keywords).</summary>
		public virtual bool SupportsKeywords { get { return false; } }

		/// <summary>Adds the index keywords of file to <see cref="IndexMap"/>; for projects that <see cref="SupportsKeywords"/>.</summary>
		public virtual void UpdateIndexCache(IUrl file) {
			throw new NotSupportedException("This project keeps no index keywords.");
		}

		/// <summary>Adds the concepts of file to <see cref="ConceptMap"/>; for projects that <see cref="SupportsKeywords"/>.</summary>
		public virtual void UpdateAlinkCache(IUrl file) {
			throw new NotSupportedException("This project keeps no concepts.");
		}

		#endregion
		#region Data files

		/// <summary>The translatable index keywords.</summary>
		public IUrl IndexMapUrl { get { return DataFolder.AddFile(SourceUrl.NameWithoutExtension + ".liindexmap"); } }
		/// <summary>The translatable concept terms.</summary>
		public IUrl ConceptMapUrl { get { return DataFolder.AddFile(SourceUrl.NameWithoutExtension + ".liconceptmap"); } }
		/// <summary>The index keywords (empty when there is no map).</summary>
		public LingoStringMap IndexMap { get { return LoadMap(IndexMapUrl); } }
		/// <summary>The concept terms (empty when there is no map).</summary>
		public LingoStringMap ConceptMap { get { return LoadMap(ConceptMapUrl); } }

		private static LingoStringMap LoadMap(IUrl url) {
			LingoStringMap map = new LingoStringMap();
			if (url.DoesFileExist())
				map.Load(url);
			return map;
		}

		/// <summary>The file name of the statistics report (also at the root of a bundle).</summary>
		public const string ReportName = "Statistics.html";
		/// <summary>The statistics report.</summary>
		public IUrl ReportUrl { get { return DataFolder.AddFile(ReportName); } }
		/// <summary>Whether there is a statistics report.</summary>
		public bool HasReport { get { return ReportUrl.DoesFileExist(); } }

		/// <summary>The statistics report, or null.</summary>
		public XmlDocument Report {
			get {
				if (!HasReport) return null;
				DateTime time = ReportUrl.TryGetLastWriteTime();
				if (mReport == null || time != mReportTime) {
					mReport = new XmlDocument();
					mReport.Load(ReportUrl);
					mReportTime = time;
				}
				return mReport;
			}
		}

		/// <summary>Where the next bundle for a translator goes.</summary>
		public IUrl NewBundleUrl {
			get { return BaseUrl.AddFolder("Output").AddFile(SourceUrl.NameWithoutExtension + "_" + Language + ".zip"); }
		}

		/// <summary>Where logs of the project's jobs are saved.</summary>
		public IUrl LogFolder { get { return DataFolder.AddFolder("Logs"); } }

		/// <summary>The saved logs.</summary>
		public UrlList LogFiles {
			get { return FileSystem.Shared.CollectFiles(LogFolder, "*." + LogFile.Extension, FileTreeOperation.SingleLevel); }
		}

		#endregion
		#region Helpers

		private static IUrl Key(IUrl url) {
			return new Url(url.PlainPath);
		}

		private XmlElement FileElement(IUrl url) {
			XmlElement file;
			return url != null && mFiles.TryGetValue(Key(url), out file) ? file : null;
		}

		private XmlElement AddFileElement(IUrl url) {
			XmlElement file = (XmlElement)Root.AddChild("File");
			file.SetAttribute("Url", BaseUrl, url);
			mFiles[Key(url)] = file;
			return file;
		}

		#endregion
	}
}
