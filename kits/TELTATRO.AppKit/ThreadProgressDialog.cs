using System;
using System.Drawing;
using System.Windows.Forms;
using TELTATRO.CoreKit;

namespace TELTATRO.AppKit {
	/// <summary>
	/// A progress dialog that runs a job on a worker thread as soon as it shows: the BackgroundJob handlers if there are
	/// any, else the Controller's threaded job (reporting to this dialog). It shows the status, progress and log of the job,
	/// and closes with OK when the job is done, with Cancel when it stopped early.
	/// </summary>
	public class ThreadProgressDialog : Dialog {
		readonly Label mStatus = new Label { Dock = DockStyle.Top, Height = 24, AutoEllipsis = true, TextAlign = ContentAlignment.MiddleLeft };
		readonly ProgressBar mProgress = new ProgressBar { Dock = DockStyle.Top, Height = 16, Style = ProgressBarStyle.Marquee };
		readonly TextBox mLog = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, BackColor = SystemColors.Window };
		readonly Button mCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Top | AnchorStyles.Right };

		/// <summary>A dialog that will run its job when shown.</summary>
		public ThreadProgressDialog() {
			Text = "Please wait...";
			ClientSize = new Size(420, 200);
			Padding = new Padding(12, 8, 12, 0);
			Panel footer = new Panel { Dock = DockStyle.Bottom, Height = 40 };
			Controls.Add(mLog);
			Controls.Add(mProgress);
			Controls.Add(mStatus);
			Controls.Add(footer);
			mCancel.Location = new Point(footer.Width - mCancel.Width, 8);
			footer.Controls.Add(mCancel);
			CancelButton = mCancel;
			MinimizeBox = false;
			MaximizeBox = false;
			EnableBackgroundThread = true;
		}

		/// <summary>The job, run on the worker thread (sender is the dialog).</summary>
		public event EventHandler BackgroundJob;

		/// <summary>The controller whose threaded job runs when there is no BackgroundJob handler.</summary>
		public Controller Controller { get; set; }

		/// <summary>The status line.</summary>
		public override Control StatusBox {
			get { return mStatus; }
		}

		/// <summary>The progress bar (moving without end until the job sets a maximum).</summary>
		public override ProgressBar ProgressBar {
			get { return mProgress; }
		}

		/// <summary>The log.</summary>
		public override TextBox LogBox {
			get { return mLog; }
		}

		/// <summary>Gives the texts of the dialog that the caller did not set their standard wording.</summary>
		public void AssureLocalizedStrings() {
			if (string.IsNullOrEmpty(Text))
				Text = "Please wait...";
			mCancel.Text = "Cancel";
		}

		/// <summary>Takes the dialog's name as its title when the caller named it.</summary>
		protected override void OnDialogInit(EventArgs e) {
			base.OnDialogInit(e);
			if (!string.IsNullOrEmpty(Name))
				Text = Name;
		}

		/// <summary>Runs the job.</summary>
		protected override void OnDoBackgroundThreadTask(EventArgs e) {
			if (BackgroundJob != null) {
				BackgroundJob(this, EventArgs.Empty);
				return;
			}
			if (Controller == null)
				return;
			ExecContext saved = Controller.ExecContext;
			Controller.ExecContext = ExecContext;
			try {
				Controller.DoThreadedJob(null);
			} finally {
				Controller.ExecContext = saved;
			}
		}

		/// <summary>Closes with OK when the job is done, with Cancel when it stopped early.</summary>
		protected override void OnBackgroundThreadFinished(EventArgs e) {
			base.OnBackgroundThreadFinished(e);
			CloseDialog(Aborted || UserAborted ? DialogResult.Cancel : DialogResult.OK);
		}
	}
}
