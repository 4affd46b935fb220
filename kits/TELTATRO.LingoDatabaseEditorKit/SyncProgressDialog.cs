/*
 * Runs a database synchronization on a background thread while showing two status labels, two
 * progress bars and a tabbed output box. The caller sets DatabaseWrapper, plus RemoteDatabase and
 * the two languages, before the dialog runs. During the task, the wrapper's ExecContext is swapped
 * for the dialog's and then restored. When the thread ends, an abort is logged and leaves the
 * dialog open, no warnings closes it with OK, and any warnings keep it open.
 */
using System;
using System.Windows.Forms;

using TELTATRO;
using TELTATRO.CoreKit;
using TELTATRO.AppKit;
using TELTATRO.TextUtilitiesKit;

namespace TELTATRO.LingoDatabaseEditorKit {
	public partial class SyncProgressDialog : Dialog {
		private IDatabaseWrapper		mDatabaseWrapper;
		private string				mRemoteDatabase;

		private string				mLeftLanguage;
		private string				mRightLanguage;

		public IDatabaseWrapper DatabaseWrapper {
			get {
				return mDatabaseWrapper;
			}
			set {
				mDatabaseWrapper = value;
			}
		}

		public string RemoteDatabase {
			get {
				return mRemoteDatabase;
			}
			set {
				mRemoteDatabase = value;
			}
		}

		public string LeftLanguage {
			get {
				return mLeftLanguage;
			}
			set {
				mLeftLanguage = value;
			}
		}

		public string RightLanguage {
			get {
				return mRightLanguage;
			}
			set {
				mRightLanguage = value;
			}
		}

		public override string CopyStatus2MessagesToLog {
			get {
				return "standard";
			}
		}
		
		public override string CopyStatusMessagesToLog {
			get {
				return "standard";
			}
		}

		public override Control StatusBox {
			get {
				return mStatusBox;
			}
		}
		public override Control StatusBox2 {
			get {
				return mStatusBox2;
			}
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

		/// <summary>
		/// Counts the entries on the output box's error page, so every entry logged there counts as
		/// a warning.
		/// </summary>
		public int WarningCount {
			get {
				return mOutputBox.ErrorPage.EntryCount;
			}
		}


		public SyncProgressDialog() {
			InitializeComponent();
			// Turns on the background thread whose work is done in OnDoBackgroundThreadTask.
			EnableBackgroundThread = true;
		}

		protected override void OnBackgroundThreadFinished(EventArgs e) {
			// The button swap and progress reset come before the outcome checks, so every branch
			// leaves both bars at zero.
			base.MakeCancelButtonCloseButton();
			SetProgress(0, 0);
			SetProgress2(0, 0);

			// On abort, the cancel button is enabled again and the warning count is not checked.
			if (Aborted) {
				Log("Output", "Aborted.");
				EnableCancelButton(true);
				return;
			}

			// Only a run with no error entries closes the dialog; otherwise it stays open so the
			// Errors page can be read.
			if (WarningCount == 0) {
				CloseDialog(DialogResult.OK);
			} else if (WarningCount > 0) {
				UA.Format("Database was syncronized but with a set of warnings, listed in the \"Errors\" section");
				UA.ReportException();
			}
		}

		protected override bool OnControlClicked(Control c) {
			return base.OnControlClicked(c);
		}

		protected override void OnDialogInit(EventArgs e) {
			base.OnDialogInit(e);
		}

		protected override void OnDialogVisible(EventArgs e) {
			base.OnDialogVisible(e);
		}

		protected override void OnDoBackgroundThreadTask(EventArgs e) {
			Syncronize();
		}

		protected override void OnUpdateUI(Control c) {
			base.OnUpdateUI(c);
		}

		protected void Syncronize() {
			// DatabaseWrapper must already be set. The earlier context is restored in finally, so
			// the wrapper gets it back even if synchronization throws.
			ExecContext savedContext = DatabaseWrapper.ExecContext;
			try {
				DatabaseWrapper.ExecContext = ExecContext;
				Syncronize1();
			} finally {
				DatabaseWrapper.ExecContext = savedContext;
			}
		}
	} // class SyncProgressDialog
} // namespace TELTATRO.LingoDatabaseEditorKit
