/*
 * Runs the first page of the alignment wizard. On it the user picks the original and the
 * translated file or project, and can choose a translation memory provider to upload aligned
 * segments to. The two browse buttons share one filtered file dialog, and each picked file is
 * checked against the same set of extensions the filters offer. The chosen provider becomes a
 * translation memory controller stored on the root NewAlignProjectWizardDialog, so every read or
 * write of it assumes the page sits inside that wizard. Moving forward validates both paths,
 * requires matching extensions and checks for installed prerequisites; moving back skips those
 * checks.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;

using TELTATRO.AppKit;
using TELTATRO.FramePluginKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.CoreKit;
using TELTATRO.XmlKit;
using TELTATRO.LingoProjectKit;
using TELTATRO.LingoTranslationMemoryInterfaceKit;
using TELTATRO.LingoControlsKit;


namespace TELTATRO.AlignControlsKit
{
	public class NewAlignProjectStartDialogPage : Dialog
	{
		/// <summary>
		/// Cache for the FrameMakerPlugin property; it stays null until that property is first
		/// read.
		/// </summary>
		FramePlugin mPlugin;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox sync_attribute_SourceFiles;
		private System.Windows.Forms.Button mPickSourceProject;
	
     	private ComboBox sync_attribute_TargetProject;
		private System.Windows.Forms.Button mPickTargetProject;
		private Label label2;
        private CheckBox sync_attribute_AutoUpload;
        private ComboBox mProviders;
        private Label label3;

		/// <summary>
		/// Used only when validating .fm and .book sources; it is true when a highest FrameMaker
		/// version can be found.
		/// </summary>
		protected bool IsFrameMakerInstalled
		{
			get
			{
				return FrameMakerPlugin.LookupHighestFrameMakerVersion() != null;
			}
		}

		/// <summary>
		/// Creates one FramePlugin on first use and returns the same instance on every later call.
		/// </summary>
		protected FramePlugin FrameMakerPlugin
		{
			get
			{
				if (mPlugin != null)
					return mPlugin;
				mPlugin = new FramePlugin();
				return mPlugin;
			}
		}


        /// <summary>
        /// Stored on the root wizard, so the controller outlives page switches and other pages can
        /// read it; the cast throws if the page is hosted by any other dialog.
        /// </summary>
        ITranslationMemoryController TranslationMemory
        {
            get
            {
                NewAlignProjectWizardDialog d = (NewAlignProjectWizardDialog) RootDialog;
                return d.TranslationMemory;
            }
            set
            {
                NewAlignProjectWizardDialog d = (NewAlignProjectWizardDialog) RootDialog;
                d.TranslationMemory = value;
            }
        }


		public NewAlignProjectStartDialogPage()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Sets the savevalue and saveitems properties on both path combos, but only savevalue
			// on the auto-upload checkbox.
			SetControlProperty(sync_attribute_SourceFiles, "savevalue", true);
			SetControlProperty(sync_attribute_SourceFiles, "saveitems", true);

			SetControlProperty(sync_attribute_TargetProject, "savevalue", true);
			SetControlProperty(sync_attribute_TargetProject, "saveitems", true);

            SetControlProperty(sync_attribute_AutoUpload, "savevalue", true);
		}


		public override object GetDefaultValue(Control c)
		{
			return base.GetDefaultValue(c);
		}


		/// <summary>
		/// Handles both browse buttons in one branch, choosing the prompt and the target combo from
		/// the clicked button. It returns true when the dialog is cancelled or a file is set, and
		/// false only when the picked file's extension is rejected.
		/// </summary>
		protected override bool OnControlClicked(Control c)
		{
			if (c == mPickSourceProject || c == mPickTargetProject)
			{
				string promptString = c == mPickSourceProject ? "Select the original file(s) or project" : "Select the translated file(s) or project";
				Control target = c == mPickSourceProject ? sync_attribute_SourceFiles : sync_attribute_TargetProject;

				using (OpenFileDialog fd = new OpenFileDialog())
				{
					// Uses a ';'-delimited list so the Flare extensions reach the filter in the
					// same semicolon-separated form as the other extension lists.
					StringList stringList = new StringList(';');

					AddFilterAll(fd);
					stringList.Add(CatapultProject.FlareExtensionList);
					AddFilterExtensionList(fd, "Flare Projects", stringList.ToString());
					AddFilterExtensionList(fd, "Mimic Files", MimicLingoProject.TranslationCandidateExtensions);
					AddFilterExtensionList(fd, "Capture Images", LingoProject.ImageExtensionList);
					AddFilterExtensionList(fd, "TorbeTra Contributor Files", "mcdoc");
					AddFilterExtensionList(fd, "Microsoft Word Documents", LingoProject.WordDocumentExtensionList);
					AddFilterExtensionList(fd, "Microsoft PowerPoint Documents", LingoProject.PowerPointExtensionList);
					AddFilterExtensionList(fd, "HTML Documents", "htm;html");
					AddFilterExtensionList(fd, "Adobe FrameMaker Documents", FrameLingoProject.TranslationCandidateExtensions);
					AddFilterExtensionList(fd, "Adobe InDesign Documents", "idml");
					AddFilterExtensionList(fd, "Text Files", "txt");
					AddFilterExtensionList(fd, "Microsoft .NET Resource Files", "resx");

					AddFilterExtensionList(fd, "DITA Files", DitaLingoProject.TranslationCandidateExtensions);
					fd.FilterIndex = 0;
					fd.RestoreDirectory = true;

					// Both buttons restore and store the dialog state under one key,
					// "BrowseForAlignFiles". The state is stored right after ShowDialog whatever
					// the result, so a cancelled browse still saves it.
					RestoreFileDialog(fd, "BrowseForAlignFiles");

					fd.Title = promptString;

					DialogResult pickOk = fd.ShowDialog();

					StoreFileDialog(fd, "BrowseForAlignFiles");

					if (pickOk == DialogResult.OK)
					{
						//Detect unsupported file formats
						if (!ExtensionsOfFilesAreSupported(fd.FileName))
						{
							// The combo keeps its previous value; the user has already been told
							// why in ExtensionsOfFilesAreSupported.
							return false;
						}

						SetControl(target, fd.FileName);
						// Refreshes the UI tree so the wizard's OnUpdateUI re-evaluates whether OK
						// can be enabled with the new path.
						this.RootDialog.UpdateUITree(c);
						return true;
					}
					else
					{
						return true;
					}
				}

			}

			return base.OnControlClicked (c);
		}

		/// <summary>
		/// Accepts a path whose extension appears in any of the lists offered as filters in
		/// OnControlClicked; both places must be edited together when a format is added. On a miss
		/// it shows the extension and path to the user and returns false.
		/// </summary>
		private bool ExtensionsOfFilesAreSupported(string file)
		{
			IUrl iUrl = new Url(file);
			if (!(iUrl.HasExtensionIn(CatapultProject.FlareExtensionList) ||
				iUrl.HasExtensionIn(MimicLingoProject.TranslationCandidateExtensions) ||
				iUrl.HasExtensionIn(LingoProject.ImageExtensionList) ||
				iUrl.HasExtensionIn("mcdoc") ||
				iUrl.HasExtensionIn("idml") ||
				iUrl.HasExtensionIn(LingoProject.WordDocumentExtensionList) ||
				iUrl.HasExtensionIn(LingoProject.PowerPointExtensionList) ||
				iUrl.HasExtensionIn("htm;html") ||
				iUrl.HasExtensionIn(FrameLingoProject.TranslationCandidateExtensions) ||
				iUrl.HasExtensionIn("txt") ||
				iUrl.HasExtensionIn("resx") ||
				iUrl.HasExtensionIn(DitaLingoProject.TranslationCandidateExtensions)))
			{
				UA.ConfirmOK(String.Format("File extension \"{0}\" of the file \"{1}\" is not supported", iUrl.Extension.ToString(), iUrl.ToString()));
				return false;
			}
			return true;
		}

		/// <summary>
		/// Each time the page is activated it sets the subheading, makes "SelectLanguage" the Next
		/// target and focuses the original-version combo.
		/// </summary>
		protected override void OnDialogActivated(EventArgs e)
		{
			base.OnDialogActivated (e);
			
			WizardDialog.WizardSubheading = "Select original and translated version to align...";

			WizardDialog.SetNextPage("SelectLanguage");

			sync_attribute_SourceFiles.Select();
		}

		/// <summary>
		/// Fills the provider list from the registry using each URL's Name as its label;
		/// OnDialogVisible later rebuilds the same list with DisplayString labels.
		/// </summary>
		protected override void OnDialogInit(EventArgs e)
		{
			base.OnDialogInit (e);

            StringList lvl2TranslationManagement = Registry.SharedTorbeTra.GetProtectedStringList(GlobalVariables.TranslationMemoryProvidersKey);

            DialogItemList pal = new DialogItemList();
            foreach (string providerString in lvl2TranslationManagement)
            {
                Url providerEntryUrl = new Url(providerString);
                DialogItem item = new DialogItem(providerEntryUrl, providerEntryUrl.Name);
                pal.Add(item);
            }

            ClearList(mProviders);
            AddList(mProviders, pal, false);
		}

		/// <summary>
		/// Rebuilds the provider list each time the page is shown. If the wizard has no controller
		/// or no connections, it clears the selection and disables auto-upload. Otherwise it adds
		/// the first connection's URL if it is absent and selects it. It then assigns a new
		/// read-write controller for whatever is selected.
		/// </summary>
		protected override void OnDialogVisible(EventArgs e)
		{
            StringList lvl2TranslationManagement = Registry.SharedTorbeTra.GetProtectedStringList(GlobalVariables.TranslationMemoryProvidersKey);

            DialogItemList pal = new DialogItemList();
            foreach (string providerString in lvl2TranslationManagement)
            {
                IUrl providerEntryUrl = new Url(providerString);
                DialogItem item = new DialogItem(providerEntryUrl, DisplayString(providerEntryUrl));
                pal.Add(item);
            }

            ClearList(mProviders);
            AddList(mProviders, pal, false);

            // Only the first connection is looked at; any others are ignored here.
            if (TranslationMemory == null || TranslationMemory.TMConnections.Count == 0)
            {
                SetControl(mProviders, null);
                sync_attribute_AutoUpload.Enabled = false;
            }
            else
            {
                string currentTM = DisplayString(TranslationMemory.TMConnections[0].ConnectionUrl);
                AddUniqueList(mProviders, TranslationMemory.TMConnections[0].ConnectionUrl, currentTM);

                SetControl(mProviders, TranslationMemory.TMConnections[0].ConnectionUrl);
            }

            // The cast yields null when nothing is selected, in which case no new controller is
            // assigned.
            IUrl selectedProvider = GetControl(mProviders) as IUrl;

			if (selectedProvider != null)
			{
				List<IUrl> lvl2TranslationMemoryFiles = new List<IUrl>();
				lvl2TranslationMemoryFiles.Add(selectedProvider);

				List<bool> lvl2ReadOnlyFlag = new List<bool>();
				lvl2ReadOnlyFlag.Add(false);

				TranslationMemory = LingoTranslationMemoryController.Create(lvl2TranslationMemoryFiles, lvl2ReadOnlyFlag);
			}

            base.OnDialogVisible(e);
		}

        /// <summary>
        /// Returns "none" for null, the bare file name for a local file, and the full URL text
        /// otherwise, after rebuilding the URL from its PlainPath.
        /// </summary>
        private string DisplayString(IUrl iUrl)
        {
            if (iUrl == null)
                return "none";
			IUrl temp = new Url(iUrl.PlainPath);
            if (temp.IsLocalFile)
                return temp.GetFileName();
            return temp.ToString();
        }
        /// <summary>
        /// On a provider change the old controller is disposed before being replaced, so only one
        /// is open at a time. The URL list and the read-only flag list are parallel one-element
        /// lists, and the single false flag opens the memory for writing.
        /// </summary>
        protected override void OnSelectedIndexChanged(Control c)
        {
            if (c == mProviders)
            {
                DisposeTranslationMemoryController();

                IUrl selectedProvider = GetControl(mProviders) as IUrl;

                List<IUrl> lvl2TranslationMemoryFiles = new List<IUrl>();
                lvl2TranslationMemoryFiles.Add(selectedProvider);

                List<bool> lvl2ReadOnlyFlag = new List<bool>();
                lvl2ReadOnlyFlag.Add(false);

                if (selectedProvider == null)
                    TranslationMemory = null;
                else
                    TranslationMemory = LingoTranslationMemoryController.Create(lvl2TranslationMemoryFiles, lvl2ReadOnlyFlag);
            }

            base.OnSelectedIndexChanged(c);
        }
        /// <summary>
        /// Auto-upload can only be ticked while a translation memory controller exists.
        /// </summary>
        protected override void OnUpdateUI(Control c)
        {
            sync_attribute_AutoUpload.Enabled = TranslationMemory != null;

            base.OnUpdateUI(c);
        }
		/// <summary>
		/// Checks run in a fixed order, and the first failure cancels navigation and stops: both
		/// paths exist, the extensions match, then Office, FrameMaker and .NET 3 prerequisites.
		/// </summary>
		protected override void OnValidateInput(System.ComponentModel.CancelEventArgs e)
		{
			if (WizardDialog.IsGoingBack)
			{
				base.OnValidateInput (e);
				return;
			}

			if (!ValidateProject(sync_attribute_SourceFiles, "Original Project"))
			{
				e.Cancel = true;
				return;
			}

			if (!ValidateProject(sync_attribute_TargetProject, "Translated Project"))
			{
				e.Cancel = true;
				return;
			}

			if (!ValidateSameType(sync_attribute_SourceFiles, sync_attribute_TargetProject))
			{
				e.Cancel = true;
				return;
			}

			// The remaining checks look only at the source, since the target was just required to
			// have a matching extension.
			IUrl iUrl =  new Url(GetControlString(sync_attribute_SourceFiles));

			// A true result cancels navigation.
			if (this.LackingOffice(iUrl))
			{
				e.Cancel = true;
				return;
			}

			if (iUrl.HasExtensionIn("fm;book"))
			{
				if (!IsFrameMakerInstalled)
				{
					UA.ReportWarning("Adobe FrameMaker is required to translate FrameMaker documents with the .fm and .book extensions.");
					e.Cancel = true;
					return;
				}
			}

			// Archive-based formats additionally require the .NET 3 check to pass, and the check
			// is named after the file's extension.
			if (iUrl.IsFileArchive)
			{
				if (!UA.CheckDotNetThree(string.Format("{0} file support", iUrl.Extension)))
				{
					e.Cancel = true;
					return;
				}
			}

			base.OnValidateInput (e);
		}

		/// <summary>
		/// Clears the wizard-held controller after disposing it, so later null checks in OnUpdateUI
		/// and OnDialogVisible see no memory.
		/// </summary>
		protected void DisposeTranslationMemoryController()
		{
			if (TranslationMemory != null)
			{
				TranslationMemory.Dispose();
				TranslationMemory = null;
			}
		}

		/// <summary>
		/// Requires an existing file at the combo's path. On failure the validator shows a message
		/// naming the field label and path, and the combo is highlighted.
		/// </summary>
		bool ValidateProject(Control c, string pretty)
		{
			string projectFile = GetControlString(c);

			PathValidator pv = new PathValidator(pretty, false);

			pv.CheckExistFile = true;
			pv.Message = string.Format("{0}: Valid files not found at {1}.", pretty, projectFile);
			if (!pv.TryValidateWithUI(projectFile))
			{
				ShowValidationError(c);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Compares extensions by containment in either direction, ignoring case, so "htm" and
		/// "html" pass while "htm" and "txt" fail. On a mismatch it reports both extensions and
		/// highlights the target combo.
		/// </summary>
		bool ValidateSameType(Control file1, Control file2)
		{
			IUrl file1Url = new Url(GetControlString(file1));
			IUrl file2Url = new Url(GetControlString(file2));

			if (!(file1Url.Extension.ContainsIgnoreCase(file2Url.Extension) || file2Url.Extension.ContainsIgnoreCase(file1Url.Extension)))
			{
				string d = string.Format("Source [{0}] and target [{1}] should be of the same type.", file1Url.Extension, file2Url.Extension);
				UA.ReportException(d);
				ShowValidationError(file2);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewAlignProjectStartDialogPage));
			this.label1 = new System.Windows.Forms.Label();
			this.sync_attribute_SourceFiles = new System.Windows.Forms.ComboBox();
			this.mPickSourceProject = new System.Windows.Forms.Button();
			this.sync_attribute_TargetProject = new System.Windows.Forms.ComboBox();
			this.mPickTargetProject = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.sync_attribute_AutoUpload = new System.Windows.Forms.CheckBox();
			this.mProviders = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(83, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Original Version:";
			// 
			// sync_attribute_SourceFiles
			// 
			this.sync_attribute_SourceFiles.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.sync_attribute_SourceFiles.FormattingEnabled = true;
			this.sync_attribute_SourceFiles.Location = new System.Drawing.Point(15, 25);
			this.sync_attribute_SourceFiles.Name = "sync_attribute_SourceFiles";
			this.sync_attribute_SourceFiles.Size = new System.Drawing.Size(403, 21);
			this.sync_attribute_SourceFiles.TabIndex = 1;
			this.sync_attribute_SourceFiles.Tag = "props:saveItems";
			// 
			// mPickSourceProject
			// 
			this.mPickSourceProject.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.mPickSourceProject.Location = new System.Drawing.Point(424, 25);
			this.mPickSourceProject.Name = "mPickSourceProject";
			this.mPickSourceProject.Size = new System.Drawing.Size(30, 21);
			this.mPickSourceProject.TabIndex = 2;
			this.mPickSourceProject.Text = "...";
			// 
			// sync_attribute_TargetProject
			// 
			this.sync_attribute_TargetProject.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.sync_attribute_TargetProject.FormattingEnabled = true;
			this.sync_attribute_TargetProject.Location = new System.Drawing.Point(15, 76);
			this.sync_attribute_TargetProject.Name = "sync_attribute_TargetProject";
			this.sync_attribute_TargetProject.Size = new System.Drawing.Size(403, 21);
			this.sync_attribute_TargetProject.TabIndex = 4;
			this.sync_attribute_TargetProject.Tag = "props:saveItems";
			// 
			// mPickTargetProject
			// 
			this.mPickTargetProject.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.mPickTargetProject.Location = new System.Drawing.Point(424, 76);
			this.mPickTargetProject.Name = "mPickTargetProject";
			this.mPickTargetProject.Size = new System.Drawing.Size(30, 21);
			this.mPickTargetProject.TabIndex = 5;
			this.mPickTargetProject.Text = "...";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 60);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(98, 13);
			this.label2.TabIndex = 3;
			this.label2.Text = "Translated Version:";
			// 
			// sync_attribute_AutoUpload
			// 
			this.sync_attribute_AutoUpload.AutoSize = true;
			this.sync_attribute_AutoUpload.Checked = true;
			this.sync_attribute_AutoUpload.CheckState = System.Windows.Forms.CheckState.Checked;
			this.sync_attribute_AutoUpload.Location = new System.Drawing.Point(15, 130);
			this.sync_attribute_AutoUpload.Name = "sync_attribute_AutoUpload";
			this.sync_attribute_AutoUpload.Size = new System.Drawing.Size(295, 17);
			this.sync_attribute_AutoUpload.TabIndex = 6;
			this.sync_attribute_AutoUpload.Text = "Automatically upload segments to this translation memory:";
			this.sync_attribute_AutoUpload.UseVisualStyleBackColor = true;
			// 
			// mProviders
			// 
			this.mProviders.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.mProviders.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.mProviders.FormattingEnabled = true;
			this.mProviders.Location = new System.Drawing.Point(38, 157);
			this.mProviders.Name = "mProviders";
			this.mProviders.Size = new System.Drawing.Size(416, 21);
			this.mProviders.TabIndex = 7;
			// 
			// label3
			// 
			this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.label3.Location = new System.Drawing.Point(38, 191);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(416, 49);
			this.label3.TabIndex = 8;
			this.label3.Text = resources.GetString("label3.Text");
			// 
			// NewAlignProjectStartDialogPage
			// 
			this.ClientSize = new System.Drawing.Size(466, 272);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.mProviders);
			this.Controls.Add(this.sync_attribute_AutoUpload);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.mPickTargetProject);
			this.Controls.Add(this.sync_attribute_TargetProject);
			this.Controls.Add(this.mPickSourceProject);
			this.Controls.Add(this.sync_attribute_SourceFiles);
			this.Controls.Add(this.label1);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(482, 310);
			this.Name = "NewAlignProjectStartDialogPage";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "Start";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
