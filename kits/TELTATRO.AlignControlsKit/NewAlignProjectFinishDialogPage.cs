/*
 * Shows the wizard's closing page, which only holds an explanatory label and sets the wizard's
 * subheading when it becomes active.
 */
using System;

using TELTATRO.AppKit;


namespace TELTATRO.AlignControlsKit
{
	/// <summary>
	/// The last page of the wizard before the project is generated.
	/// </summary>
	public class NewAlignProjectFinishDialogPage : Dialog
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label4;

		public NewAlignProjectFinishDialogPage()
		{
			InitializeComponent();
			HelpSystemCSHID = "Start_Alignment_Wizard_Ready_Create_Project_Page";
		}

		protected override void OnDialogActivated(EventArgs e)
		{
			base.OnDialogActivated(e);
			// The next page is null here, while the folder page points on to "Finish", the Text
			// set for this page in InitializeComponent.
			WizardDialog.WizardSubheading = "Ready to create the alignment project.";
			WizardDialog.SetNextPage(null);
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
			this.SuspendLayout();
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(40, 26);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(380, 13);
			this.label4.TabIndex = 0;
			this.label4.Text = "Click Create to extract the segments of both versions into the new alignment project.";
			// 
			// NewAlignProjectFinishDialogPage
			// 
			this.ClientSize = new System.Drawing.Size(466, 236);
			this.Controls.Add(this.label4);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(434, 176);
			this.Name = "NewAlignProjectFinishDialogPage";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "Finish";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
