using System;
using System.Drawing;
using System.Windows.Forms;

namespace TELTATRO.LingoDatabaseEditorKit {

		partial class SyncProgressDialog {
			/// <summary>
			/// Required designer variable.
			/// </summary>
			private System.ComponentModel.IContainer components = null;

			/// <summary>
			/// Clean up any resources being used.
			/// </summary>
			/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
			protected override void Dispose(bool disposing) {
				if (disposing && (components != null)) {
					components.Dispose();
				}
				base.Dispose(disposing);
			}

			/// <summary>
			/// Required method for Designer support - do not modify
			/// the contents of this method with the code editor.
			/// </summary>
			private void InitializeComponent() {
            this.mProgress = new System.Windows.Forms.ProgressBar();
            this.mCancel = new System.Windows.Forms.Button();
            this.mProgress2 = new System.Windows.Forms.ProgressBar();
            this.mOutputBox = new TELTATRO.AppKit.OutputTabControl();
            this.mStatusBox = new System.Windows.Forms.Label();
            this.mStatusBox2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // mProgress
            // 
            this.mProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mProgress.Location = new System.Drawing.Point(192, 12);
            this.mProgress.Name = "mProgress";
            this.mProgress.Size = new System.Drawing.Size(335, 13);
            this.mProgress.TabIndex = 7;
            // 
            // mCancel
            // 
            this.mCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancel.Location = new System.Drawing.Point(448, 220);
            this.mCancel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 1);
            this.mCancel.Name = "mCancel";
            this.mCancel.Size = new System.Drawing.Size(79, 23);
            this.mCancel.TabIndex = 9;
            this.mCancel.Text = "Cancel";
            // 
            // mProgress2
            // 
            this.mProgress2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mProgress2.Location = new System.Drawing.Point(192, 31);
            this.mProgress2.Name = "mProgress2";
            this.mProgress2.Size = new System.Drawing.Size(335, 12);
            this.mProgress2.TabIndex = 15;
            // 
            // mOutputBox
            // 
            this.mOutputBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mOutputBox.Location = new System.Drawing.Point(13, 65);
            this.mOutputBox.Name = "mOutputBox";
            this.mOutputBox.SelectedIndex = 0;
            this.mOutputBox.Size = new System.Drawing.Size(514, 148);
            this.mOutputBox.TabIndex = 14;
            // 
            // mStatusBox
            // 
            this.mStatusBox.Location = new System.Drawing.Point(12, 12);
            this.mStatusBox.Name = "mStatusBox";
            this.mStatusBox.Size = new System.Drawing.Size(174, 13);
            this.mStatusBox.TabIndex = 18;
            this.mStatusBox.Text = "...";
            // 
            // mStatusBox2
            // 
            this.mStatusBox2.Location = new System.Drawing.Point(12, 31);
            this.mStatusBox2.Name = "mStatusBox2";
            this.mStatusBox2.Size = new System.Drawing.Size(174, 13);
            this.mStatusBox2.TabIndex = 19;
            this.mStatusBox2.Text = "...";
            // 
            // SyncProgressDialog
            // 
            this.CancelButton = this.mCancel;
            this.ClientSize = new System.Drawing.Size(540, 253);
            this.Controls.Add(this.mStatusBox2);
            this.Controls.Add(this.mStatusBox);
            this.Controls.Add(this.mProgress2);
            this.Controls.Add(this.mOutputBox);
            this.Controls.Add(this.mCancel);
            this.Controls.Add(this.mProgress);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(434, 176);
            this.Name = "SyncProgressDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Synchronization Progress";
            this.ResumeLayout(false);

			}
			private Button mCancel;
			private ProgressBar mProgress;
			private ProgressBar mProgress2;
			private TELTATRO.AppKit.OutputTabControl mOutputBox;
			private Label mStatusBox;
			private Label mStatusBox2;
		}
	} // namespace TELTATRO.LingoDatabaseEditorKit
