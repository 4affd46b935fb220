/*
 * A WinForms progress dialog that runs a termbase job on a background thread and reports the
 * outcome. The job comes from the first of three sources that is set: BackgroundJob handlers, a
 * CustomBackgroundWorker, or the controller's DoThreadedJob, whose return value is stored in
 * ThreadResult. While the job runs, the worker or controller is given the dialog's ExecContext.
 * When the thread finishes, the dialog closes with OK only if the run was not aborted and the
 * controller counts no exceptions or warnings; otherwise it stays open.
 */
#region Using

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.TextUtilitiesKit;
using TELTATRO.XmlKit;

#endregion

namespace TELTATRO.LingoTermbaseKit
{
	public class TbxProgressDialog : Dialog
	{
		public event EventHandler BackgroundJob;

		public TbxController Controller {
			get;
			set;
		}

		/// <summary>
		/// Null when no controller is set.
		/// </summary>
		public TBXFile TBX {
			get {
				if (Controller == null)
					return null;
				return Controller.TbxFile;
			}
		}

		public object ThreadResult {
			get;
			set;
		}

		public CustomBackgroundWorker BackgroundWorker {
			get;
			set;
		}

		public override IOutputControl OutputControl {
			get {
				return mOutputBox;
			}
		}

		public override ProgressBar ProgressBar {
			get {
				return mProgress;
			}
		}

		public override ProgressBar ProgressBar2 {
			get {
				return mProgress2;
			}
		}

		public TbxProgressDialog()
		{
			InitializeComponent();

			EnableBackgroundThread = true;
			EnableWhileBackgroundThreadRunningTimer = true;
			ReportBackgroundThreadExceptions = false;
		}

		protected override void OnThreadAbortException(ThreadAbortException ex)
		{
			base.OnThreadAbortException(ex);
		}

		/// <summary>
		/// Checks run in a fixed order: abort, then controller exceptions, then warnings; only a
		/// run that passes all three closes the dialog. The controller is read only after the abort
		/// check.
		/// </summary>
		protected override void OnBackgroundThreadFinished(EventArgs e)
		{
			MakeCancelButtonCloseButton();

			SetProgress(0, 0);
			SetProgress2(0, 0);

			// On abort, the last exception is reported and the button becomes a cancel button
			// again, while Save Log stays disabled.
			if (Aborted) {
				ExecContext.LogLine("Output", "Aborted.");

				UA.ReportException(ExecContext.LastExceptionString);

				MakeCancelButtonCancelButton();
				EnableCancelButton(true);
				return;
			}

			if (Controller.ExceptionCount > 0) {
				ExecContext.LogLine("Output", "Failed.");
				mSaveLog.Enabled = true;
				return;
			}

			if (Controller.WarningCount > 0) {
				UA.Format("Completed, but with a set of warnings, listed in the \"Errors\" section.");
				UA.ConfirmOK();
				mSaveLog.Enabled = true;
				return;
			}

			CloseDialog(DialogResult.OK);
		}

		protected override bool OnControlClicked(Control c)
		{
			if (c == mSaveLog) {
				LogFile logFile = new LogFile();
				mOutputBox.WriteToFile(logFile);
				logFile.Date = DateTime.Now;
				logFile.Description = TBX.SourceUrl.NameWithoutExtension;

				// Short time strings contain colons, which are not allowed in file names, so a
				// time such as 14:05 is turned into 14.05.
				string filename = string.Format("{0} - {1} [{2}].{3}", TBX.SourceUrl.NameWithoutExtension, DateTime.Now.ToLongDateString(), DateTime.Now.ToShortTimeString(), LogFile.Extension);
				filename = filename.Replace(":",".");

				IUrl url = new Url(Environment.SpecialFolder.Personal).AddFileEscaped(filename);
				bool saved = logFile.TrySaveWithUI(url, UA);
				if (saved)
				{
					UA.Format("The new log file \"{0}\" was saved to the Documents folder", url.Name);
					UA.ConfirmOK();
					mSaveLog.Enabled = false;
				}

				return true;
			}
			return base.OnControlClicked(c);
		}

		/// <summary>
		/// Save Log starts disabled; the finish handler enables it only after a failed run or a run
		/// with warnings.
		/// </summary>
		protected override void OnDialogInit(EventArgs e)
		{
			base.OnDialogInit(e);

			bool isPreview = PreviewMode;

			mSaveLog.Enabled = false;
		}

		protected override void OnDialogVisible(EventArgs e)
		{
			base.OnDialogVisible(e);
		}

		protected override void OnDoBackgroundThreadTask(EventArgs e)
		{
			ProcessTbx();
		}

		protected override void OnUpdateUI(Control c)
		{
			base.OnUpdateUI(c);
		}

		protected void ProcessTbx()
		{
			// ec holds the context to put back after the job. A worker's context takes precedence
			// over the controller's, which takes precedence over the dialog's.
			ExecContext ec = ExecContext;
			if (Controller != null)
				ec = Controller.ExecContext;
			if (BackgroundWorker != null)
				ec = BackgroundWorker.ExecContext;
			
			try {
				if (BackgroundJob != null)
					BackgroundJob(this, new EventArgs());
				else if (BackgroundWorker != null) {
					if (BackgroundWorker != null)
						BackgroundWorker.ExecContext = ExecContext;
					BackgroundWorker.Rethrow = true;
					BackgroundWorker.RunNow();
				}
				else {
					if (Controller != null)
						Controller.ExecContext = ExecContext;
					ThreadResult = Controller.DoThreadedJob(null);
				}
			}
			finally {
				if (Controller != null)
					Controller.ExecContext = ec;
				if (BackgroundWorker != null)
					BackgroundWorker.ExecContext = ec;
			}
		}

		#region Dispose

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region WinForms Designer

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ProgressBar mProgress;
		private System.Windows.Forms.Button mCancel;
		private System.Windows.Forms.ProgressBar mProgress2;
		private TELTATRO.AppKit.OutputTabControl mOutputBox;
		private System.Windows.Forms.Button mSaveLog;
		
		private void InitializeComponent()
		{
			this.mProgress = new System.Windows.Forms.ProgressBar();
			this.mCancel = new System.Windows.Forms.Button();
			this.mProgress2 = new System.Windows.Forms.ProgressBar();
			this.mOutputBox = new TELTATRO.AppKit.OutputTabControl();
			this.mSaveLog = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// mProgress
			// 
			this.mProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			            | System.Windows.Forms.AnchorStyles.Right)));
			this.mProgress.Location = new System.Drawing.Point(12, 13);
			this.mProgress.Name = "mProgress";
			this.mProgress.Size = new System.Drawing.Size(581, 11);
			this.mProgress.TabIndex = 7;
			// 
			// mCancel
			// 
			this.mCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.mCancel.Location = new System.Drawing.Point(514, 255);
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
			this.mProgress2.Location = new System.Drawing.Point(12, 31);
			this.mProgress2.Name = "mProgress2";
			this.mProgress2.Size = new System.Drawing.Size(581, 11);
			this.mProgress2.TabIndex = 15;
			// 
			// mOutputBox
			// 
			this.mOutputBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			            | System.Windows.Forms.AnchorStyles.Left)
			            | System.Windows.Forms.AnchorStyles.Right)));
			this.mOutputBox.Location = new System.Drawing.Point(13, 49);
			this.mOutputBox.Name = "mOutputBox";
			this.mOutputBox.SelectedIndex = 0;
			this.mOutputBox.Size = new System.Drawing.Size(580, 199);
			this.mOutputBox.TabIndex = 14;
			// 
			// mSaveLog
			// 
			this.mSaveLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.mSaveLog.Location = new System.Drawing.Point(12, 255);
			this.mSaveLog.Name = "mSaveLog";
			this.mSaveLog.Size = new System.Drawing.Size(150, 23);
			this.mSaveLog.TabIndex = 16;
			this.mSaveLog.Text = "Save Log";
			this.mSaveLog.UseVisualStyleBackColor = true;
			// 
			// TbxProgressDialog
			// 
			this.CancelButton = this.mCancel;
			this.ClientSize = new System.Drawing.Size(606, 288);
			this.Controls.Add(this.mSaveLog);
			this.Controls.Add(this.mProgress2);
			this.Controls.Add(this.mOutputBox);
			this.Controls.Add(this.mCancel);
			this.Controls.Add(this.mProgress);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(610, 223);
			this.Name = "TbxProgressDialog";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "TBX-Basic Progress";
			this.ResumeLayout(false);
		}

		#endregion
	}
}
