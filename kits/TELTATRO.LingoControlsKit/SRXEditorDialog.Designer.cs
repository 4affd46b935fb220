namespace TELTATRO.LingoControlsKit
{
    partial class SRXEditorDialog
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
            this.btnImport = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.btnDefault = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lSegmentationTitle = new System.Windows.Forms.Label();
            this.pSrxEditorControl = new TELTATRO.AppKit.DoubleBufferedPanel();
            this.SuspendLayout();
            // 
            // btnImport
            // 
            this.btnImport.Location = new System.Drawing.Point(12, 383);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(75, 23);
            this.btnImport.TabIndex = 0;
            this.btnImport.Text = "Import";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.MouseClick += new System.Windows.Forms.MouseEventHandler(this.btnImport_MouseClick);
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(93, 383);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(75, 23);
            this.btnExport.TabIndex = 1;
            this.btnExport.Text = "Export";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.MouseClick += new System.Windows.Forms.MouseEventHandler(this.btnExport_MouseClick);
            // 
            // btnDefault
            // 
            this.btnDefault.Location = new System.Drawing.Point(174, 383);
            this.btnDefault.Name = "btnDefault";
            this.btnDefault.Size = new System.Drawing.Size(103, 23);
            this.btnDefault.TabIndex = 2;
            this.btnDefault.Text = "Restore Default";
            this.btnDefault.UseVisualStyleBackColor = true;
            this.btnDefault.MouseClick += new System.Windows.Forms.MouseEventHandler(this.btnDefault_MouseClick);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(456, 383);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.MouseClick += new System.Windows.Forms.MouseEventHandler(this.btnOK_MouseClick);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(537, 383);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lSegmentationTitle
            // 
            this.lSegmentationTitle.AutoSize = true;
            this.lSegmentationTitle.Location = new System.Drawing.Point(9, 5);
            this.lSegmentationTitle.Margin = new System.Windows.Forms.Padding(3);
            this.lSegmentationTitle.Name = "lSegmentationTitle";
            this.lSegmentationTitle.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
            this.lSegmentationTitle.Size = new System.Drawing.Size(102, 17);
            this.lSegmentationTitle.TabIndex = 0;
            this.lSegmentationTitle.Text = "Segmentation Rules";
            this.lSegmentationTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pSrxEditorControl
            // 
            this.pSrxEditorControl.Location = new System.Drawing.Point(12, 25);
            this.pSrxEditorControl.Name = "pSrxEditorControl";
            this.pSrxEditorControl.Size = new System.Drawing.Size(600, 350);
            this.pSrxEditorControl.TabIndex = 7;
            // 
            // SRXEditorDialog
            // 
            this.AcceptButton = this.btnOK;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(624, 417);
            this.Controls.Add(this.pSrxEditorControl);
            this.Controls.Add(this.lSegmentationTitle);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnDefault);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.btnImport);
            this.MinimumSize = new System.Drawing.Size(640, 455);
            this.Name = "SRXEditorDialog";
            this.Text = "Segmentation Rules Editor";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SRXEditorDialog_FormClosing);
            this.Load += new System.EventHandler(this.SRXEditorDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lSegmentationTitle;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Button btnDefault;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private TELTATRO.AppKit.DoubleBufferedPanel pSrxEditorControl;

    }
}
