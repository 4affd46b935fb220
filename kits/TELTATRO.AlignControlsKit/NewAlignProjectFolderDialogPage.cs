/*
 * Collects the name and parent folder of a new alignment project, offering start values and a
 * folder picker, and refuses a project folder that already exists. On activation it sets the
 * Create label and points on to the Finish page. On leaving forward it checks both boxes, then
 * looks on disk for the project folder they would produce.
 */
using System;
using System.Windows.Forms;

using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.AlignProjectKit;


namespace TELTATRO.AlignControlsKit
{
	/// <summary>
	/// The wizard page that names the alignment project and the folder it is created in
	/// (as &lt;Folder&gt;/&lt;Name&gt;.lialignf/&lt;Name&gt;.lialign).
	/// </summary>
	public class NewAlignProjectFolderDialogPage : Dialog
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox sync_attribute_Folder;
		private System.Windows.Forms.Button mPickFolder;
		private System.Windows.Forms.ComboBox sync_attribute_Name;

		public NewAlignProjectFolderDialogPage()
		{
			InitializeComponent();
			HelpSystemCSHID = "Start_Alignment_Wizard_Enter_Project_Name_Folder_Page";

			// Only the folder box gets the savevalue and saveitems properties; the name box gets
			// neither.
			SetControlProperty(sync_attribute_Folder, "savevalue", true);
			SetControlProperty(sync_attribute_Folder, "saveitems", true);
		}

		/// <summary>
		/// Start values: the folder "My Align Projects" under the user's documents, as a file
		/// system path, and the name "NewAlignProject".
		/// </summary>
		public override object GetDefaultValue(Control c)
		{
			if (c == sync_attribute_Folder)
				return Url.UserDocumentsPath.AddFolder("My Align Projects").ToFileSystemPath();
			if (c == sync_attribute_Name)
				return "NewAlignProject";
			return base.GetDefaultValue(c);
		}

		protected override bool OnControlClicked(Control c)
		{
			if (c == mPickFolder)
			{
				// When the pick yields null the box is left unchanged; the click counts as handled
				// either way, so the base never sees it.
				IUrl url = Dialog.SelectFolder(this, "Select a folder for the alignment project");
				if (url != null)
				{
					SetControl(sync_attribute_Folder, url.ToFileSystemPath());
					RootDialog.UpdateUITree(mPickFolder);
				}
				return true;
			}
			return base.OnControlClicked(c);
		}

		protected override void OnDialogActivated(EventArgs e)
		{
			// Runs before the base activation, with the folder box's current text as parent folder
			// and the project folder extension.
			GenerateAndSetUniqueFolder(sync_attribute_Name, new Url(sync_attribute_Folder.Text) { KnownFolder = true }, AlignProject.FolderExtension);
			WizardDialog.FinishAction = "Create";
			base.OnDialogActivated(e);

			WizardDialog.WizardSubheading = "Enter name and folder for the alignment project...";
			WizardDialog.SetNextPage("Finish");

			sync_attribute_Name.Select();
		}

		protected override void OnValidateInput(System.ComponentModel.CancelEventArgs e)
		{
			// Going back clears the Create label set on activation and skips every check.
			if (WizardDialog.IsGoingBack)
			{
				WizardDialog.FinishAction = null;
				return;
			}

			// The checks run in order and stop at the first failure: a valid file name, then an
			// absolute folder path, then a valid path.
			if (!ValidateFileName(sync_attribute_Name, "Project Name") || !ValidateAbsolutePath(sync_attribute_Folder, "Project Folder") || !ValidatePath(sync_attribute_Folder, "Project Folder"))
			{
				e.Cancel = true;
				return;
			}

			IUrl folder = new Url(GetControlString(sync_attribute_Folder)) { KnownFolder = true };
			// Example: folder C:\Projects and name Demo give C:\Projects\Demo with the project
			// folder extension, the same folder Do later creates and writes the project into.
			IUrl projectFolder = folder.AddFolder(GetControlString(sync_attribute_Name)).ToExtension(AlignProject.FolderExtension);
			// An existing folder is refused so a new project never writes into it; the name box is
			// marked as the one to change.
			if (projectFolder.DoesDirectoryExist())
			{
				UA.ReportException(string.Format("The folder {0} already exists.{1}Please enter another project name or pick another folder.", projectFolder.ToFileSystemPath(), Environment.NewLine));
				ShowValidationError(sync_attribute_Name);
				e.Cancel = true;
				return;
			}

			base.OnValidateInput(e);
		}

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
			this.label4 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.sync_attribute_Folder = new System.Windows.Forms.ComboBox();
			this.mPickFolder = new System.Windows.Forms.Button();
			this.sync_attribute_Name = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(13, 16);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(74, 13);
			this.label4.TabIndex = 0;
			this.label4.Text = "Project Name:";
			// 
			// sync_attribute_Name
			// 
			this.sync_attribute_Name.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.sync_attribute_Name.FormattingEnabled = true;
			this.sync_attribute_Name.Location = new System.Drawing.Point(16, 32);
			this.sync_attribute_Name.Name = "sync_attribute_Name";
			this.sync_attribute_Name.Size = new System.Drawing.Size(438, 21);
			this.sync_attribute_Name.TabIndex = 1;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(13, 86);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(75, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "Project Folder:";
			// 
			// sync_attribute_Folder
			// 
			this.sync_attribute_Folder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.sync_attribute_Folder.FormattingEnabled = true;
			this.sync_attribute_Folder.Location = new System.Drawing.Point(16, 102);
			this.sync_attribute_Folder.Name = "sync_attribute_Folder";
			this.sync_attribute_Folder.Size = new System.Drawing.Size(438, 21);
			this.sync_attribute_Folder.TabIndex = 3;
			this.sync_attribute_Folder.Tag = "props:saveItems";
			// 
			// mPickFolder
			// 
			this.mPickFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.mPickFolder.Location = new System.Drawing.Point(362, 133);
			this.mPickFolder.Name = "mPickFolder";
			this.mPickFolder.Size = new System.Drawing.Size(92, 21);
			this.mPickFolder.TabIndex = 4;
			this.mPickFolder.Text = "Browse...";
			// 
			// NewAlignProjectFolderDialogPage
			// 
			this.ClientSize = new System.Drawing.Size(466, 236);
			this.Controls.Add(this.sync_attribute_Name);
			this.Controls.Add(this.mPickFolder);
			this.Controls.Add(this.sync_attribute_Folder);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label4);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(434, 176);
			this.Name = "NewAlignProjectFolderDialogPage";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "Folder";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
