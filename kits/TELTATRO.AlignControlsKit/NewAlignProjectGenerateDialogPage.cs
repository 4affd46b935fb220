/*
 * Builds the alignment project on a background thread once this page becomes active, then hands it
 * to the calling window. Do reads the values the earlier pages left in the root dialog's property
 * bag, writes a fresh project file, loads it as an AlignProject and runs Extract once for each
 * version. The two per-type queue dictionaries are passed in swapped roles, so the second pass can
 * meet the files queued by the first. When the thread ends, OnBackgroundThreadFinished saves the
 * chosen languages as defaults, asks the caller to open the project and closes the wizard unless
 * errors were logged. NewProjectUrl is set only at the very end, so it doubles as the success
 * signal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.XmlKit;
using TELTATRO.LingoProjectKit;
using TELTATRO.LingoTranslationMemoryInterfaceKit;
using TELTATRO.AlignProjectKit;


namespace TELTATRO.AlignControlsKit
{
	/// <summary>
	/// The wizard's last page: extracts the segments of the original and the translated version into a new
	/// alignment project (&lt;Folder&gt;/&lt;Name&gt;.lialignf/&lt;Name&gt;.lialign with .liseg files in Source and Target),
	/// connected to the wizard's translation memory; pairs the segment files, optionally uploads the pairs that already align,
	/// and opens the project in the caller.
	/// </summary>
	public class NewAlignProjectGenerateDialogPage : Dialog
	{
		private System.ComponentModel.IContainer components = null;
		private ProgressBar mProgressBar;
		private ProgressBar mProgressBar2;
		private Label mStatus;
		private Label mStatus2;
		private OutputTabControl mOutput;

		/// <summary>
		/// Set true on activation only while no background thread exists yet, and cleared when the
		/// thread finishes.
		/// </summary>
		private bool mIsInProgressOfCreation;

		public NewAlignProjectGenerateDialogPage()
		{
			InitializeComponent();
			HelpSystemCSHID = "Start_Alignment_Wizard_Generate_Page";
			// Turns on the base dialog's background thread, whose task override below calls Do.
			EnableBackgroundThread = true;
		}

		#region Properties

		/// <summary>Whether the project is being generated.</summary>
		public bool IsInProgressOfCreation
		{
			get { return mIsInProgressOfCreation; }
		}

		/// <summary>The project file, once it is generated.</summary>
		public IUrl NewProjectUrl { get; protected set; }

		/// <summary>
		/// Hands the base dialog this page's output tabs, status labels and progress bars; the two
		/// log-copy settings are null.
		/// </summary>
		public override IOutputControl OutputControl { get { return mOutput; } }
		public override Control StatusBox { get { return mStatus; } }
		public override Control StatusBox2 { get { return mStatus2; } }
		public override ProgressBar ProgressBar { get { return mProgressBar; } }
		public override ProgressBar ProgressBar2 { get { return mProgressBar2; } }
		public override string CopyStatusMessagesToLog { get { return null; } }
		public override string CopyStatus2MessagesToLog { get { return null; } }

		#endregion
		#region Dialog events

		protected override void OnDialogActivated(EventArgs e)
		{
			base.OnDialogActivated(e);
			if (BackgroundThread == null)
				mIsInProgressOfCreation = true;

			WizardDialog.WizardSubheading = "Extracting the segments of the original and the translated version...";
			WizardDialog.SetNextPage(null);
			WizardDialog.ClearPageHistory();
		}

		protected override void OnDoBackgroundThreadTask(EventArgs e)
		{
			Do();
		}

		protected override void OnBackgroundThreadFinished(EventArgs e)
		{
			mIsInProgressOfCreation = false;
			WizardDialog.FinishAction = null;
			MakeCancelButtonCloseButton();

			// A run that produced no project, or was aborted, leaves the wizard open with its log
			// and a Close button.
			if (NewProjectUrl == null || CheckAborted())
				return;

			PropertyBag bag = RootDialog.PropertyBag;
			// Stores the chosen languages under the same keys the language page reads for its
			// start values, so the next wizard begins with them.
			TELTATRO.CoreKit.Registry.Shared.Set("DefaultLanguages/SourceLanguage", bag.GetString("attribute_SourceLanguage"));
			TELTATRO.CoreKit.Registry.Shared.Set("DefaultLanguages/TargetLanguage", bag.GetString("attribute_TargetLanguage"));

			// opened once the caller's message loop runs again (after the wizard closes, or behind the log of problems)
			Control caller = Caller;
			// Caller and URL are copied to locals so the queued call does not read the page's
			// properties after it closes; BeginInvoke queues the open command on the caller's
			// thread.
			IUrl url = NewProjectUrl;
			if (caller != null)
				caller.BeginInvoke(new MethodInvoker(() => CommandRouter.TryInvoke(caller, caller, new FileOpenThisFileCommand(url))));

			// With any entry on the error page the wizard stays open so the problems can be read;
			// otherwise it closes with OK.
			if (mOutput.ErrorPage.EntryCount == 0)
				CloseDialog(DialogResult.OK);
		}

		#endregion
		#region Generating

		/// <summary>
		/// Creates the project from the wizard's values: the segment files of the original version (attribute_SourceFiles, in
		/// attribute_SourceLanguage) and of the translated version (attribute_TargetProject, in attribute_TargetLanguage) are
		/// paired by type in the order found; files without a partner are added alone. Sets <see cref="NewProjectUrl"/> on success.
		/// </summary>
		public void Do()
		{
			NewAlignProjectWizardDialog wizard = (NewAlignProjectWizardDialog)RootDialog;
			PropertyBag bag = wizard.PropertyBag;
			string sourceLanguage = bag.GetString("attribute_SourceLanguage");
			string targetLanguage = bag.GetString("attribute_TargetLanguage");
			string name = bag.GetString("attribute_Name");
			IUrl sourceFile = new Url(bag.GetString("attribute_SourceFiles"));
			IUrl targetFile = new Url(bag.GetString("attribute_TargetProject"));
			// Example: folder C:\Projects and name Demo give the folder C:\Projects\Demo with the
			// folder extension, and inside it the file Demo with the project extension.
			IUrl folder = new Url(bag.GetString("attribute_Folder")) { KnownFolder = true }.AddFolder(name).ToExtension(AlignProject.FolderExtension);
			IUrl projectUrl = folder.AddFileEscaped(name).AddExtension(AlignProject.Extension);

			// Four steps, one IncProgress each for extracting each version, saving and finishing;
			// a run without file pairs returns after only two.
			SetProgress(0, 4);
			ExecContext.LogStandard("Creating the alignment project {0}...", projectUrl.ToUIString());

			// xml:lang holds the target language and SourceLanguage the source; Source and Target
			// are folders relative to the project file.
			XmlDocument doc = new XmlDocument { InnerXml = "<AlignProject/>" };
			doc.DocumentElement.SetAttribute("xml:lang", targetLanguage);
			doc.DocumentElement.SetAttribute("SourceLanguage", sourceLanguage);
			doc.DocumentElement.SetAttribute("FileFormatVersion", LingoProject.CurrentFileFormatVersion);
			doc.DocumentElement.SetAttribute("Source", "Source/");
			doc.DocumentElement.SetAttribute("Target", "Target/");
			ITranslationMemoryController tm = wizard.TranslationMemory;
			if (tm != null)
			{
				// One TMConnection element per connection, typed Server or StandAlone by its URL.
				foreach (ITranslationMemoryConnection connection in tm.TMConnections)
				{
					XmlNode element = doc.DocumentElement.AddChild("TMConnection");
					element.SetAttribute("Connection", connection.ConnectionUrl.ToString());
					element.SetAttribute("ReadOnly", connection.IsReadOnly);
					element.SetAttribute("Type", LingoTranslationMemoryController.IsServerUrl(connection.ConnectionUrl) ? "Server" : "StandAlone");
				}
			}
			// The folder must exist before the file can be saved into it.
			FileSystem.Shared.CreateDirectory(folder);
			doc.Save(projectUrl);

			using (AlignProject project = new AlignProject())
			{
				// Loaded back from the file just written, so the project starts from the saved
				// attributes.
				project.Load(projectUrl);
				project.ExecContext = ExecContext;

				Dictionary<string, Queue<AlignSegmentFile>> sourceSegmentFiles = new Dictionary<string, Queue<AlignSegmentFile>>();
				Dictionary<string, Queue<AlignSegmentFile>> targetSegmentFiles = new Dictionary<string, Queue<AlignSegmentFile>>();

				IncProgress(1);
				ExecContext.SetStatus("Extracting the original version...");
				// In this pass the own queues are the source dictionary and the partners the
				// target dictionary, still empty here; the target pass swaps the roles.
				Extract(project, sourceFile, sourceLanguage, SegmentFileCategory.Source, sourceSegmentFiles, targetSegmentFiles);

				IncProgress(1);
				ExecContext.SetStatus("Extracting the translated version...");
				Extract(project, targetFile, targetLanguage, SegmentFileCategory.Target, targetSegmentFiles, sourceSegmentFiles);

				// Whatever is still queued in either dictionary after both passes is logged and
				// added as a lone file.
				foreach (AlignSegmentFile loner in sourceSegmentFiles.Values.Concat(targetSegmentFiles.Values).SelectMany(q => q))
				{
					ExecContext.LogStandard("No partner found for {0}.", loner.OriginalFile.ToUIString());
					project.AddLoneFile(loner);
				}

				// Without file pairs the project folder is deleted again and NewProjectUrl stays
				// null, so nothing is opened.
				if (project.FilePairCount == 0)
				{
					ExecContext.LogException("No segments could be extracted from {0} and {1}.", sourceFile.ToUIString(), targetFile.ToUIString());
					FileSystem.Shared.TryDeleteFolder(folder);
					return;
				}

				IncProgress(1);
				ExecContext.SetStatus("Saving the project...");
				project.Save();

				// Uploads only when a memory with at least one connection exists and AutoUpload is
				// true (a missing value counts as false), and only after the project is saved; the
				// count Upload returns is logged.
				if (tm != null && tm.TMConnections.Count > 0 && bag.GetBoolean("attribute_AutoUpload", false))
				{
					ExecContext.SetStatus("Uploading the aligned segments...");
					AlignUploadSegmentsController upload = new AlignUploadSegmentsController(project, tm, sourceLanguage, targetLanguage);
					upload.ExecContext = ExecContext;
					ExecContext.LogStandard("{0} segment pairs uploaded to the translation memory.", upload.Upload());
				}
			}

			IncProgress(1);
			ExecContext.SetStatus("Done.");
			ExecContext.LogStandard("Finished.");
			// Set last, so an exception anywhere above leaves it null.
			NewProjectUrl = projectUrl;
		}

		// extracts the segment files of file (and what belongs to it), pairing them with the partner's of the same type
		private void Extract(AlignProject project, IUrl file, string language, SegmentFileCategory category, Dictionary<string, Queue<AlignSegmentFile>> own, Dictionary<string, Queue<AlignSegmentFile>> partners)
		{
			// Each pass copies into its own temporary folder, removed in the finally block even
			// when Copy throws.
			IUrl scratch = Url.GenerateTemporaryDirectory("ALIGN");
			// The file's folder is the root, and the file itself the only item copied.
			AlignCopyProjectController copier = new AlignCopyProjectController(file.ToFolder(), new[] { file.ToUrl() }, scratch, language);
			copier.ExecContext = ExecContext;
			copier.AlignProject = project;
			copier.Category = category;
			copier.OwnFiles = own;
			copier.PartnerFiles = partners;
			try
			{
				copier.Copy();
			}
			finally
			{
				FileSystem.Shared.TryDeleteFolder(scratch);
			}

			// Failures are logged only after the copy ends and the scratch folder is gone; they do
			// not stop the run.
			foreach (IUrl failure in copier.SegmentFailures)
				ExecContext.LogException("No segments could be read from {0}.", failure.ToUIString());
			foreach (KeyValuePair<IUrl, Exception> bad in copier.BadXmlFiles)
				ExecContext.LogException("{0}: {1}", bad.Key.ToUIString(), bad.Value.Message);
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.mProgressBar = new System.Windows.Forms.ProgressBar();
			this.mProgressBar2 = new System.Windows.Forms.ProgressBar();
			this.mStatus = new System.Windows.Forms.Label();
			this.mStatus2 = new System.Windows.Forms.Label();
			this.mOutput = new TELTATRO.AppKit.OutputTabControl();
			this.SuspendLayout();
			// 
			// mProgressBar
			// 
			this.mProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mProgressBar.Location = new System.Drawing.Point(178, 13);
			this.mProgressBar.Name = "mProgressBar";
			this.mProgressBar.Size = new System.Drawing.Size(276, 10);
			this.mProgressBar.TabIndex = 1;
			// 
			// mProgressBar2
			// 
			this.mProgressBar2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mProgressBar2.Location = new System.Drawing.Point(178, 48);
			this.mProgressBar2.Name = "mProgressBar2";
			this.mProgressBar2.Size = new System.Drawing.Size(276, 10);
			this.mProgressBar2.TabIndex = 3;
			// 
			// mStatus
			// 
			this.mStatus.AutoEllipsis = true;
			this.mStatus.Location = new System.Drawing.Point(12, 12);
			this.mStatus.Name = "mStatus";
			this.mStatus.Size = new System.Drawing.Size(160, 24);
			this.mStatus.TabIndex = 0;
			this.mStatus.Text = "Extracting...";
			// 
			// mStatus2
			// 
			this.mStatus2.AutoEllipsis = true;
			this.mStatus2.Location = new System.Drawing.Point(13, 48);
			this.mStatus2.Name = "mStatus2";
			this.mStatus2.Size = new System.Drawing.Size(159, 30);
			this.mStatus2.TabIndex = 2;
			// 
			// mOutput
			// 
			this.mOutput.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mOutput.Location = new System.Drawing.Point(12, 84);
			this.mOutput.Name = "mOutput";
			this.mOutput.SelectedIndex = 0;
			this.mOutput.Size = new System.Drawing.Size(442, 140);
			this.mOutput.TabIndex = 4;
			// 
			// NewAlignProjectGenerateDialogPage
			// 
			this.ClientSize = new System.Drawing.Size(466, 236);
			this.Controls.Add(this.mOutput);
			this.Controls.Add(this.mStatus2);
			this.Controls.Add(this.mStatus);
			this.Controls.Add(this.mProgressBar2);
			this.Controls.Add(this.mProgressBar);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(434, 176);
			this.Name = "NewAlignProjectGenerateDialogPage";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "Generate";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
