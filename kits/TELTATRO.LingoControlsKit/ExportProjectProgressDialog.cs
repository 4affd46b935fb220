/*
 * Shows progress while a project is exported on a background thread, then offers to open the
 * result. The constructor builds an ExportProjectController for the given project and target URL,
 * and the base Dialog runs OnDoBackgroundThreadTask. That calls Do, which gives the controller and
 * the dialog one shared ExecContext and runs the export. OnBackgroundThreadFinished then turns
 * Cancel into a close button, takes the controller's target file as ExportedFile and, unless the
 * run was aborted, asks whether to open it. Opening goes through OpenExportedProject, which the
 * Open Exported Project button also uses.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.FilePackageKit;
using TELTATRO.LingoProjectKit;

namespace TELTATRO.LingoControlsKit
{
    /// <summary>
    /// Handles the exporting of a project bundle for a third party to translate.
    /// </summary>
    public class ExportProjectProgressDialog : Dialog
    {
        private System.Windows.Forms.Button mFinish;
        private System.Windows.Forms.Button mOpenExportedProject;
        private TablessOutputControl mOutput;
        private System.Windows.Forms.ProgressBar mProgressBar;

        override public IOutputControl OutputControl
        {
            get { return mOutput; }
        }

        override public ProgressBar ProgressBar
        {
            get { return mProgressBar; }
        }

        /// <summary>
        /// Handles the actual exporting of the files.
        /// </summary>
        public ExportProjectController Exporter { get; protected set; }

        /// <summary>
        /// The newly exported package file (bundle zip file).
        /// </summary>
        public IUrl ExportedFile { get; protected set; }

        public ITranslationMemoryController TranslationMemory { get; set; }

        /// <summary>
        /// The main project being exported.
        /// </summary>
        public LingoProject Project { get; protected set; }

        /// <summary>
        /// The new project bundle URL.
        /// </summary>
        public IUrl NewProjectUrl { get; protected set; }

        /// <summary>
        /// The files in the exported project bundle, with their respective updated WordCount counts.
        /// </summary>
        public System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<IUrl, int>> FilesWithCounts
        {
            get;
            protected set;
        }
        public System.Collections.Generic.IDictionary<IUrl, StringList> FilesWithTags
        {
            get;
            protected set;
        }
        private CopyProjectController SourceCopier { get; set; }
        private CopyProjectController TargetCopier { get; set; }

        protected string SourceLanguage { get; set; }
        protected string TargetLanguage { get; set; }
        protected UrlList SourceFiles { get; set; }
        protected string Folder { get; set; }
        protected string ProjectName { get; set; }
        protected string OfficeMLFile { get; set; }

        protected virtual bool DoesSegmenting
        {
            get { return true; }
        }

        protected string ReportTitle
        {
            get { return "Export Project"; }
        }

        protected string LogDescription
        {
            get
            {
                // With no project there is no bundle URL to name, so a generic text is returned
                // instead of reading Project.NewBundleUrl.
                if (Project == null)
                    return "Exported the project";
                return String.Format("Bundled project for third-party translation to {0}",
                    Project.NewBundleUrl.ToUIString());
            }
        }

        public bool DoMakeZip { get; set; }
        private bool IsDoneExporiting { get; set; }

        /// <summary>
        /// Initiates the exporting of the project and opens the UI.
        /// </summary>
        /// <param name="project">The project to export, this can be null if exporting a simple
        /// translationProject is desirable.</param>
        /// <param name="exportingUrl">The target (bundle) file to export.</param>
        /// <param name="zip">Whether the exported file should be zipped.</param>
        public ExportProjectProgressDialog(LingoProject project, IUrl exportingUrl, bool zip)
        {
            InitializeComponent();
            this.Project = project;
            this.ExportedFile = exportingUrl;
            this.DoMakeZip = zip;
            // The controller is built once here with the same URL and zip flag, and Do reuses it
            // for the run.
            this.Exporter = new ExportProjectController(project, ExportedFile, DoMakeZip);
            this.EnableBackgroundThread = true;
            IsDoneExporiting = false;
        }

        public ExportProjectProgressDialog(LingoProject project, IUrl exportingUrl)
            : this(project, exportingUrl, false)
        {
        }

        protected override bool OnControlClicked(Control c)
        {
            // The open button returns true straight away, so base.OnControlClicked never runs for
            // it. Nothing happens while ExportedFile is null.
            if (c == mOpenExportedProject)
            {
                if (ExportedFile != null)
                    OpenExportedProject(ExportedFile);
                return true;
            }
            if (c == mFinish)
            {
                // Before the export finishes, the button still reads Cancel: it aborts the worker
                // thread and closes with Cancel. Afterwards the click only reaches the base
                // handling.
                if (!IsDoneExporiting)
                {
                    BackgroundThread.Abort();
                    BackgroundThread = null;
                    CloseDialog(DialogResult.Cancel);
                }
            }
            return base.OnControlClicked(c);
        }

        protected override void OnDoBackgroundThreadTask(EventArgs e)
        {
            Do();
        }

        protected override void OnBackgroundThreadFinished(EventArgs e)
        {
            IsDoneExporiting = true;
            // The close button becomes both the accept and the cancel button, and its DialogResult
            // is set to OK, so closing after a finished export reports success.
            MakeCancelButtonCloseButton();
            AcceptButton = CancelButton;
            AcceptButton.DialogResult = DialogResult.OK;
            // Open stays disabled without a project, because OpenExportedProject reads the
            // application name from Project.
            mOpenExportedProject.Enabled = !(Project == null);
            // From here on, ExportedFile is the controller's actual target file, and the Open
            // button opens that file. xliff may still be switched to the zip below.
            var xliff = ExportedFile = Exporter.TargetFile;
            // The prompt shows the full path when there is no project, or when ExportApplicationID
            // is null or empty.
            var useUI = Project == null || String.IsNullOrEmpty(Project.ExportApplicationID);
            // An aborted run logs the last exception, disables opening and skips the prompt.
            if (ExecContext.CheckAborted())
            {
                ExecContext.LogException("ERROR: " + ExecContext.LastExceptionString);
                mOpenExportedProject.Enabled = false;
                return;
            }
            if (useUI)
            {
                UA.Format("Project was successfully exported to {0}." + Environment.NewLine + "Do you want to open it?", ExportedFile.ToUIString());
                if (DoMakeZip)
                {
                    // When zipping, the file offered is TargetFile with a zip extension added, but
                    // only if that file exists. Otherwise the unzipped target is offered.
                    var zip = xliff.AddExtension("zip");
                    if (zip.DoesFileExist())
                    {
                        xliff = zip;
                    }
                }
            }
            else
                UA.Format("Project {0} was successfully exported." + Environment.NewLine + "Do you want to open it?", xliff.Name);
            // ConfirmYesNo is given no text; its message comes from the UA.Format call in the
            // branch above.
            if (UA.ConfirmYesNo())
                OpenExportedProject(xliff);
            if (!useUI)
            {
                // Only the branch with an export application closes the dialog here, and only
                // after a user abort.
                if (UserAborted)
                    CloseDialog(DialogResult.Abort);
            }
        }

        public void Do()
        {
            // The dialog and the controller share one fresh ExecContext per run, so CheckAborted
            // in OnBackgroundThreadFinished sees the controller's errors.
            Exporter.ExecContext = this.ExecContext = new ExecContext(this);
            ExecContext.LogStandard("Starting export");
            Exporter.DoThreadedJob(ExportedFile);
            ExecContext.SetStatus("Done");
            ExecContext.LogStandard("Finished exporting");
        }

        private void OpenExportedProject(IUrl targetFile)
        {
            // InvalidOperationException and Win32Exception are swallowed silently. Any other
            // exception is reported with its message.
            try
            {
                var appPath = Registry.GetTorbeTraApplicationPath(Project.ExportApplicationName);
                // A null path, or a non-empty path whose file is missing, stops with a report. An
                // empty path is passed on unchecked.
                if (appPath == null || (!appPath.IsEmpty && !appPath.DoesFileExist()))
                {
                    UA.ReportException(String.Format("{0} could not be found on your computer, so the exported file could not be opened.", Project.ExportApplicationName));
                    return;
                }
                UA.OpenRemoteFileWithFreshApp(Project.ExportApplicationID, appPath, targetFile);
                RootDialog.CloseDialog(DialogResult.OK);
            }
            catch (System.InvalidOperationException)
            {
            }
            catch (Win32Exception)
            {
            }
            catch (Exception ex)
            {
                UA.Format("Failed to open the exported file: {0}", ex.Message);
                UA.ReportException();
            }
        }

        /// <summary>
        /// mFinish starts as both the accept and the cancel button, with DialogResult Cancel. The
        /// open button stays disabled until the export finishes.
        /// </summary>
        private void InitializeComponent()
        {
            this.mProgressBar = new System.Windows.Forms.ProgressBar();
            this.mFinish = new System.Windows.Forms.Button();
            this.mOpenExportedProject = new System.Windows.Forms.Button();
            this.mOutput = new TablessOutputControl();
            this.SuspendLayout();
            // 
            // mProgressBar
            // 
            this.mProgressBar.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.mProgressBar.Location = new System.Drawing.Point(12, 12);
            this.mProgressBar.Name = "mProgressBar";
            this.mProgressBar.Size = new System.Drawing.Size(394, 10);
            this.mProgressBar.TabIndex = 2;
            // 
            // mFinish
            // 
            this.mFinish.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.mFinish.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mFinish.Location = new System.Drawing.Point(285, 195);
            this.mFinish.Name = "mFinish";
            this.mFinish.Size = new System.Drawing.Size(121, 23);
            this.mFinish.TabIndex = 7;
            this.mFinish.Text = "Cancel";
            this.mFinish.UseVisualStyleBackColor = true;
            // 
            // mOpenExportedProject
            // 
            this.mOpenExportedProject.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.mOpenExportedProject.Enabled = false;
            this.mOpenExportedProject.Location = new System.Drawing.Point(12, 195);
            this.mOpenExportedProject.Name = "mOpenExportedProject";
            this.mOpenExportedProject.Size = new System.Drawing.Size(140, 23);
            this.mOpenExportedProject.TabIndex = 8;
            this.mOpenExportedProject.Text = "Open Exported Project";
            this.mOpenExportedProject.UseVisualStyleBackColor = true;
            // 
            // mOutput
            // 
            this.mOutput.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.mOutput.BackColor = System.Drawing.SystemColors.Window;
            this.mOutput.Location = new System.Drawing.Point(12, 28);
            this.mOutput.Name = "mOutput";
            this.mOutput.Size = new System.Drawing.Size(394, 161);
            this.mOutput.TabIndex = 9;
            this.mOutput.Text = "tablessOutputControl1";
            // 
            // ExportProjectProgressDialog
            // 
            this.AcceptButton = this.mFinish;
            this.CancelButton = this.mFinish;
            this.ClientSize = new System.Drawing.Size(418, 230);
            this.Controls.Add(this.mOutput);
            this.Controls.Add(this.mOpenExportedProject);
            this.Controls.Add(this.mFinish);
            this.Controls.Add(this.mProgressBar);
            this.MinimumSize = new System.Drawing.Size(434, 268);
            this.Name = "ExportProjectProgressDialog";
            this.Text = "Exporting...";
            this.ResumeLayout(false);
        }

    }
}
