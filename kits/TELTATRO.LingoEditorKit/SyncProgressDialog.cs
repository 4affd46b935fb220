/*
 * Runs a database synchronization as a background task of this progress dialog, showing status in
 * two labels, two progress bars and a tabbed output box. DatabaseWrapper must be set before the
 * task starts. For the length of the run, the wrapper's execution context is swapped for the
 * dialog's own. When the run ends, the dialog closes with OK only if no warnings were recorded.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using TELTATRO.AppKit;
using TELTATRO.CoreKit;

namespace TELTATRO.LingoEditorKit
{
	public partial class SyncProgressDialog : Dialog
	{
		public SyncProgressDialog()
		{
			InitializeComponent();
			this.EnableBackgroundThread = true;
		}

		public IDatabaseWrapper DatabaseWrapper
		{
			get { return mDatabaseWrapper; }
			set { mDatabaseWrapper = value; }
		}

		public string RemoteDatabase
		{
			get { return mRemoteDatabase; }
			set { mRemoteDatabase = value; }
		}

		public string LeftLanguage
		{
			get { return mLeftLanguage; }
			set { mLeftLanguage = value; }
		}

		public string RightLanguage
		{
			get { return mRightLanguage; }
			set { mRightLanguage = value; }
		}

		/// <summary>
		/// Zeroes both progress bars and turns Cancel into Close before checking the outcome. An
		/// aborted run logs a message and stays open. A run whose error page is empty closes with
		/// OK. A run with warnings stays open and is reported, so the user can read the Errors tab.
		/// </summary>
		protected override void OnBackgroundThreadFinished(EventArgs e)
		{
			MakeCancelButtonCloseButton();
			SetProgress(0, 0);
			SetProgress2(0, 0);

			if (this.Aborted)
			{
				this.Log("Output", "Aborted.");
				EnableCancelButton(true);
				return;
			}

			if (WarningCount == 0)
				CloseDialog(DialogResult.OK);
			else if (WarningCount > 0)
			{
				UA.Format("Database was syncronized but with a set of warnings, listed in the \"Errors\" section");
				UA.ReportException();
			}
		}

		protected override bool OnControlClicked(System.Windows.Forms.Control c)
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
			Syncronize();
		}

		protected override void OnUpdateUI(System.Windows.Forms.Control c)
		{
			base.OnUpdateUI(c);
		}

		public override string CopyStatus2MessagesToLog
		{
			get
			{
				return "standard";
			}
		}

		public override string CopyStatusMessagesToLog
		{
			get
			{
				return "standard";
			}
		}

		public override Control StatusBox
		{
			get { return mStatusBox; }
		}

		public override Control StatusBox2
		{
			get { return mStatusBox2; }
		}

		public override IOutputControl OutputControl
		{
			get
			{
				return mOutputBox;
			}
		}

		public override ProgressBar ProgressBar
		{
			get
			{
				return mProgress;
			}
		}

		public override ProgressBar ProgressBar2
		{
			get
			{
				return mProgress2;
			}
		}

		/// <summary>
		/// Counts entries on the output box's error page, so anything logged there during the sync
		/// blocks the automatic OK close.
		/// </summary>
		public int WarningCount
		{
			get
			{
				return mOutputBox.ErrorPage.EntryCount;
			}
		}

		protected void
		Syncronize()
		{
			// Saves the wrapper's own context so the finally block restores it even if Syncronize1
			// throws. Without this, the wrapper would keep this dialog's context after it closes.
			// A null DatabaseWrapper fails here with a NullReferenceException.
			var c = DatabaseWrapper.ExecContext;
			try
			{
				DatabaseWrapper.ExecContext = ExecContext;
				Syncronize1();
			}
			finally
			{
				DatabaseWrapper.ExecContext = c;
			}
		}

		#region Private Members

		private string mLeftLanguage;
		private string mRightLanguage;
		private string mRemoteDatabase;
		private IDatabaseWrapper mDatabaseWrapper;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ProgressBar mProgress;
		private System.Windows.Forms.Button mCancel;

		#endregion
		private System.Windows.Forms.ProgressBar mProgress2;
		private OutputTabControl mOutputBox;
		private System.Windows.Forms.Label mStatusBox;
		private System.Windows.Forms.Label mStatusBox2;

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
	}
}
