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
	}
}
