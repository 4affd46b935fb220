namespace TELTATRO.LingoControlsKit
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml;

    using TELTATRO.AppKit;
    using TELTATRO.CoreKit;
    using TELTATRO.LingoProjectKit;
    using TELTATRO.LingoTranslationMemoryInterfaceKit;
    using TELTATRO.LingoMachineTranslationKit;
    using TELTATRO.XliffKit;
    using TELTATRO.XmlKit;

    /// <summary>
    /// Provides a user interface to create a new Lingo project
    /// </summary>
    public class GenerateDialog : Dialog
    {
        #region Data

        /// <summary>
        /// Service Container for the dialog box to create a new Lingo project
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Progress bar #1
        /// </summary>
        private ProgressBar mProgressBar;

        /// <summary>
        /// Progress bar #2
        /// </summary>
        private ProgressBar mProgressBar2;

        /// <summary>
        /// The label that displays the status
        /// </summary>
        private Label mStatus;

        /// <summary>
        /// The label that displays the status
        /// </summary>
        private Label mStatus2;

        /// <summary>
        /// The button for finish
        /// </summary>
        private Button mFinish;

        /// <summary>
        /// Control shown on the form that shows the output of the log
        /// and error pages
        /// </summary>
        private OutputTabControl mOutput;

        /// <summary>
        /// Save the log to a file when it is loaded
        /// </summary>
        private Button mSave;
        #endregion

        #region Basic properties
        /// <summary>
        /// Gets the local for the log file for the project, whether it exists or not
        /// </summary>
        protected virtual IUrl LogLocation
        {
            get
            {
                DateTime d = DateTime.UtcNow;
                // The name is the report title, a space, an eight-digit date, a space, a six-digit
                // time and the log extension. The invariant culture keeps these digits the same
                // under any user locale. The date and time are in UTC, while SaveLog stamps the
                // log itself with local time.
                return new Url(this.Project.LogFolder, string.Format("{0} {1}.{2}", this.ReportTitle, d.ToString("yyyyMMdd HHmmss", DateTimeFormatInfo.InvariantInfo), LogFile.Extension));
            }
        }

        /// <summary>
        /// Gets the output control
        /// </summary>
        public override IOutputControl OutputControl
        {
            get
            {
                return mOutput;
            }
        }

        /// <summary>
        /// Gets the primary status message text label
        /// </summary>
        public override Control StatusBox
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return this.mStatus; }
        }

        /// <summary>
        /// Gets the secondary status message text label
        /// </summary>
        public override Control StatusBox2
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return this.mStatus2; }
        }

        /// <summary>
        /// Gets the primary progress bar
        /// </summary>
        public override ProgressBar ProgressBar
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return this.mProgressBar; }
        }

        /// <summary>
        /// Gets the secondary progress bar
        /// </summary>
        public override ProgressBar ProgressBar2
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return this.mProgressBar2; }
        }

        /// <summary>
        /// Gets the setting for copying primary status messages to the log; none for this dialog
        /// </summary>
        public override string CopyStatusMessagesToLog
        {
            // Null means no status messages are copied into the log.
            [System.Diagnostics.DebuggerStepThrough]
            get { return null; }
        }

        /// <summary>
        /// Gets the setting for copying secondary status messages to the log; none for this dialog
        /// </summary>
        public override string CopyStatus2MessagesToLog
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return null; }
        }

        /// <summary>
        /// Gets or sets the translation memory controller
        /// </summary>
        public ITranslationMemoryController TranslationMemory { get; set; }

        /// <summary>
        /// Gets or sets the machine translation controller
        /// </summary>
        public IMTController MTController { get; set; }

        /// <summary>
        /// Gets the new project created by this dialog
        /// </summary>
        public LingoProject Project { get; protected set; }

        /// <summary>
        /// Gets the new project file
        /// </summary>
        public IUrl NewProjectUrl { get; protected set; }

        /// <summary>
        /// Gets a collection of files with the number of lines each has
        /// </summary>
        public IEnumerable<KeyValuePair<IUrl, int>> FilesWithCounts { get; protected set; }

        /// <summary>
        /// Gets a collection of files with their tags
        /// </summary>
        public IDictionary<IUrl, StringList> FilesWithTags { get; protected set; }

        /// <summary>
        /// Gets a controller that is ready to copy the project into a new project
        /// </summary>
        private CopyProjectController SourceCopier { get; set; }

        /// <summary>
        /// Gets a controller that is ready to copy the source project to the target project
        /// </summary>
        private CopyProjectController TargetCopier { get; set; }

        /// <summary>
        /// Gets or sets the source language code
        /// </summary>
        protected string SourceLanguage { get; set; }

        /// <summary>
        /// Gets or sets the target language code
        /// </summary>
        protected string TargetLanguage { get; set; }

        /// <summary>
        /// Gets or sets the list of source files to copy
        /// </summary>
        protected UrlList SourceFiles { get; set; }

        /// <summary>
        /// Gets or sets the name of the folder that the new project should be created in
        /// </summary>
        protected string Folder { get; set; }

        /// <summary>
        /// Gets or sets the name of the project to create
        /// </summary>
        protected string ProjectName { get; set; }

        /// <summary>
        /// Gets or sets the WordML version of the source file if it exists
        /// </summary>
        protected string OfficeMLFile { get; set; }

        /// <summary>
        /// Gets the value indicating whether this dialog does any segmenting,
        /// determines whether copy controller will be created with sementation service
        /// </summary>
        protected virtual bool DoesSegmenting
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the report title to use in the log
        /// </summary>
        protected virtual string ReportTitle
        {
            get
            {
                return "Project Creation";
            }
        }

        /// <summary>
        /// Gets the log description to use in the log
        /// </summary>
        protected virtual string LogDescription
        {
            get
            {
                // Until both the source copier and the project exist, only the short text is used.
                if (SourceCopier == null || Project == null) { return "Started Lingo project"; }
                return string.Format("Started Lingo project to translate {0} from {1} into {2}",
                    SourceCopier.OriginalFiles,
                    XmlLanguageManager.Shared.GetName(Project.SourceLanguage),
                    XmlLanguageManager.Shared.GetName(Project.Language));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to replace variables
        /// </summary>
        public bool ReplaceVariables { get; set; }

        /// <summary>
        /// Gets or sets the url that defines the flare target file
        /// </summary>
        public IUrl FlareTargetFile { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to apply TM after generation.
        /// This option has no effect if there are no TM connections (e.g. TM dialog was canceled)
        /// </summary>
        private bool ApplyTM { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to apply MT after generation.
        /// This option has no effect if there are no MT engines (e.g. MT dialog was canceled)
        /// </summary>
        private bool ApplyMT { get; set; }

        #endregion

        /// <summary>
        /// Initializes a new instance of the GenerateDialog class. Used by the designer.
        /// </summary>
        protected GenerateDialog()
            : this(string.Empty, string.Empty, null, string.Empty, string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the GenerateDialog class
        /// </summary>
        /// <param name="srcLang">The source language</param>
        /// <param name="tgtLang">the target language</param>
        /// <param name="srcFiles">The url of the first file in the array.</param>
        /// <param name="folder">The name of the folder that the new project should be created in.</param>
        /// <param name="name">The new project file name</param>
        public GenerateDialog(string srcLang, string tgtLang, UrlList srcFiles, string folder, string name)
            : this(srcLang, tgtLang, srcFiles, folder, name, string.Empty, false, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the GenerateDialog class
        /// </summary>
        /// <param name="srcLang">The source language</param>
        /// <param name="tgtLang">the target language</param>
        /// <param name="srcFiles">The url of the first file in the array.</param>
        /// <param name="folder">The name of the folder that the new project should be created in.</param>
        /// <param name="name">The new project file name</param>
        /// <param name="wordmlfile">WordML equivalent of the source file</param>
        /// <param name="applyTM">To apply translation memory</param>
        /// <param name="applyMT">To apply machine translation</param>
        public GenerateDialog(string srcLang, string tgtLang, UrlList srcFiles, string folder, string name, string wordmlfile, bool applyTM, bool applyMT)
        {
            // Controls must exist before anything else touches them.
            this.InitializeComponent();
            this.SourceLanguage = srcLang;
            this.TargetLanguage = tgtLang;
            this.SourceFiles = srcFiles;
            this.Folder = folder;
            this.ProjectName = name;
            this.OfficeMLFile = wordmlfile;
            // With this set, Do runs through OnDoBackgroundThreadTask rather than on the UI
            // thread.
            this.EnableBackgroundThread = true;
            this.ApplyTM = applyTM;
            this.ApplyMT = applyMT;
        }

        /// <summary>
        /// Occurs when a control defined in the Dialog class is left clicked
        /// </summary>
        /// <param name="c">the control clicked</param>
        /// <returns>true if the message was processed</returns>
        protected override bool OnControlClicked(Control c)
        {
            // Returning true keeps the base class from handling the Save Log click as well.
            if (c == this.mSave)
            {
                this.SaveLog();
                return true;
            }

            return base.OnControlClicked(c);
        }

        /// <summary>
        /// Called when the user clicks the save log button.
        /// Default implementation saves the log to the project's log folder
        /// and tells the user where it was saved.
        /// Override this to choose a different location or extension for the log file.
        /// </summary>
        protected virtual void SaveLog()
        {
            DateTime d = DateTime.UtcNow;
            // The file name uses UTC time, while the log's Date holds local time.
            LogFile log = new LogFile() { Date = d.ToLocalTime(), Description = this.LogDescription };
            this.mOutput.WriteToFile(log);
            // LogLocation builds a new name from the current UTC time on every read, so the path
            // saved here and the name shown in the message below come from two separate reads of
            // the clock.
            log.Save(this.LogLocation);
            base.UA.ConfirmOK(string.Format("Log file saved to subfolder in project:\n\n{0}", this.LogLocation.Name));
            // The button is disabled after one save, so each run is saved at most once from it.
            this.mSave.Enabled = false;
        }

        /// <summary>
        /// Occurs on the creating of the dialog.
        /// </summary>
        /// <param name="e">EventArgs for this event</param>
        protected override void OnDialogInit(EventArgs e)
        {
            base.OnDialogInit(e);
            // Clears the designer placeholder text before work starts.
            this.SetStatus2(string.Empty);
        }

        /// <summary>
        /// Occurs when the background thread is starting
        /// </summary>
        /// <param name="e">EventArgs for this event</param>
        protected override void OnDoBackgroundThreadTask(EventArgs e)
        {
            this.Do();
        }

        /// <summary>
        /// Occurs when the background thread finished it's work.
        /// </summary>
        /// <param name="e">EventArgs for this event</param>
        protected override void OnBackgroundThreadFinished(EventArgs e)
        {
            this.MakeCancelButtonCloseButton();

            // set the default button
            this.AcceptButton = this.CancelButton;
            // From here on, the single button acts as both Enter and Escape and returns OK.
            this.AcceptButton.DialogResult = DialogResult.OK;

            // enable logging after completion of dialog
            this.mSave.Enabled = this.Project != null;

            // With no errors the dialog closes itself, with Abort if the user cancelled. With
            // errors and no cancel, it stays open so the error page can be read and the log saved.
            if (this.mOutput.ErrorPage.EntryCount == 0)
            {
                DialogResult result = DialogResult.OK;
                if (base.UserAborted)
                {
                    result = DialogResult.Abort;
                }

                this.CloseDialog(result);
            }
            else if (base.UserAborted)
            {
                this.CloseDialog(DialogResult.Abort);
            }
        }
        #region Methods

        /// <summary>
        /// Creates a new project by copying files, applying TM and generating Xliff with dialog UI 
        /// </summary>
        public virtual void Do()
        {
            // A fresh context per run. The copiers and generators below all share it for logging,
            // status and abort checks.
            base.ExecContext = new ExecContext(this);

            // Only the first source file with an Office extension is checked, and null is passed
            // when there is none. Returning here leaves Project null and no project folder
            // created.
            if (this.LackingOffice(this.SourceFiles.FirstOrDefault(u => u.HasExtensionIn(LingoProject.OfficeDocumentExtensionList))))
            {
                return;
            }

            this.CreateProjectMain();
        }

        #endregion

        /// <summary>
        /// Creates, caches data, and adds the index and concept maps to the files of the finished project. 
        /// The collection passed in should contain all the translated source files but not required. 
        /// The Project's file list is a good list to use here.
        /// </summary>
        /// <param name="sourceFiles">the original files to extract keywords from</param>
        protected virtual void SetupIndexAndConceptMaps(IEnumerable<Url> sourceFiles)
        {
            // return and do nothing if the project does not support keywords
            if (!this.Project.SupportsKeywords) { return; }

            string s;

            // Any exception thrown while caching, including the one from the abort check, is
            // reported and logged here rather than passed to the caller.
            try
            {
                foreach (var u in sourceFiles)
                {
                    this.ExecContext.ThrowOnAborted();
                    this.ExecContext.SetStatus2("Caching Index Keywords...");
                    this.Project.UpdateIndexCache(u);
                    this.ExecContext.SetStatus2("Caching Concepts...");
                    this.Project.UpdateAlinkCache(u);
                }
            }
            catch (Exception xx)
            {
                s = string.Format("Failed to create index and concept maps. Index and Concept keywords can not be translated for this project.\n\n{0}", xx.Message);
                if (xx.InnerException != null)
                {
                    s = s + "\n\n" + xx.InnerException.Message;
                }

                this.UA.ReportException(s);
                this.ExecContext.LogException(s);
            }
            finally
            {
                // Clean up the internal XLIFF and skeleton files
                var fp = new FileSystem { Evaluator = u => u.IsInternalXliff() || (u.HasExtensionIn(XliffFile.SkeletonExtension) && u.ToExtension(XliffFile.Extension).IsInternalXliff()) };
                // Only the top level of the source folder is searched. A .skl file is deleted only
                // when its .xlf counterpart counts as internal XLIFF. This runs even when caching
                // fails.
                var tempfiles = fp.CollectFiles(this.Project.SourceFolder, "*.xlf;*.skl", FileTreeOperation.SingleLevel);
                foreach (Url u in tempfiles)
                {
                    fp.DeleteFile(u);
                }
            }
        }

        private IUrl InitCopyControllers()
        {
            // An empty list is rejected before SourceFiles[0] is read below.
            if (this.SourceFiles.Count == 0)
            {
                throw new ApplicationException("No source files to translate, can't generate a Lingo project");
            }

            IUrl firstFile = this.SourceFiles[0];
            // With Folder F and ProjectName N, the project folder is F\N, plus the folder
            // extension unless N already has it. That folder holds Source, Target and the project
            // file N, plus the project extension unless present.
            IUrl folder = new Url(this.Folder).AddFolder(this.ProjectName);
            if (!folder.HasExtensionIn(LingoProject.FolderExtension))
            {
                folder = folder.AddExtension(LingoProject.FolderExtension);
            }

            IUrl source = folder.AddFolder("Source");
            IUrl target = folder.AddFolder("Target");
            this.NewProjectUrl = folder.AddFileEscaped(this.ProjectName);
            if (!this.NewProjectUrl.HasExtensionIn(LingoProject.Extension))
            {
                this.NewProjectUrl = this.NewProjectUrl.AddExtension(LingoProject.Extension);
            }

            this.SourceCopier = new CopyProjectController(
                firstFile.ToFolder(),
                this.SourceFiles,
                source,
                this.SourceLanguage);

            // The target copy is made from the Source folder copy, not from the original files. It
            // depends on SourceCopier.TargetFiles, so SourceCopier.Copy must run before
            // TargetCopier.Copy.
            this.TargetCopier = new CopyProjectController(
                source, 
                this.SourceCopier.TargetFiles,
                target,
                this.TargetLanguage);

            return firstFile;
        }

        #region Create Project

        /// <summary>
        /// Creates a new project by copying files, applying TM and generating Xliff
        /// </summary>
        protected void CreateProjectMain()
        {
            // Seven steps in all, matching the seven IncProgress(1) calls that follow. Adding or
            // removing a step means changing this maximum too.
            this.SetProgress(0, 7);
            IUrl firstFile = this.InitCopyControllers();
            // These start empty so the later Union calls and the tag scan have a collection to
            // work on.
            this.FilesWithCounts = new Dictionary<IUrl, int>();
            this.FilesWithTags = new Dictionary<IUrl, StringList>();

            IUrl wordMLFile = string.IsNullOrEmpty(this.OfficeMLFile) ? null : new Url(this.OfficeMLFile);

            // Copy
            this.IncProgress(1);

            this.ExecContext.LogStandard("Creating copy of source project...");
            this.ExecContext.SetStatus("Copying source files...");

            this.SourceCopier.ExecContext = this.ExecContext;
            this.SourceCopier.Copy();
            // Setting UserAborted makes the finish handler close the dialog with Abort. Project
            // stays null, so Save Log stays disabled.
            if (!this.SourceCopier.CopiedFiles.Any())
            {
                this.UA.ReportException("There were no files that Lingo can translate. Aborting project creation.");
                this.UserAborted = true;
                return;
            }

            if (this.ReplaceVariables)
            {
                if (this.FlareTargetFile != null)
                {
                    // The target file is re-rooted from the original folder into the copied source
                    // folder, so variable replacement works on the copy.
                    this.FlareTargetFile = this.FlareTargetFile.ToReplacedPrefix(this.SourceCopier.OriginalFolder, this.SourceCopier.TargetFolder);
                }

                using (VariableReplacementController v = new VariableReplacementController(this.FlareTargetFile, this.SourceCopier.TargetFolder))
                {
                    v.ExecContext = this.ExecContext;
                    v.ReplaceVariables();
                }
            }

            if (wordMLFile != null)
            {
                // Move the WordML from Office into the new folder
                IUrl urlWordml = this.SourceCopier.TargetFolder.AddFileEscaped(firstFile.Name);
                urlWordml = urlWordml.AddExtension("xml");
                FileSystem.Shared.MoveFile(wordMLFile, urlWordml);
            }

            // Log bad files
            foreach (var kp in this.SourceCopier.BadXmlFiles)
            {
                this.ExecContext.ThrowOnAborted();
                var entry = new LogEntry() { Subsystem = "Project Copier" };
                // A non-empty exception message always wins. The other two texts are used only
                // when the message is empty.
                if (!string.IsNullOrEmpty(kp.Value.Message))
                {
                    entry.Message = kp.Value.Message;
                }
                else if (kp.Value is System.IO.FileNotFoundException)
                {
                    entry.Message = string.Format("The linked file could not be found: {0}", kp.Key.ToUIString());
                }
                else
                {
                    entry.Message = string.Format("The XML markup in this file is invalid and may only be translated in the internal text editor. Error: {0}", kp.Value.Message);
                }

                if (kp.Value is System.Xml.XmlException)
                {
                    var xmlException = kp.Value as System.Xml.XmlException;
                    entry.LineIndex = xmlException.LineNumber;
                    entry.CharIndex = xmlException.LinePosition;
                }

                entry.File = kp.Key.ToFileSystemPath();
                this.ExecContext.LogException(entry);
            }

            this.IncProgress(1);
            Dictionary<IUrl, Exception> emptyBadFiles = new Dictionary<IUrl, Exception>();

            // Copy to the target folder
            StringList filters = new TELTATRO.CoreKit.StringList(';');

            this.IncProgress(1);
            this.ExecContext.LogStandard("Creating the new project...");
            this.ExecContext.SetStatus("Creating target files...");
            // A fresh dictionary keeps bad files found in the target copy apart from those already
            // logged for the source copy.
            this.TargetCopier.BadXmlFiles = emptyBadFiles;
            this.TargetCopier.ExecContext = this.ExecContext;
            this.TargetCopier.Copy();

            this.IncProgress(1);

            this.ExecContext.SetStatus("Generating XLIFF files...");

            // Include properties files along with the XLIFF files
            filters.AddUnique("*.props");

            XliffGeneratorController xg = new XliffGeneratorController(this.TargetCopier.TargetFolder, this.SourceLanguage, this.TargetLanguage, filters.ToString());
            xg.ExecContext = this.ExecContext;
            // A bundle's statistics report (at its root) comes with it but is not translated
            if (this.SourceFiles.Any(u => u.IsFileArchive))
                xg.SkippedFiles.Add(this.TargetCopier.TargetFolder.AddFile(LingoProject.ReportName).ToUrl());
            xg.Generate(true);

            // FilesWithCounts is still empty at this point, so this keeps the generator's entries.
            this.FilesWithCounts = this.FilesWithCounts.Union(xg.XliffsWithCounts);
            this.IncProgress(1);

            // Add the image files, because the Xliff controllers don't do that
            var imgUrlWithCounts = this.TargetCopier.CopiedFiles.Where(u => u.HasExtensionIn(LingoProject.ImageExtensionList) && !u.AddExtension(FileSystem.PropertyFileExtension).DoesFileExist()).Select(u => new { Original = u, Replaced = u.ToReplacedPrefix(this.TargetCopier.OriginalFolder, this.TargetCopier.TargetFolder) }).Select(a => new KeyValuePair<IUrl, int>(a.Replaced, 0));
            // Image entries are matched on key only and carry a count of 0. Images with a property
            // file beside them are left out. Paths are moved from the Source copy into the Target
            // folder.
            this.FilesWithCounts = this.FilesWithCounts.Union(imgUrlWithCounts, (a, b) => a.Key.Equals(b.Key));

            // Create the project now that everything else is done
            this.ExecContext.LogStandard("Configuring project...");
            this.ExecContext.SetStatus("Configuring Project Settings...");

            XmlDocument xmlDoc = new XmlDocument() { InnerXml = "<LingoProject/>" };
            XmlNodeWrapper.SetAttribute(xmlDoc.DocumentElement, "xml:lang", this.TargetLanguage);
            XmlNodeWrapper.SetAttribute(xmlDoc.DocumentElement, "SourceLanguage", this.SourceLanguage);
            XmlNodeWrapper.SetAttribute(xmlDoc.DocumentElement, "FileFormatVersion", LingoProject.CurrentFileFormatVersion);

            // Add a <Project> element to the project for each pair of new files
            var tie = this.TargetCopier.TargetFiles.GetEnumerator();
            // Source and target files are paired by position. If the target list runs out first,
            // the remaining ProjectFile elements get only a Source attribute. Extra target files
            // are never written.
            foreach (Url u in this.SourceCopier.TargetFiles)
            {
                this.ExecContext.ThrowOnAborted();
                IUrl ut = null;
                if (tie.MoveNext())
                {
                    ut = tie.Current;
                }

                var result = xmlDoc.DocumentElement.AddChild("ProjectFile");
                result.SetAttribute("Source", this.NewProjectUrl.ToFolder(), u);
                if (ut != null)
                {
                    result.SetAttribute("Target", this.NewProjectUrl.ToFolder(), ut);
                }
            }

            // Add all the tm connections
            if (this.TranslationMemory != null)
            {
                foreach (ITranslationMemoryConnection tmc in this.TranslationMemory.TMConnections)
                {
                    // Only TranslationMemoryConnection instances are handled. Any other
                    // implementation makes this cast throw.
                    TranslationMemoryConnection tmc2 = (TranslationMemoryConnection)tmc;
                    var element = xmlDoc.DocumentElement.AddChild("TMConnection");
                    // A .db connection is stored relative to the TM location and marked
                    // StandAlone. Anything else is stored as its full string and marked Server.
                    if (tmc2.ConnectionUrl.HasExtensionIn("db"))
                    {
                        element.SetAttribute("Connection", LingoTranslationMemoryController.TMLocation, tmc2.ConnectionUrl);
                    }
                    else
                    {
                        element.SetAttributeString("Connection", tmc2.ConnectionUrl.ToString());
                    }

                    element.SetAttribute("ReadOnly", tmc2.IsReadOnly);
                    element.SetAttribute("Type", tmc2.ConnectionUrl.HasExtensionIn("db") ? "StandAlone" : "Server");
                }
            }

            // The file must be written before LingoProject.Create below, which opens it from this
            // path.
            xmlDoc.Save(this.NewProjectUrl);
            this.IncProgress(1);

            // Add the files to the new project
            FileTagScannerController ftsc = new FileTagScannerController(this.FilesWithCounts.Select(kvp => kvp.Key));
            ftsc.ExecContext = this.ExecContext;
            ftsc.Scan();
            this.FilesWithTags = ftsc.TaggedFiles;

            this.ExecContext.LogStandard("Calculating keywords and concepts...");
            this.ExecContext.SetStatus("Index and Concept maps...");

            // Now create the project and the index and concept maps, which need the project to exist
            this.Project = LingoProject.Create(this.NewProjectUrl);
            // The original source files, not the copies, are recorded as the project's basis.
            this.Project.SetBasisInformation(this.SourceFiles);
            this.Project.AddFiles(this.SourceCopier.OriginalFolder, this.FilesWithCounts, this.FilesWithTags);
            this.SetupIndexAndConceptMaps(this.SourceCopier.TargetFiles);

            // The index map is added as a project file only when it has entries. Its line count is
            // taken from its XLIFF file.
            if (this.Project.SupportsKeywords && this.Project.IndexMap != null && this.Project.IndexMap.Count > 0)
            {
                // Get number of lines and add it to the project.
                var IndexXliffFile = XliffFile.GetXliff(this.Project.IndexMapUrl, this.SourceLanguage, this.TargetLanguage);
                this.Project.AddFiles(this.SourceCopier.OriginalFolder, new[] { new KeyValuePair<IUrl, int>(this.Project.IndexMapUrl, IndexXliffFile.Count) }, null);
            }

            // Same rule as the index map: the concept map is added only when non-empty, with its
            // line count taken from its XLIFF.
            if (this.Project.SupportsKeywords && this.Project.ConceptMap != null && this.Project.ConceptMap.Count > 0)
            {
                // Get number of lines and add it to the project.
                var ConceptXliffFile = XliffFile.GetXliff(this.Project.ConceptMapUrl, this.SourceLanguage, this.TargetLanguage);
                this.Project.AddFiles(this.SourceCopier.OriginalFolder, new[] { new KeyValuePair<IUrl, int>(this.Project.ConceptMapUrl, ConceptXliffFile.Count) }, null);
            }

            this.IncProgress(1);

            // TM is applied only when the caller asked for it and at least one connection exists.
            if (this.TranslationMemory != null && this.TranslationMemory.TMConnections.Count > 0 && this.ApplyTM)
            {
                this.ExecContext.LogStandard("Applying exact matches from TM...");
                this.ExecContext.SetStatus("Applying TM...");
                ProjectSuggestionController psc = new ProjectSuggestionController(this.Project, this.TranslationMemory, true);

               psc.ExecContext = this.ExecContext;
                psc.Process();
            }

            // MT runs only when requested and at least one engine wrapper exists.
            if (this.MTController != null && this.MTController.Wrappers.Count > 0 && this.ApplyMT)
            {
                this.ExecContext.LogStandard("Machine translating project...");
                this.ExecContext.SetStatus("Machine translating...");
                var pmtc = new ProjectMTController(this.Project, this.MTController);
                pmtc.ExecContext = this.ExecContext;
                pmtc.Process();
            }
            
            // Finished
            this.ExecContext.SetStatus("Done.");
            this.ExecContext.LogStandard("Finished.");
            // Only problems from the target copy raise this warning. Source copy problems were
            // logged earlier, one entry each.
            if (this.TargetCopier.BadXmlFiles.Count > 0)
            {
                this.UA.Message = "Found malformed XML file(s) in the source project.\nTranslation might only be possible through the internal text editor.";                
                this.UA.ReportException();
            }
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Clean up any resources being used
        /// </summary>
        /// <param name="disposing">Controls whether to release managed and unmanaged, or just unmanaged resources</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Internal stuff
        /// <summary>
        /// mFinish is both the accept and the cancel button and returns Cancel while work runs. The
        /// finish handler later switches it to OK.
        /// </summary>
        private void InitializeComponent()
        {
            this.mProgressBar = new System.Windows.Forms.ProgressBar();
            this.mProgressBar2 = new System.Windows.Forms.ProgressBar();
            this.mStatus = new System.Windows.Forms.Label();
            this.mStatus2 = new System.Windows.Forms.Label();
            this.mFinish = new System.Windows.Forms.Button();
            this.mOutput = new TELTATRO.AppKit.OutputTabControl();
            this.mSave = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // mProgressBar
            //
            this.mProgressBar.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.mProgressBar.Location = new System.Drawing.Point(178, 13);
            this.mProgressBar.Name = "mProgressBar";
            this.mProgressBar.Size = new System.Drawing.Size(236, 10);
            this.mProgressBar.TabIndex = 1;
            //
            // mProgressBar2
            //
            this.mProgressBar2.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.mProgressBar2.Location = new System.Drawing.Point(178, 48);
            this.mProgressBar2.Name = "mProgressBar2";
            this.mProgressBar2.Size = new System.Drawing.Size(236, 10);
            this.mProgressBar2.TabIndex = 3;
            //
            // mStatus
            //
            this.mStatus.AutoEllipsis = true;
            this.mStatus.Location = new System.Drawing.Point(12, 12);
            this.mStatus.Name = "mStatus";
            this.mStatus.Size = new System.Drawing.Size(160, 24);
            this.mStatus.TabIndex = 0;
            this.mStatus.Text = "Copying...";
            //
            // mStatus2
            //
            this.mStatus2.AutoEllipsis = true;
            this.mStatus2.Location = new System.Drawing.Point(13, 48);
            this.mStatus2.Name = "mStatus2";
            this.mStatus2.Size = new System.Drawing.Size(159, 30);
            this.mStatus2.TabIndex = 2;
            this.mStatus2.Text = "...";
            //
            // mFinish
            //
            this.mFinish.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.mFinish.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mFinish.Location = new System.Drawing.Point(293, 324);
            this.mFinish.Name = "mFinish";
            this.mFinish.Size = new System.Drawing.Size(121, 23);
            this.mFinish.TabIndex = 6;
            this.mFinish.Text = "Cancel";
            this.mFinish.UseVisualStyleBackColor = true;
            //
            // mOutput
            //
            this.mOutput.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.mOutput.Location = new System.Drawing.Point(12, 93);
            this.mOutput.Name = "mOutput";
            this.mOutput.SelectedIndex = 0;
            this.mOutput.Size = new System.Drawing.Size(402, 225);
            this.mOutput.TabIndex = 4;
            //
            // mSave
            //
            this.mSave.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.mSave.Enabled = false;
            this.mSave.Location = new System.Drawing.Point(12, 324);
            this.mSave.Name = "mSave";
            this.mSave.Size = new System.Drawing.Size(119, 23);
            this.mSave.TabIndex = 5;
            this.mSave.Text = "Save Log";
            this.mSave.UseVisualStyleBackColor = true;
            //
            // GenerateDialog
            //
            this.AcceptButton = this.mFinish;
            this.CancelButton = this.mFinish;
            this.ClientSize = new System.Drawing.Size(426, 359);
            this.Controls.Add(this.mSave);
            this.Controls.Add(this.mFinish);
            this.Controls.Add(this.mOutput);
            this.Controls.Add(this.mStatus2);
            this.Controls.Add(this.mStatus);
            this.Controls.Add(this.mProgressBar2);
            this.Controls.Add(this.mProgressBar);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(434, 268);
            this.Name = "GenerateDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Processing...";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
