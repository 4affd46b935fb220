using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using TELTATRO.ControlsKit;

namespace TELTATRO.LingoTermbaseKit
{
	partial class AddTermDialog
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mOK = new System.Windows.Forms.Button();
			this.mCancel = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.mTermbases = new System.Windows.Forms.ComboBox();
			this.mSource = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.mAdvanced = new System.Windows.Forms.Button();
			this.mLanguage1 = new TELTATRO.ControlsKit.LanguageComboBox();
			this.mLanguage2 = new TELTATRO.ControlsKit.LanguageComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.mTarget = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// mOK
			// 
			this.mOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.mOK.Location = new System.Drawing.Point(337, 318);
			this.mOK.Name = "mOK";
			this.mOK.Size = new System.Drawing.Size(75, 23);
			this.mOK.TabIndex = 9;
			this.mOK.Text = "OK";
			// 
			// mCancel
			// 
			this.mCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.mCancel.Location = new System.Drawing.Point(418, 318);
			this.mCancel.Name = "mCancel";
			this.mCancel.Size = new System.Drawing.Size(75, 23);
			this.mCancel.TabIndex = 10;
			this.mCancel.Text = "Cancel";
			// 
			// label2
			// 
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 259);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(106, 13);
			this.label2.TabIndex = 6;
			this.label2.Text = "Termbase to write to:";
			// 
			// mTermbases
			// 
			this.mTermbases.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mTermbases.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.mTermbases.FormattingEnabled = true;
			this.mTermbases.Location = new System.Drawing.Point(12, 275);
			this.mTermbases.Name = "mTermbases";
			this.mTermbases.Size = new System.Drawing.Size(481, 21);
			this.mTermbases.TabIndex = 7;
			// 
			// mSource
			// 
			this.mSource.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mSource.HideSelection = false;
			this.mSource.Location = new System.Drawing.Point(12, 46);
			this.mSource.Multiline = true;
			this.mSource.Name = "mSource";
			this.mSource.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.mSource.Size = new System.Drawing.Size(481, 81);
			this.mSource.TabIndex = 2;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 15);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(144, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Highlight or type source term:";
			// 
			// mAdvanced
			// 
			this.mAdvanced.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.mAdvanced.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.mAdvanced.Location = new System.Drawing.Point(12, 318);
			this.mAdvanced.Name = "mAdvanced";
			this.mAdvanced.Size = new System.Drawing.Size(75, 23);
			this.mAdvanced.TabIndex = 8;
			this.mAdvanced.Text = "Advanced...";
			// 
			// mLanguage1
			// 
			this.mLanguage1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mLanguage1.DisplayMember = "Label";
			this.mLanguage1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.mLanguage1.FormattingEnabled = true;
			this.mLanguage1.Location = new System.Drawing.Point(337, 12);
			this.mLanguage1.Name = "mLanguage1";
			this.mLanguage1.Size = new System.Drawing.Size(156, 21);
			this.mLanguage1.TabIndex = 1;
			this.mLanguage1.ValueMember = "Value";
			// 
			// mLanguage2
			// 
			this.mLanguage2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mLanguage2.DisplayMember = "Label";
			this.mLanguage2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.mLanguage2.FormattingEnabled = true;
			this.mLanguage2.Location = new System.Drawing.Point(337, 133);
			this.mLanguage2.Name = "mLanguage2";
			this.mLanguage2.Size = new System.Drawing.Size(156, 21);
			this.mLanguage2.TabIndex = 4;
			this.mLanguage2.ValueMember = "Value";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(12, 136);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(139, 13);
			this.label3.TabIndex = 3;
			this.label3.Text = "Highlight or type target term:";
			// 
			// mTarget
			// 
			this.mTarget.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mTarget.HideSelection = false;
			this.mTarget.Location = new System.Drawing.Point(12, 162);
			this.mTarget.Multiline = true;
			this.mTarget.Name = "mTarget";
			this.mTarget.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.mTarget.Size = new System.Drawing.Size(478, 83);
			this.mTarget.TabIndex = 5;
			// 
			// AddTermDialog
			// 
			this.AcceptButton = this.mOK;
			this.CancelButton = this.mCancel;
			this.ClientSize = new System.Drawing.Size(505, 353);
			this.Controls.Add(this.mLanguage2);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.mTarget);
			this.Controls.Add(this.mLanguage1);
			this.Controls.Add(this.mAdvanced);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.mSource);
			this.Controls.Add(this.mTermbases);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.mCancel);
			this.Controls.Add(this.mOK);
			this.MaximumSize = new System.Drawing.Size(5000, 5000);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(440, 350);
			this.Name = "AddTermDialog";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "Add Term to Termbase";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private Button mOK;
		private Button mCancel;
		private Label label2;
		private ComboBox mTermbases;
		private TextBox mSource;
		private Label label1;
		private Button mAdvanced;
		private LanguageComboBox mLanguage1;
		private LanguageComboBox mLanguage2;
		private Label label3;
		private TextBox mTarget;
	}
}
