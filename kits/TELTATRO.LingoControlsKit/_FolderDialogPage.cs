/*
 * Holds the project name and folder page that wizard subclasses reuse. Subclasses supply only the
 * next page's name. Both combo boxes are kept in step with the property bag: the folder's value
 * and item list, and the name's value. When a bag value is missing, GetDefaultValue supplies a
 * default. Activation makes the name unique in the chosen folder. Validation then checks the name,
 * the path, the drive and whether the target folder already exists, in that order.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.LingoProjectKit;
using System.Text.RegularExpressions;

namespace TELTATRO.LingoControlsKit {
  public abstract class FolderDialogPage : Dialog {
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.ComboBox sync_attribute_Folder;
    private System.Windows.Forms.Button mPickFolder;
    private System.Windows.Forms.ComboBox sync_attribute_Name;

    protected abstract string NextPageName { get; }

    public FolderDialogPage() {
      InitializeComponent();
      // sync with the bag
      SetControlProperty(sync_attribute_Folder, "savevalue", true);
      // Saving the item list as well keeps earlier folder entries in the drop-down.
      SetControlProperty(sync_attribute_Folder, "saveitems", true);
      SetControlProperty(sync_attribute_Name, "savevalue", true);
    }

    public override object GetDefaultValue(Control c) {
      if (c == sync_attribute_Folder) {
        // The default folder is "My Translated Projects" inside the user's documents folder.
        Url url = Url.UserDocumentsPath.ToUrl();
        url.AppendFile("My Translated Projects");
        return url.ToFileSystemPath();
      }
      else if (c == sync_attribute_Name) {
        return "NewProject";
      }
      else {
        return base.GetDefaultValue(c);
      }
    }

    protected override bool OnControlClicked(Control c)
    {
      if (c == mPickFolder) {
        IUrl url = Dialog.SelectFolder(this, "Select a folder for the translated project");
        // A cancelled folder picker returns null and leaves the field unchanged. The click is
        // still reported as handled.
        if (url != null) {
          SetControl(sync_attribute_Folder, url.ToFileSystemPath());
          // Refreshes the UI tree so other controls see the new folder.
          RootDialog.UpdateUITree(mPickFolder);
        }
        return true;
      }
      else {
        return base.OnControlClicked(c);
      }
    }

    protected override void OnDialogActivated(EventArgs e)
    {
      // Runs before base activation, using the folder text as it currently stands and the project
      // folder extension.
      GenerateAndSetUniqueFolder(sync_attribute_Name, new Url(sync_attribute_Folder.Text), LingoProject.FolderExtension);
      base.OnDialogActivated(e);

      WizardDialog.WizardSubheading = "Enter name and folder for the translated project...";
      WizardDialog.SetNextPage(NextPageName);
      
      // Puts focus in the name field.
      sync_attribute_Name.Select();
    }

    protected override void OnDialogInit(EventArgs e)
    {
      base.OnDialogInit(e);
    }

    protected override void OnDialogVisible(EventArgs e)
    {
      base.OnDialogVisible(e);
    }

    protected override void OnSelectedIndexChanged(Control c)
    {
      base.OnSelectedIndexChanged(c);
    }

    protected override void OnUpdateUI(Control c)
    {
      base.OnUpdateUI(c);
    }

    protected override void OnValidateInput(System.ComponentModel.CancelEventArgs e) {
      // Going back skips every check, and the base validation, so the user can leave a page with
      // invalid input.
      if (WizardDialog.IsGoingBack) {
        WizardDialog.FinishAction = null;
        return;
      }

      // Each failed check cancels the event and stops at the first error.
      if (!ValidateFileName(sync_attribute_Name, "Project Name")) {
        e.Cancel = true;
        return;
      }
      if (!ValidateAbsolutePath(sync_attribute_Folder, "Project Folder")) {
        e.Cancel = true;
        return;
      }
      if (!ValidatePath(sync_attribute_Folder, "Project Folder")) {
        e.Cancel = true;
        return;
      }
     
      // Matches a leading drive root, for example "D:\Projects" gives "D:\". Paths without a drive
      // letter skip this check.
      Regex r = new Regex(@"^([a-z]:\\)", RegexOptions.IgnoreCase);
      Match m = r.Match(GetControlString(sync_attribute_Folder));
      // test that there is a volume in “sync_attribute_Folder”
      if (m.Success) {
        Url volumeFolderUrl = new Url(m.Value);
        if (!volumeFolderUrl.DoesDirectoryExist()) {
          UA.Format("The volume {0} is not available. Please enter another folder path.", m.Value);
          UA.ReportException();
          ShowValidationError(sync_attribute_Folder);
          e.Cancel = true;
          return;
        }
      }

      // test that folder does not already exist
      string name = GetControlString(sync_attribute_Name);
      string folder = GetControlString(sync_attribute_Folder);
      Url url = new Url(folder);
      url.AppendFolder(name);
      // For folder "C:\Work" and name "Manual", this tests "C:\Work\Manual" with the project
      // folder extension added.
      url = url.ToExtension(LingoProject.FolderExtension).ToUrl();
      if (FileSystem.Shared.DoesDirectoryExist(url)) {
        UA.Format("The folder {0} already exists." + Environment.NewLine + "Please enter another project name or pick another folder", url.ToFileSystemPath(),
          name);
        UA.ReportException();
        ShowValidationError(sync_attribute_Name);
        e.Cancel = true;
        return;
      }

      base.OnValidateInput(e);
    }

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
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
      this.label4.TabIndex = 21;
      this.label4.Text = "Project Name:";
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(13, 86);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(75, 13);
      this.label1.TabIndex = 23;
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
      this.sync_attribute_Folder.TabIndex = 24;
      this.sync_attribute_Folder.Tag = "props:saveItems";
      // 
      // mPickFolder
      // 
      this.mPickFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.mPickFolder.Location = new System.Drawing.Point(362, 133);
      this.mPickFolder.Name = "mPickFolder";
      this.mPickFolder.Size = new System.Drawing.Size(92, 21);
      this.mPickFolder.TabIndex = 25;
      this.mPickFolder.Text = "Browse...";
      // 
      // sync_attribute_Name
      // 
      this.sync_attribute_Name.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.sync_attribute_Name.FormattingEnabled = true;
      this.sync_attribute_Name.Location = new System.Drawing.Point(16, 32);
      this.sync_attribute_Name.Name = "sync_attribute_Name";
      this.sync_attribute_Name.Size = new System.Drawing.Size(438, 21);
      this.sync_attribute_Name.TabIndex = 26;
      this.sync_attribute_Name.Tag = "props:saveItems";
      // 
      // FolderDialogPage
      // 
      this.ClientSize = new System.Drawing.Size(466, 236);
      this.Controls.Add(this.sync_attribute_Name);
      this.Controls.Add(this.mPickFolder);
      this.Controls.Add(this.sync_attribute_Folder);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.label4);
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(434, 176);
      this.Name = "FolderDialogPage";
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
      this.Text = "Start";
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
