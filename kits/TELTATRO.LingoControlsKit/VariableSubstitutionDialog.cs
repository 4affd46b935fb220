/*
 * Shows a dialog that asks whether to replace variables with their definitions as plain text and,
 * when a project file is given, which target's variable overrides to use. When the dialog is
 * activated, it reads the project through two cached properties. Both properties get their values
 * from one pass, SetTargetsAndVariables, which loads the project once. With no project or no
 * variable sets, the dialog closes at once. Callers read ReplaceVariables and ChosenOverrideFile
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TELTATRO.XmlKit;
using TELTATRO.CoreKit;
using TELTATRO.AppKit;
using TELTATRO.HtmlKit;
using TELTATRO.CatapultProjectKit;

namespace TELTATRO.LingoControlsKit
{
  public class VariableSubstitutionDialog : Dialog
  {
    /// <summary>
    /// Null means the project has not been read yet. SetTargetsAndVariables fills it on first
    /// access, and it is reused after that.
    /// </summary>
    private List<IUrl> mFlareTargetFiles = null;
    /// <summary>
    /// Set only inside CollectTargetsWithOverrides, so it stays null when FlareProjectFile is null.
    /// </summary>
    private bool? mContainsVariableFile = null;

    IContainer components;
    #region windows components
    private Label mVariableChoiceText;
    private ComboBox mDefinitionTargetFile;
    private CheckBox mReplaceVariables;
    private Button mOK;
    #endregion

    protected IUrl FlareProjectFile { get; set; }

    protected bool IsFlareBased
    {
      get { return FlareProjectFile != null; }
    }

    protected IEnumerable<IUrl> FlareTargetFiles
    {
      get
      {
        if (mFlareTargetFiles != null)
        {
          return mFlareTargetFiles;
        }
        SetTargetsAndVariables();
        return mFlareTargetFiles;
      }
    }

    protected bool ContainsVariableFile
    {
      get
      {
        if (mContainsVariableFile.HasValue)
        {
          return mContainsVariableFile.Value;
        }
        SetTargetsAndVariables();
        return mContainsVariableFile.Value;
      }
    }

    protected bool HasVariableOverrides
    {
      get
      {
        // True when at least one target file contains a Variable element.
        return FlareTargetFiles.FirstOrDefault() != null;
      }
    }

    public bool ReplaceVariables
    {
      get { return mReplaceVariables.Checked; }
    }

    public IUrl ChosenOverrideFile
    {
      get { return GetControlUrl(mDefinitionTargetFile); }
    }

    public VariableSubstitutionDialog() : this(null)
    {
    }

    public VariableSubstitutionDialog(IUrl flprj)
    {
      InitializeComponent();

      HelpSystemCSHID = "CSHIDXXX";
      FlareProjectFile = flprj;
    }

    protected override bool OnControlClicked(Control c)
    {
      if (c == mReplaceVariables)
      {
        // The combo box starts disabled, so an override can be picked only while replacement is
        // checked.
        mDefinitionTargetFile.Enabled = mReplaceVariables.Checked;
        return true;
      }
      return base.OnControlClicked(c);
    }

    protected override void OnDialogActivated(EventArgs e)
    {
      base.OnDialogActivated(e);

      // IsFlareBased is tested first, so ContainsVariableFile is read only when a project was
      // given and its flag has actually been set.
      if (IsFlareBased && ContainsVariableFile)
      {
        mReplaceVariables.Visible = true;
      }
      else
      {
        // no flare project or no variable sets defined
        CloseDialog();
        return;
      }

      // The combo stays hidden and empty unless some target defines variables. LoadTargetFiles
      // runs only in that case.
      if (HasVariableOverrides)
      {
        // there is something in the Targets folder that overrides variables
        mVariableChoiceText.Visible = true;
        mDefinitionTargetFile.Visible = true;
        LoadTargetFiles();
      }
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
      if (c == mDefinitionTargetFile)
      {
        // Selection changes in the target combo are handled here and not passed to the base class.
        return;
      }
      base.OnSelectedIndexChanged(c);
    }

    private void SetTargetsAndVariables()
    {
      // A new list is made on each call. With no project file it stays empty, so
      // HasVariableOverrides is false.
      mFlareTargetFiles = new List<IUrl>();
      if (FlareProjectFile != null)
      {
        mFlareTargetFiles.AddRange(CollectTargetsWithOverrides(FlareProjectFile));
      }
    }

    private IEnumerable<IUrl> CollectTargetsWithOverrides(IUrl flprj)
    {
      using(CatapultProject p = new CatapultProject())
      {
        p.Load(flprj);
        // This is a side effect that fills the ContainsVariableFile cache from the same project
        // load.
        mContainsVariableFile = p.CollectVariableSets().Count > 0;

        UrlList targs = p.CollectTargets();

        // Loads each target and keeps the URL of those whose document has at least one Variable
        // descendant. For example, three targets with one defining variables gives a list of one.
        // ToList runs the query before the project is disposed.
        return (from tgtUrl in (from tgtUrl in targs select new { tgtUrl, tgt = p.LoadTarget(tgtUrl) })
               let vars = XmlNodeWrapper.LookupDecendants(((CatapultFile)tgtUrl.tgt).Document.DocumentElement, "Variable")
               where vars.Count > 0
               select (IUrl)(tgtUrl.tgtUrl)).ToList();
      }
    }

    private void LoadTargetFiles()
    {
      // The first entry carries a null URL and is selected by default, standing for no override
      // file.
      mDefinitionTargetFile.Items.Add(new DialogItem(null, "(default)"));
      foreach (IUrl targ in FlareTargetFiles)
      {
        mDefinitionTargetFile.Items.Add(new DialogItem(targ, targ.Name));
      }
      mDefinitionTargetFile.SelectedIndex = 0;
    }


    #region windows components
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Only the components container is disposed here. Controls are released by the base class.
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.mVariableChoiceText = new System.Windows.Forms.Label();
      this.mDefinitionTargetFile = new System.Windows.Forms.ComboBox();
      this.mReplaceVariables = new System.Windows.Forms.CheckBox();
      this.mOK = new System.Windows.Forms.Button();
      this.SuspendLayout();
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
      // mDefinitionTargetFile
      // 
      this.mDefinitionTargetFile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.mDefinitionTargetFile.Enabled = false;
      this.mDefinitionTargetFile.Location = new System.Drawing.Point(122, 91);
      this.mDefinitionTargetFile.Name = "mDefinitionTargetFile";
      this.mDefinitionTargetFile.Size = new System.Drawing.Size(232, 21);
      this.mDefinitionTargetFile.TabIndex = 24;
      this.mDefinitionTargetFile.Visible = false;
      // 
      // mReplaceVariables
      // 
      this.mReplaceVariables.AutoSize = true;
      this.mReplaceVariables.Location = new System.Drawing.Point(43, 22);
      this.mReplaceVariables.Name = "mReplaceVariables";
      this.mReplaceVariables.Size = new System.Drawing.Size(308, 17);
      this.mReplaceVariables.TabIndex = 25;
      this.mReplaceVariables.Text = "Replace MadCap variables with their definitions as plain text";
      this.mReplaceVariables.UseVisualStyleBackColor = true;
      this.mReplaceVariables.Visible = false;
      // 
      // mOK
      // 
      this.mOK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.mOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.mOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.mOK.Location = new System.Drawing.Point(369, 150);
      this.mOK.Name = "mOK";
      this.mOK.Size = new System.Drawing.Size(75, 23);
      this.mOK.TabIndex = 26;
      this.mOK.Text = "OK";
      this.mOK.UseVisualStyleBackColor = true;
      // 
      // VariableSubstitutionDialog
      // 
      this.AcceptButton = this.mOK;
      this.ClientSize = new System.Drawing.Size(456, 185);
      this.ControlBox = false;
      this.Controls.Add(this.mOK);
      this.Controls.Add(this.mReplaceVariables);
      this.Controls.Add(this.mVariableChoiceText);
      this.Controls.Add(this.mDefinitionTargetFile);
      this.MaximizeBox = false;
      this.MinimizeAcceptPropertyBag = true;
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(472, 223);
      this.Name = "VariableSubstitutionDialog";
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
      this.Text = "Convert Variables to Plain Text";
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion
  }
}
