/*
 * Builds the last page of the new-project wizard and decides which extra controls it shows.
 * FlareProjectFile picks the first wizard source file with a project or package extension, and
 * IsFlareBased is true when one exists. If it is a package, it is unpacked first. The target list
 * and the variable-set flag are filled lazily, in one pass, by SetTargetsAndVariables.
 * OnDialogActivated uses them to lay out the page, and it fills the combo box whose selection is
 * written to the root property bag.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using TELTATRO.CoreKit;
using TELTATRO.AppKit;
using TELTATRO.FilePackageKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.XmlKit;
using System.Xml;
using System.Linq;

namespace TELTATRO.LingoControlsKit {
  public class NewProjectFinishDialogPage : Dialog {
    /// <summary>
    /// Targets whose XML contains at least one Variable element. Null until first read through
    /// FlareTargetFiles.
    /// </summary>
    private List<IUrl> mFlareTargetFiles = null;
    /// <summary>
    /// Set as a side effect while CollectTargetsWithOverrides is enumerated. The cast in
    /// ContainsVariableFile relies on that enumeration having happened.
    /// </summary>
    private bool? mContainsVariableFile = null;
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label mVariableChoiceText;
    private System.Windows.Forms.ComboBox sync_attribute_FlareTargetFile;
    private System.Windows.Forms.CheckBox sync_attribute_ReplaceVariables;

    protected IUrl FlareProjectFile {
      get {
        return ((NewProjectWizardDialog) WizardDialog).SourceFiles
                .Where(u => u.HasExtensionIn(CatapultProject.ExtensionList) ||
                  u.HasExtensionIn(CatapultProject.FlarePackageExtensionList))
                .FirstOrDefault();
      }
    }

    protected bool IsFlareBased {
      get {
        return FlareProjectFile != null;
      }
    }

    /// <summary>
    /// Reading this or ContainsVariableFile fills both fields. Only call it when IsFlareBased is
    /// true, because SetTargetsAndVariables dereferences FlareProjectFile.
    /// </summary>
    protected IEnumerable<IUrl> FlareTargetFiles {
      get {
        if (mFlareTargetFiles == null) {
          SetTargetsAndVariables();
        }
        return mFlareTargetFiles;
      }
    }

    protected bool ContainsVariableFile {
      get {
        if (mContainsVariableFile == null) {
          SetTargetsAndVariables();
        }
        return (bool) mContainsVariableFile;
      }
    }

    protected bool HasVariableOverrides {
      get {
        return (FlareTargetFiles.FirstOrDefault() != null);
      }
    }

    public NewProjectFinishDialogPage() {
      InitializeComponent();
      HelpSystemCSHID = "Start_New_Project_Wizard_Ready_Create_Project_Page";
    }

    protected override bool OnControlClicked(Control c)
    {
      // The target combo box starts disabled. It is usable only while the replace-variables box is
      // checked. Returning true here skips the base handler.
      if (c == sync_attribute_ReplaceVariables) {
        sync_attribute_FlareTargetFile.Enabled =
          sync_attribute_ReplaceVariables.Checked;
        return true;
      }

      return base.OnControlClicked(c);
    }

    protected override void OnDialogActivated(EventArgs e)
    {
      base.OnDialogActivated(e);
      // The && order matters: IsFlareBased must be checked first, so the lazy lookup never runs
      // without a project file. With the checkbox shown, label4 moves down to y=146. Otherwise it
      // moves up to y=26, into the space the checkbox would take.
      if (IsFlareBased && ContainsVariableFile) {
        sync_attribute_ReplaceVariables.Visible = true;
        label4.Location = new Point(label4.Location.X,146);
      } else {
        sync_attribute_ReplaceVariables.Visible = false;
        label4.Location = new Point(label4.Location.X,26);
      }
      // The combo box is reloaded on every activation. LoadTargetFiles clears it first, so entries
      // are not repeated.
      if (IsFlareBased && HasVariableOverrides) {
        mVariableChoiceText.Visible = true;
        sync_attribute_FlareTargetFile.Visible = true;
        LoadTargetFiles();
      }
      WizardDialog.WizardSubheading = "Ready to create the translated project.";
      // A null next page makes this the final page.
      WizardDialog.SetNextPage(null);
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
      if (c == sync_attribute_FlareTargetFile) {
        // Stores the selected item's URL under attribute/FlareTargetFile. The "(default)" entry
        // holds a null URL.
        SaveToBag(sync_attribute_FlareTargetFile, RootDialog.PropertyBag, new PropertyPath("attribute","FlareTargetFile"), 
          GetControlUrl(c));
      } else {
        base.OnSelectedIndexChanged(c);
      }
    }

    protected override void OnUpdateUI(Control c)
    {
      base.OnUpdateUI(c);
    }

    protected override void OnValidateInput(System.ComponentModel.CancelEventArgs e) {
      if (WizardDialog.IsGoingBack) {
        base.OnValidateInput(e);
        return;
      }

      base.OnValidateInput(e);
    }

    private void SetTargetsAndVariables() {
      mFlareTargetFiles = new List<IUrl>();
      IUrl prjUrl = FlareProjectFile;
      // A package is extracted into a Temp_Unpack folder beside it. This only happens when that
      // folder is missing, so later activations reuse the earlier extraction.
      if (prjUrl.HasExtensionIn(CatapultProject.FlarePackageExtensionList)) {
        IUrl unpackFolder = prjUrl.ToFolder().AddFolder("Temp_Unpack");
        if (!unpackFolder.DoesExist()) {
          FilePackageUnpacker unpacker = new FilePackageUnpacker();
          unpacker.SourceUrl = prjUrl;
          unpacker.TargetUrl = unpackFolder;
          unpacker.ExecContext = ExecContext;
          unpacker.Run();
        }
        // The first project file found directly in Temp_Unpack (no subfolders) replaces the
        // package URL.
        prjUrl = FileSystem.Shared.CollectFiles(prjUrl.ToFolder().AddFolder("Temp_Unpack"),"*."+CatapultProject.FlareExtension,
          FileTreeOperation.OneLevelOnly)[0];
      }
      if (prjUrl != null) {
        // AddRange enumerates the iterator, which also sets mContainsVariableFile.
        mFlareTargetFiles.AddRange(CollectTargetsWithOverrides(prjUrl));
      }
    }

    /// <summary>
    /// The body is deferred: nothing runs until the result is enumerated. The project is disposed
    /// when enumeration ends.
    /// </summary>
    IEnumerable<IUrl> CollectTargetsWithOverrides(IUrl flprj) {
      using (CatapultProject p = new CatapultProject()) {
        p.Load(flprj);
        // True when the project defines at least one variable set. This is independent of which
        // targets are yielded.
        mContainsVariableFile = p.CollectVariableSets().Count > 0;
        XmlDocument testDoc = new XmlDocument();
        foreach (Url tgtUrl in p.CollectTargets()) {
          try {
            // The same XmlDocument is reloaded for each target. A target that fails to parse as
            // XML is skipped.
            XmlDocumentWrapper.Load(testDoc, tgtUrl);
          }
          catch (XmlException) {
            continue;
          }
          XmlNodeList vars = testDoc.DocumentElement.LookupDecendants("Variable");
          if (vars.Count > 0) {
            yield return tgtUrl;
          }
        }
      }
    }

    private void LoadTargetFiles() {
       sync_attribute_FlareTargetFile.Items.Clear();
       // Index 0 is always the "(default)" entry with a null URL, and it is selected at the end.
       // For example, targets A and B give the entries (default), A, B.
       sync_attribute_FlareTargetFile.Items.Add(new DialogItem(null,"(default)"));
       foreach (IUrl url in FlareTargetFiles) {
         sync_attribute_FlareTargetFile.Items.Add(new DialogItem(url,url.Name));
       }
       sync_attribute_FlareTargetFile.SelectedIndex = 0;
    }

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      this.label4 = new System.Windows.Forms.Label();
      this.mVariableChoiceText = new System.Windows.Forms.Label();
      this.sync_attribute_FlareTargetFile = new System.Windows.Forms.ComboBox();
      this.sync_attribute_ReplaceVariables = new System.Windows.Forms.CheckBox();
      this.SuspendLayout();
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(40, 166);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(332, 13);
      this.label4.TabIndex = 22;
      this.label4.Text = "Click Finish to start copying the source project files to the new project";
      // 
      // mVariableChoiceText
      // 
      this.mVariableChoiceText.AutoSize = true;
      this.mVariableChoiceText.Location = new System.Drawing.Point(119, 58);
      this.mVariableChoiceText.Name = "mVariableChoiceText";
      this.mVariableChoiceText.Size = new System.Drawing.Size(194, 13);
      this.mVariableChoiceText.TabIndex = 23;
      this.mVariableChoiceText.Text = "Choose the variable definitions to apply:";
      this.mVariableChoiceText.Visible = false;
      // 
      // sync_attribute_FlareTargetFile
      // 
      this.sync_attribute_FlareTargetFile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.sync_attribute_FlareTargetFile.Enabled = false;
      this.sync_attribute_FlareTargetFile.Location = new System.Drawing.Point(122, 91);
      this.sync_attribute_FlareTargetFile.Name = "sync_attribute_FlareTargetFile";
      this.sync_attribute_FlareTargetFile.Size = new System.Drawing.Size(232, 21);
      this.sync_attribute_FlareTargetFile.TabIndex = 24;
      this.sync_attribute_FlareTargetFile.Visible = false;
      // 
      // sync_attribute_ReplaceVariables
      // 
      this.sync_attribute_ReplaceVariables.AutoSize = true;
      this.sync_attribute_ReplaceVariables.Location = new System.Drawing.Point(43, 22);
      this.sync_attribute_ReplaceVariables.Name = "sync_attribute_ReplaceVariables";
      this.sync_attribute_ReplaceVariables.Size = new System.Drawing.Size(308, 17);
      this.sync_attribute_ReplaceVariables.TabIndex = 25;
      this.sync_attribute_ReplaceVariables.Text = "Replace MadCap variables with their definitions as plain text";
      this.sync_attribute_ReplaceVariables.UseVisualStyleBackColor = true;
      this.sync_attribute_ReplaceVariables.Visible = false;
      // 
      // NewProjectFinishDialogPage
      // 
      this.ClientSize = new System.Drawing.Size(594, 359);
      this.Controls.Add(this.sync_attribute_ReplaceVariables);
      this.Controls.Add(this.mVariableChoiceText);
      this.Controls.Add(this.label4);
      this.Controls.Add(this.sync_attribute_FlareTargetFile);
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(434, 176);
      this.Name = "NewProjectFinishDialogPage";
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
      this.Text = "Start";
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
