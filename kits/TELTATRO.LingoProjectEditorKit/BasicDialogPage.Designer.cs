namespace TELTATRO.LingoProjectEditorKit
{
    partial class BasicDialogPage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.mSourceLanguage = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.mTargetLanguage = new System.Windows.Forms.TextBox();
            this.labelTarget = new System.Windows.Forms.Label();
            this.mOpen = new System.Windows.Forms.Button();
            this.sync_prop_location = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.sync_prop_name = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.mLogs = new TELTATRO.AppKit.CustomDataGridView();
            this.label2 = new System.Windows.Forms.Label();
            this.mChangeLanguages = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.mLogs)).BeginInit();
            this.SuspendLayout();
            // 
            // mSourceLanguage
            // 
            this.mSourceLanguage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mSourceLanguage.Location = new System.Drawing.Point(12, 153);
            this.mSourceLanguage.Name = "mSourceLanguage";
            this.mSourceLanguage.ReadOnly = true;
            this.mSourceLanguage.Size = new System.Drawing.Size(525, 20);
            this.mSourceLanguage.TabIndex = 29;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 137);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(95, 13);
            this.label1.TabIndex = 30;
            this.label1.Text = "Source Language:";
            // 
            // mTargetLanguage
            // 
            this.mTargetLanguage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mTargetLanguage.Location = new System.Drawing.Point(12, 228);
            this.mTargetLanguage.Name = "mTargetLanguage";
            this.mTargetLanguage.ReadOnly = true;
            this.mTargetLanguage.Size = new System.Drawing.Size(525, 20);
            this.mTargetLanguage.TabIndex = 31;
            // 
            // labelTarget
            // 
            this.labelTarget.AutoSize = true;
            this.labelTarget.Location = new System.Drawing.Point(12, 212);
            this.labelTarget.Name = "labelTarget";
            this.labelTarget.Size = new System.Drawing.Size(92, 13);
            this.labelTarget.TabIndex = 32;
            this.labelTarget.Text = "Target Language:";
            // 
            // mOpen
            // 
            this.mOpen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mOpen.Location = new System.Drawing.Point(386, 105);
            this.mOpen.Name = "mOpen";
            this.mOpen.Size = new System.Drawing.Size(151, 21);
            this.mOpen.TabIndex = 34;
            this.mOpen.Text = "Open Folder";
            // 
            // sync_prop_location
            // 
            this.sync_prop_location.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.sync_prop_location.Location = new System.Drawing.Point(12, 80);
            this.sync_prop_location.Name = "sync_prop_location";
            this.sync_prop_location.ReadOnly = true;
            this.sync_prop_location.Size = new System.Drawing.Size(525, 20);
            this.sync_prop_location.TabIndex = 33;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 9);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(38, 13);
            this.label3.TabIndex = 35;
            this.label3.Text = "Name:";
            // 
            // sync_prop_name
            // 
            this.sync_prop_name.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.sync_prop_name.Location = new System.Drawing.Point(12, 24);
            this.sync_prop_name.Name = "sync_prop_name";
            this.sync_prop_name.ReadOnly = true;
            this.sync_prop_name.Size = new System.Drawing.Size(525, 20);
            this.sync_prop_name.TabIndex = 36;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 65);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(51, 13);
            this.label5.TabIndex = 37;
            this.label5.Text = "Location:";
            // 
            // mLogs
            // 
            this.mLogs.AllowUserToAddRows = false;
            this.mLogs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mLogs.AutoCommitCheckBoxes = false;
            this.mLogs.AutoPatchHeaderCellsWithNonBreakingSpaces = true;
            this.mLogs.AutoSaveSettings = true;
            this.mLogs.AutoSelectOnRightClick = true;
            this.mLogs.BackgroundColor = System.Drawing.Color.White;
            this.mLogs.BorderColor = System.Drawing.Color.DarkGray;
            this.mLogs.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.mLogs.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.mLogs.DisplayRowIndeces = false;
            this.mLogs.FindAndReplaceStartSelection = null;
            this.mLogs.HandleClipboardCommands = true;
            this.mLogs.InLoadValue = 0;
            this.mLogs.ListValueColumn = null;
            this.mLogs.Location = new System.Drawing.Point(15, 285);
            this.mLogs.Name = "mLogs";
            this.mLogs.ReadOnly = true;
            this.mLogs.RemoveRowsOnDelete = false;
            this.mLogs.RemoveSelectedRowsOnDelete = false;
            this.mLogs.RowIndexFormat = new System.Drawing.StringFormat() {
                Alignment = System.Drawing.StringAlignment.Far,
                HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None,
                LineAlignment = System.Drawing.StringAlignment.Center,
                Trimming = System.Drawing.StringTrimming.Character
            };
            this.mLogs.RowIndexFormatRightMargin = 5;
            this.mLogs.SaveColumnOrder = true;
            this.mLogs.SaveUniqueColumnOrder = true;
            this.mLogs.ShowColumnHeaderContextMenu = false;
            this.mLogs.Size = new System.Drawing.Size(522, 112);
            this.mLogs.SupportsFind = false;
            this.mLogs.SupportsReplace = false;
            this.mLogs.SyncXml = false;
            this.mLogs.SyncXmlChild = "Node";
            this.mLogs.SyncXmlFromChildValues = false;
            this.mLogs.SyncXmlRoot = "Root";
            this.mLogs.TabIndex = 38;
            this.mLogs.UpdateSelectedCheckBoxesInBulk = false;
            this.mLogs.WithinInit = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 269);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(33, 13);
            this.label2.TabIndex = 39;
            this.label2.Text = "Logs:";
            // 
            // mChangeLanguages
            // 
            this.mChangeLanguages.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mChangeLanguages.AutoEllipsis = true;
            this.mChangeLanguages.Enabled = false;
            this.mChangeLanguages.Location = new System.Drawing.Point(386, 254);
            this.mChangeLanguages.Name = "mChangeLanguages";
            this.mChangeLanguages.Size = new System.Drawing.Size(151, 21);
            this.mChangeLanguages.TabIndex = 40;
            this.mChangeLanguages.Text = "Change Languages...";
            this.mChangeLanguages.Visible = false;
            // 
            // BasicDialogPage
            // 
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(549, 409);
            this.Controls.Add(this.mChangeLanguages);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.mLogs);
            this.Controls.Add(this.sync_prop_name);
            this.Controls.Add(this.sync_prop_location);
            this.Controls.Add(this.mOpen);
            this.Controls.Add(this.mTargetLanguage);
            this.Controls.Add(this.labelTarget);
            this.Controls.Add(this.mSourceLanguage);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label3);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(400, 400);
            this.Name = "BasicDialogPage";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Basic";
            ((System.ComponentModel.ISupportInitialize)(this.mLogs)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox mSourceLanguage;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox mTargetLanguage;
        private System.Windows.Forms.Label labelTarget;
        private System.Windows.Forms.Button mOpen;
        private System.Windows.Forms.TextBox sync_prop_location;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox sync_prop_name;
        private System.Windows.Forms.Label label5;
        private TELTATRO.AppKit.CustomDataGridView mLogs;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button mChangeLanguages;
    }
}
