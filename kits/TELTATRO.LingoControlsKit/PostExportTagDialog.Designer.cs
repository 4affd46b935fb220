namespace TELTATRO.LingoControlsKit
{
   partial class PostExportFileTagDialog
   {
      private System.ComponentModel.IContainer components;

      protected override void Dispose(bool disposing)
      {
         if (disposing && components != null)
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      private void InitializeComponent()
      {
         System.Drawing.StringFormat filesRowIndexFormat = new System.Drawing.StringFormat();
         System.Drawing.StringFormat currentTagsRowIndexFormat = new System.Drawing.StringFormat();
         this.mCancel = new System.Windows.Forms.Button();
         this.mOK = new System.Windows.Forms.Button();
         this.mAsIs = new System.Windows.Forms.Button();
         this.mFiles = new TELTATRO.AppKit.CustomDataGridView();
         this.splitContainer1 = new System.Windows.Forms.SplitContainer();
         this.mAllFiles = new System.Windows.Forms.RadioButton();
         this.mAllCompleted = new System.Windows.Forms.RadioButton();
         this.mRecentlyCompleted = new System.Windows.Forms.RadioButton();
         this.mCurrentTags = new TELTATRO.AppKit.CustomDataGridView();
         this.label3 = new System.Windows.Forms.Label();
         this.label2 = new System.Windows.Forms.Label();
         this.label1 = new System.Windows.Forms.Label();
         this.mTagTypes = new System.Windows.Forms.ComboBox();
         this.mNewTags = new System.Windows.Forms.CheckedListBox();
         ((System.ComponentModel.ISupportInitialize)(this.mFiles)).BeginInit();
         this.splitContainer1.Panel1.SuspendLayout();
         this.splitContainer1.Panel2.SuspendLayout();
         this.splitContainer1.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.mCurrentTags)).BeginInit();
         this.SuspendLayout();
         // 
         // mCancel
         // 
         this.mCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
         this.mCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
         this.mCancel.Location = new System.Drawing.Point(370, 485);
         this.mCancel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 1);
         this.mCancel.Name = "mCancel";
         this.mCancel.Size = new System.Drawing.Size(116, 23);
         this.mCancel.TabIndex = 8;
         this.mCancel.Text = "Cancel Export";
         // 
         // mOK
         // 
         this.mOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
         this.mOK.DialogResult = System.Windows.Forms.DialogResult.OK;
         this.mOK.Location = new System.Drawing.Point(224, 485);
         this.mOK.Name = "mOK";
         this.mOK.Size = new System.Drawing.Size(140, 23);
         this.mOK.TabIndex = 7;
         this.mOK.Text = "Export And Update Tags";
         // 
         // mAsIs
         // 
         this.mAsIs.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
         this.mAsIs.DialogResult = System.Windows.Forms.DialogResult.Ignore;
         this.mAsIs.Location = new System.Drawing.Point(12, 485);
         this.mAsIs.Margin = new System.Windows.Forms.Padding(3, 3, 3, 1);
         this.mAsIs.Name = "mAsIs";
         this.mAsIs.Size = new System.Drawing.Size(143, 23);
         this.mAsIs.TabIndex = 6;
         this.mAsIs.Text = "Keep Current Tags";
         // 
         // mFiles
         // 
         this.mFiles.AllowUserToAddRows = false;
         this.mFiles.AllowUserToDeleteRows = false;
         this.mFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.mFiles.AutoCommitCheckBoxes = false;
         this.mFiles.AutoPatchHeaderCellsWithNonBreakingSpaces = true;
         this.mFiles.AutoSaveSettings = true;
         this.mFiles.AutoSelectOnRightClick = true;
         this.mFiles.BackgroundColor = System.Drawing.Color.White;
         this.mFiles.BorderColor = System.Drawing.Color.DarkGray;
         this.mFiles.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
         this.mFiles.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
         this.mFiles.DisplayRowIndeces = false;
         this.mFiles.HandleClipboardCommands = true;
         this.mFiles.ListValueColumn = null;
         this.mFiles.Location = new System.Drawing.Point(0, 3);
         this.mFiles.Name = "mFiles";
         this.mFiles.ReadOnly = true;
         this.mFiles.RemoveRowsOnDelete = false;
         this.mFiles.RemoveSelectedRowsOnDelete = false;
         filesRowIndexFormat.Alignment = System.Drawing.StringAlignment.Far;
         filesRowIndexFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
         filesRowIndexFormat.LineAlignment = System.Drawing.StringAlignment.Center;
         filesRowIndexFormat.Trimming = System.Drawing.StringTrimming.Character;
         this.mFiles.RowHeadersVisible = false;
         this.mFiles.RowIndexFormat = filesRowIndexFormat;
         this.mFiles.RowIndexFormatRightMargin = 5;
         this.mFiles.SaveColumnOrder = true;
         this.mFiles.SaveUniqueColumnOrder = true;
         this.mFiles.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
         this.mFiles.ShowColumnHeaderContextMenu = false;
         this.mFiles.Size = new System.Drawing.Size(190, 385);
         this.mFiles.SupportsFind = false;
         this.mFiles.SupportsReplace = false;
         this.mFiles.SyncXml = false;
         this.mFiles.SyncXmlChild = "Node";
         this.mFiles.SyncXmlFromChildValues = false;
         this.mFiles.SyncXmlRoot = "Root";
         this.mFiles.TabIndex = 9;
         this.mFiles.UpdateSelectedCheckBoxesInBulk = false;
         this.mFiles.WithinInit = false;
         // 
         // splitContainer1
         // 
         this.splitContainer1.Location = new System.Drawing.Point(12, 12);
         this.splitContainer1.Name = "splitContainer1";
         // 
         // splitContainer1.Panel1
         // 
         this.splitContainer1.Panel1.Controls.Add(this.mAllFiles);
         this.splitContainer1.Panel1.Controls.Add(this.mAllCompleted);
         this.splitContainer1.Panel1.Controls.Add(this.mRecentlyCompleted);
         this.splitContainer1.Panel1.Controls.Add(this.mFiles);
         // 
         // splitContainer1.Panel2
         // 
         this.splitContainer1.Panel2.Controls.Add(this.mCurrentTags);
         this.splitContainer1.Panel2.Controls.Add(this.label3);
         this.splitContainer1.Panel2.Controls.Add(this.label2);
         this.splitContainer1.Panel2.Controls.Add(this.label1);
         this.splitContainer1.Panel2.Controls.Add(this.mTagTypes);
         this.splitContainer1.Panel2.Controls.Add(this.mNewTags);
         this.splitContainer1.Size = new System.Drawing.Size(474, 467);
         this.splitContainer1.SplitterDistance = 193;
         this.splitContainer1.TabIndex = 10;
         // 
         // mAllFiles
         // 
         this.mAllFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
         this.mAllFiles.AutoSize = true;
         this.mAllFiles.Location = new System.Drawing.Point(3, 440);
         this.mAllFiles.Name = "mAllFiles";
         this.mAllFiles.Size = new System.Drawing.Size(60, 17);
         this.mAllFiles.TabIndex = 12;
         this.mAllFiles.Text = "All Files";
         this.mAllFiles.UseVisualStyleBackColor = true;
         // 
         // mAllCompleted
         // 
         this.mAllCompleted.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
         this.mAllCompleted.AutoSize = true;
         this.mAllCompleted.Location = new System.Drawing.Point(3, 417);
         this.mAllCompleted.Name = "mAllCompleted";
         this.mAllCompleted.Size = new System.Drawing.Size(89, 17);
         this.mAllCompleted.TabIndex = 11;
         this.mAllCompleted.Text = "All Completed";
         this.mAllCompleted.UseVisualStyleBackColor = true;
         // 
         // mRecentlyCompleted
         // 
         this.mRecentlyCompleted.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
         this.mRecentlyCompleted.AutoSize = true;
         this.mRecentlyCompleted.Checked = true;
         this.mRecentlyCompleted.Location = new System.Drawing.Point(3, 394);
         this.mRecentlyCompleted.Name = "mRecentlyCompleted";
         this.mRecentlyCompleted.Size = new System.Drawing.Size(120, 17);
         this.mRecentlyCompleted.TabIndex = 10;
         this.mRecentlyCompleted.TabStop = true;
         this.mRecentlyCompleted.Text = "Recently Completed";
         this.mRecentlyCompleted.UseVisualStyleBackColor = true;
         // 
         // mCurrentTags
         // 
         this.mCurrentTags.AllowUserToAddRows = false;
         this.mCurrentTags.AllowUserToDeleteRows = false;
         this.mCurrentTags.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.mCurrentTags.AutoCommitCheckBoxes = false;
         this.mCurrentTags.AutoPatchHeaderCellsWithNonBreakingSpaces = true;
         this.mCurrentTags.AutoSaveSettings = true;
         this.mCurrentTags.AutoSelectOnRightClick = true;
         this.mCurrentTags.BackgroundColor = System.Drawing.Color.White;
         this.mCurrentTags.BorderColor = System.Drawing.Color.DarkGray;
         this.mCurrentTags.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
         this.mCurrentTags.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
         this.mCurrentTags.DisplayRowIndeces = false;
         this.mCurrentTags.HandleClipboardCommands = true;
         this.mCurrentTags.ListValueColumn = null;
         this.mCurrentTags.Location = new System.Drawing.Point(15, 25);
         this.mCurrentTags.Name = "mCurrentTags";
         this.mCurrentTags.ReadOnly = true;
         this.mCurrentTags.RemoveRowsOnDelete = false;
         this.mCurrentTags.RemoveSelectedRowsOnDelete = false;
         currentTagsRowIndexFormat.Alignment = System.Drawing.StringAlignment.Far;
         currentTagsRowIndexFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
         currentTagsRowIndexFormat.LineAlignment = System.Drawing.StringAlignment.Center;
         currentTagsRowIndexFormat.Trimming = System.Drawing.StringTrimming.Character;
         this.mCurrentTags.RowHeadersVisible = false;
         this.mCurrentTags.RowIndexFormat = currentTagsRowIndexFormat;
         this.mCurrentTags.RowIndexFormatRightMargin = 5;
         this.mCurrentTags.SaveColumnOrder = true;
         this.mCurrentTags.SaveUniqueColumnOrder = true;
         this.mCurrentTags.ShowColumnHeaderContextMenu = false;
         this.mCurrentTags.Size = new System.Drawing.Size(259, 183);
         this.mCurrentTags.SupportsFind = false;
         this.mCurrentTags.SupportsReplace = false;
         this.mCurrentTags.SyncXml = false;
         this.mCurrentTags.SyncXmlChild = "Node";
         this.mCurrentTags.SyncXmlFromChildValues = false;
         this.mCurrentTags.SyncXmlRoot = "Root";
         this.mCurrentTags.TabIndex = 13;
         this.mCurrentTags.UpdateSelectedCheckBoxesInBulk = false;
         this.mCurrentTags.WithinInit = false;
         // 
         // label3
         // 
         this.label3.AutoSize = true;
         this.label3.Location = new System.Drawing.Point(3, 3);
         this.label3.Name = "label3";
         this.label3.Size = new System.Drawing.Size(90, 13);
         this.label3.TabIndex = 4;
         this.label3.Text = "Current File Tags:";
         // 
         // label2
         // 
         this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
         this.label2.AutoSize = true;
         this.label2.Location = new System.Drawing.Point(3, 211);
         this.label2.Name = "label2";
         this.label2.Size = new System.Drawing.Size(78, 13);
         this.label2.TabIndex = 3;
         this.label2.Text = "New File Tags:";
         // 
         // label1
         // 
         this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
         this.label1.AutoSize = true;
         this.label1.Location = new System.Drawing.Point(12, 234);
         this.label1.Name = "label1";
         this.label1.Size = new System.Drawing.Size(48, 13);
         this.label1.TabIndex = 2;
         this.label1.Text = "Tag Set:";
         // 
         // mTagTypes
         // 
         this.mTagTypes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.mTagTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.mTagTypes.FormattingEnabled = true;
         this.mTagTypes.Location = new System.Drawing.Point(15, 254);
         this.mTagTypes.Name = "mSets";
         this.mTagTypes.Size = new System.Drawing.Size(259, 21);
         this.mTagTypes.TabIndex = 1;
         // 
         // mNewTags
         // 
         this.mNewTags.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.mNewTags.FormattingEnabled = true;
         this.mNewTags.Location = new System.Drawing.Point(15, 281);
         this.mNewTags.Name = "mNewTags";
         this.mNewTags.Size = new System.Drawing.Size(259, 184);
         this.mNewTags.TabIndex = 0;
         // 
         // PostExportFileTagDialog
         // 
         this.AcceptButton = this.mOK;
         this.CancelButton = this.mCancel;
         this.ClientSize = new System.Drawing.Size(498, 518);
         this.Controls.Add(this.splitContainer1);
         this.Controls.Add(this.mAsIs);
         this.Controls.Add(this.mOK);
         this.Controls.Add(this.mCancel);
         this.MinimizeBox = false;
         this.MinimumSize = new System.Drawing.Size(480, 500);
         this.Name = "PostExportFileTagDialog";
         this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
         this.Text = "Choose File Tags for Exported Files";
         ((System.ComponentModel.ISupportInitialize)(this.mFiles)).EndInit();
         this.splitContainer1.Panel1.ResumeLayout(false);
         this.splitContainer1.Panel1.PerformLayout();
         this.splitContainer1.Panel2.ResumeLayout(false);
         this.splitContainer1.Panel2.PerformLayout();
         this.splitContainer1.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.mCurrentTags)).EndInit();
         this.ResumeLayout(false);
      }

      private System.Windows.Forms.Button mCancel;
      private System.Windows.Forms.Button mOK;
      private System.Windows.Forms.Button mAsIs;
      private TELTATRO.AppKit.CustomDataGridView mFiles;
      private System.Windows.Forms.SplitContainer splitContainer1;
      private System.Windows.Forms.RadioButton mAllFiles;
      private System.Windows.Forms.RadioButton mAllCompleted;
      private System.Windows.Forms.RadioButton mRecentlyCompleted;
      private System.Windows.Forms.CheckedListBox mNewTags;
      private System.Windows.Forms.ComboBox mTagTypes;
      private System.Windows.Forms.Label label1;
      private System.Windows.Forms.Label label2;
      private System.Windows.Forms.Label label3;
      private TELTATRO.AppKit.CustomDataGridView mCurrentTags;
   }
}
