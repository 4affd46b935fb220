using System;
using System.ComponentModel;
using System.Threading;
using TELTATRO.CoreKit;

namespace TELTATRO.AppKit {
	/// <summary>
	/// A background worker that reports to an <see cref="CoreKit.ExecContext"/>, keeps the exception of its work,
	/// runs at a chosen thread priority, can run on the calling thread and can be aborted.
	/// The work is the DoWork event followed by <see cref="OnDoCustomWork"/>.
	/// </summary>
	public class CustomBackgroundWorker : BackgroundWorker {
		readonly object mLock = new object();
		Thread mThread;
		bool mRunningNow;

		/// <summary>A worker reporting to context; it supports cancellation.</summary>
		public CustomBackgroundWorker(ExecContext context) {
			ExecContext = context;
			WorkerSupportsCancellation = true;
			ThreadPriority = ThreadPriority.Normal;
		}

		/// <summary>What the work reports to.</summary>
		public ExecContext ExecContext { get; set; }

		/// <summary>The exception the work ended with, or null.</summary>
		public Exception Exception { get; protected set; }

		/// <summary>Whether the exception of the work is thrown on (to the caller of <see cref="RunNow"/>, or into RunWorkerCompleted's Error).</summary>
		public bool Rethrow { get; set; }

		/// <summary>The priority of the thread while it does the work.</summary>
		public ThreadPriority ThreadPriority { get; set; }

		/// <summary>Does the work on the calling thread, then raises RunWorkerCompleted.</summary>
		public void RunNow() {
			DoWorkEventArgs e = new DoWorkEventArgs(null);
			mRunningNow = true;
			try {
				OnDoWork(e);
			} finally {
				mRunningNow = false;
			}
			OnRunWorkerCompleted(new RunWorkerCompletedEventArgs(e.Result, null, e.Cancel));
		}

		/// <summary>Asks the work to stop and aborts the thread doing it.</summary>
		public void CancelThreadAsync() {
			if (IsBusy)
				CancelAsync();
			Thread thread;
			lock (mLock)
				thread = mThread;
			if (thread != null)
				thread.Abort();
		}

		/// <summary>Does the work, keeping its exception.</summary>
		protected override void OnDoWork(DoWorkEventArgs e) {
			Thread thread = Thread.CurrentThread;
			ThreadPriority priority = thread.Priority;
			if (!mRunningNow) {
				lock (mLock)
					mThread = thread;
				thread.Priority = ThreadPriority;
			}
			try {
				base.OnDoWork(e);
				OnDoCustomWork(e);
			} catch (ThreadAbortException) {
				Thread.ResetAbort();
				e.Cancel = true;
			} catch (Exception ex) {
				Exception = ex;
				if (ExecContext != null)
					ExecContext.LastException = ex;
				if (Rethrow)
					throw;
			} finally {
				if (!mRunningNow) {
					lock (mLock)
						mThread = null;
					thread.Priority = priority;
				}
			}
		}

		/// <summary>The work of a subclass, done after the DoWork event.</summary>
		protected virtual void OnDoCustomWork(DoWorkEventArgs e) {
		}
	}
}
