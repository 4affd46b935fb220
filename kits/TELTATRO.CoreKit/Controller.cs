using System;

namespace TELTATRO.CoreKit {
	/// <summary>A job that can run on a worker thread, reporting to an ExecContext.</summary>
	public class Controller {
		/// <summary>What the job reports to (by default the trace only).</summary>
		public ExecContext ExecContext { get; set; } = new ExecContext();

		/// <summary>Runs the job; overridden by the controllers that have one.</summary>
		public virtual object DoThreadedJob(object argument) {
			throw new NotSupportedException(GetType().Name + " has no threaded job.");
		}

		private int mProgress;
		private int mProgressMaximum;

		/// <summary>Starts counting the job's steps (shown on the second status line).</summary>
		protected void SetProgress(int value, int maximum) {
			mProgress = value;
			mProgressMaximum = maximum;
			ExecContext.SetStatus2(string.Format("{0} of {1}", mProgress, mProgressMaximum));
		}

		/// <summary>Counts delta more steps done.</summary>
		protected void IncProgress(int delta) {
			SetProgress(mProgress + delta, mProgressMaximum);
		}

		/// <summary>Throws an OperationCanceledException when the user asked to stop.</summary>
		protected void ThrowOnAborted() {
			ExecContext.ThrowOnAborted();
		}
	}
}
