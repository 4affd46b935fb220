/*
 * Asks for a termbase name, trimmed, and enables OK only when the name is non-empty and not in
 * UsedNames, ignoring case; otherwise a warning label shows. On activation the preset name is
 * replaced by a free numbered name, so UsedNames must be set before the dialog runs.
 */
using System;
using System.Windows.Forms;

using TELTATRO.CoreKit;
using TELTATRO.AppKit;

namespace TELTATRO.LingoTermbaseKit;

public class NewTermbaseDialog : Dialog
{
	private System.ComponentModel.IContainer components;
	private TextBox mNewTermbaseName;
	private Button mOK;
	private Button mCancel;
	private Label mDuplicateWarning;

	public StringList UsedNames { get; set; }

	public string NewTermbaseName
	{
		get
		{
			return GetControlString(mNewTermbaseName).Trim();
		}
		set
		{
			SetControl(mNewTermbaseName, value);
		}
	}

	public NewTermbaseDialog()
	{
		InitializeComponent();
		HelpSystemCSHID = "Enter_New_Termbase_Name_Dialog";
	}

	public override object GetDefaultValue(Control c)
	{
		return base.GetDefaultValue(c);
	}

	protected override bool OnControlClicked(Control c)
	{
		return base.OnControlClicked(c);
	}

	protected override void OnDialogActivated(EventArgs e)
	{
		// Replaces any preset name, such as the current name passed in for a rename, with a free
		// numbered variant.
		NewTermbaseName = GenerateUniqueName(NewTermbaseName, UsedNames);
		base.OnDialogActivated(e);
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
		var valid = (!string.IsNullOrEmpty(NewTermbaseName) && !UsedNames.ContainsNoCase(NewTermbaseName));

		mOK.Enabled = valid;
		// The warning shows only when there is text; an empty name just leaves OK disabled.
		mDuplicateWarning.Visible = (!valid && !string.IsNullOrEmpty(NewTermbaseName));
		
		base.OnUpdateUI(c);
	}

	protected override void OnValidateInput(System.ComponentModel.CancelEventArgs e)
	{
		// The name must also pass the file-name check; a failure cancels acceptance.
		if (!ValidateFileName(mNewTermbaseName, "Termbase Name", false))
		{
			e.Cancel = true;
			return;
		}

		base.OnValidateInput(e);
	}

	/// <summary>
	/// Strips trailing digits, then appends 1, 2 and so on until the result is free. With used
	/// {Glossary1, glossary2}, "Glossary2" becomes "Glossary", and the tries Glossary1 and
	/// Glossary2 match ignoring case, so it returns Glossary3. An empty candidate starts from "New"
	/// and yields New1 when that is free.
	/// </summary>
	protected string GenerateUniqueName(string candidate, StringList used)
	{
		var transformed = candidate;
		if(string.IsNullOrEmpty(candidate))
			transformed = "New1";

		while(!string.IsNullOrEmpty(transformed) && char.IsDigit(transformed[transformed.Length - 1]))
			transformed = transformed.Substring(0, transformed.Length - 1);

		var n = 1;
		var result = transformed + (n++);
		while(used.ContainsNoCase(result))
			result = transformed + (n++);
		return result;
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		this.mNewTermbaseName = new System.Windows.Forms.TextBox();
		this.mOK = new System.Windows.Forms.Button();
		this.mCancel = new System.Windows.Forms.Button();
		this.mDuplicateWarning = new System.Windows.Forms.Label();
		this.SuspendLayout();
		// 
		// mNewTermbaseName
		// 
		this.mNewTermbaseName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
		this.mNewTermbaseName.Location = new System.Drawing.Point(12, 12);
		this.mNewTermbaseName.Name = "mNewTermbaseName";
		this.mNewTermbaseName.Size = new System.Drawing.Size(294, 20);
		this.mNewTermbaseName.TabIndex = 0;
		// 
		// mOK
		// 
		this.mOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		this.mOK.DialogResult = System.Windows.Forms.DialogResult.OK;
		this.mOK.Enabled = false;
		this.mOK.Location = new System.Drawing.Point(138, 62);
		this.mOK.Name = "mOK";
		this.mOK.Size = new System.Drawing.Size(75, 21);
		this.mOK.TabIndex = 2;
		this.mOK.Text = "OK";
		// 
		// mCancel
		// 
		this.mCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		this.mCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.mCancel.Location = new System.Drawing.Point(219, 62);
		this.mCancel.Name = "mCancel";
		this.mCancel.Size = new System.Drawing.Size(87, 21);
		this.mCancel.TabIndex = 3;
		this.mCancel.Text = "Cancel";
		// 
		// mDuplicateWarning
		// 
		this.mDuplicateWarning.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		this.mDuplicateWarning.AutoSize = true;
		this.mDuplicateWarning.Location = new System.Drawing.Point(12, 66);
		this.mDuplicateWarning.Name = "mDuplicateWarning";
		this.mDuplicateWarning.Size = new System.Drawing.Size(103, 13);
		this.mDuplicateWarning.TabIndex = 1;
		this.mDuplicateWarning.Text = "Name already in use";
		this.mDuplicateWarning.Visible = false;
		// 
		// NewTermbaseDialog
		// 
		this.AcceptButton = this.mOK;
		this.CancelButton = this.mCancel;
		this.ClientSize = new System.Drawing.Size(318, 95);
		this.Controls.Add(this.mDuplicateWarning);
		this.Controls.Add(this.mCancel);
		this.Controls.Add(this.mOK);
		this.Controls.Add(this.mNewTermbaseName);
		this.MinimizeBox = false;
		this.MinimumSize = new System.Drawing.Size(334, 131);
		this.Name = "NewTermbaseDialog";
		this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
		this.Text = "Enter New Termbase Name";
		this.ResumeLayout(false);
		this.PerformLayout();
	}
}
