/*
 * Runs a keyword and concept link scan of a project on a background thread and shows its log and
 * progress in the dialog's own controls. The base Dialog calls OnDoBackgroundThreadTask, which
 * uses Compute to build an UpdateKeywordsConceptsController and scan Project. The shared
 * mController field then lets OnBackgroundThreadFinished read the change count. Project must be
 * set before the thread starts.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using TELTATRO.CoreKit;

using TELTATRO.AppKit;
using TELTATRO.LingoProjectKit;
using TELTATRO.LingoTranslationMemoryInterfaceKit;
using TELTATRO.LingoTermbaseKit;
using TELTATRO.LingoTermbaseKit.Api;

namespace TELTATRO.LingoControlsKit
{
	/// <summary>
	/// Progress dialog that scans a project and updates its keyword and concept links.
	/// </summary>
	public class UpdateLinksProgressDialog : Dialog
	{
        private LingoProject mProject;
        /// <summary>The project to analyze.</summary>
        public LingoProject Project
        {
            get { return mProject; }
            set { mProject = value; }
        }

        /// <summary>
        /// This is null until Compute runs, and OnBackgroundThreadFinished checks for that.
        /// </summary>
        private UpdateKeywordsConceptsController mController;

        private bool mShowConfirmation;
        public bool ShowConfirmation
        {
            get { return mShowConfirmation; }
            set { mShowConfirmation = value; }
        }


		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Handing the designer-created text box and progress bar to the base Dialog makes its log
        /// and progress output appear in this form.
        /// </summary>
        public override System.Windows.Forms.TextBox LogBox
        {
            get
            {
                return mTextBox;
            }
        }

        public override System.Windows.Forms.ProgressBar ProgressBar
        {
            get
            {
                return mProgress;
            }
        }

        private System.Windows.Forms.ProgressBar mProgress;
        private System.Windows.Forms.Button mCancel;
        private System.Windows.Forms.TextBox mTextBox;
		public UpdateLinksProgressDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // The background thread and its timer must be enabled for the base Dialog to call
            // OnDoBackgroundThreadTask and OnWhileBackgroundThreadRunning.
            EnableBackgroundThread = true;
            EnableWhileBackgroundThreadRunningTimer = true;
            mProgress.Maximum = 10;
            // Confirmation is on by default. Set it to false to close silently when the scan
            // finishes.
            ShowConfirmation = true;
		}


        protected override void OnBackgroundThreadFinished(EventArgs e)
        {
            // This resets the bar and turns Cancel into a close button, because there is no more
            // work to cancel.
            SetProgress(0, 0);
            MakeCancelButtonCloseButton();

            // On failure nothing is reported here and the dialog stays open with its close button.
            if (!this.Failed)
            {
                if (mController != null 
                    && ShowConfirmation)
                {
                    // When nothing changed, the user is told so and the dialog closes.
                    if (mController.ChangeCount == 0)
                    {
                        UA.ConfirmOK("No topics needed to be updated");
                        CloseDialog();
                        return;
                    }
                    // When there are changes, the count is shown. Unlike the zero case, the dialog
                    // is not closed here.
                    UA.Format("Updated {0} term(s)", mController.ChangeCount);
                    UA.ConfirmOK();
                }
                else
                {
                    // This branch is reached when confirmation is off or no controller was
                    // created, and the dialog simply closes.
                    CloseDialog();
                }
            }
        }
        protected override bool OnControlClicked(Control c)
        {
            return base.OnControlClicked(c);
        }

        protected override void OnDialogInit(EventArgs e)
        {
            base.OnDialogInit(e);
        }

        protected override void OnDialogVisible(EventArgs e)
        {
            base.OnDialogVisible(e);
        }


        protected override void OnDoBackgroundThreadTask(EventArgs e)
        {
            Compute();
        }

        protected override void OnUpdateUI(Control c)
        {
            base.OnUpdateUI(c);
        }

        protected override void OnWhileBackgroundThreadRunning()
        {
        }

        protected void Compute()
        {
            // A new controller is made on each run, and it uses this dialog's ExecContext so the
            // scan shares its execution context.
            mController = new UpdateKeywordsConceptsController(mProject);
            mController.ExecContext = this.ExecContext;
            mController.ScanProject();
        }
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed components are released when disposing; base cleanup runs in both
			// cases.
			if( disposing )
			{
				if ( components != null ) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}



		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.mProgress = new System.Windows.Forms.ProgressBar();
            this.mCancel = new System.Windows.Forms.Button();
            this.mTextBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // mProgress
            // 
            this.mProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mProgress.Location = new System.Drawing.Point(12, 88);
            this.mProgress.Name = "mProgress";
            this.mProgress.Size = new System.Drawing.Size(192, 21);
            this.mProgress.TabIndex = 7;
            // 
            // mCancel
            // 
            this.mCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancel.Location = new System.Drawing.Point(225, 88);
            this.mCancel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 1);
            this.mCancel.Name = "mCancel";
            this.mCancel.Size = new System.Drawing.Size(79, 23);
            this.mCancel.TabIndex = 9;
            this.mCancel.Text = "Cancel";
            // 
            // mTextBox
            // 
            this.mTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mTextBox.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.mTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.mTextBox.Location = new System.Drawing.Point(12, 12);
            this.mTextBox.Multiline = true;
            this.mTextBox.Name = "mTextBox";
            this.mTextBox.ReadOnly = true;
            this.mTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.mTextBox.Size = new System.Drawing.Size(290, 70);
            this.mTextBox.TabIndex = 14;
            // 
            // UpdateLinksProgressDialog
            // 
            this.CancelButton = this.mCancel;
            this.ClientSize = new System.Drawing.Size(316, 121);
            this.Controls.Add(this.mTextBox);
            this.Controls.Add(this.mCancel);
            this.Controls.Add(this.mProgress);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(100, 100);
            this.Name = "UpdateLinksProgressDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Updating Topics...";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
	}
}
