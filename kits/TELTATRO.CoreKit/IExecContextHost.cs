namespace TELTATRO.CoreKit {
	/// <summary>Shows what an <see cref="ExecContext"/> reports (a progress dialog, for example) and tells it when the user aborts.</summary>
	public interface IExecContextHost {
		/// <summary>Shows entry in the output named pod ("Output" or "erroroutput").</summary>
		void Log(string pod, LogEntry entry);

		/// <summary>Shows text on status line 0 or 1.</summary>
		void SetStatus(int line, string text);

		/// <summary>Whether the user asked to stop.</summary>
		bool UserAborted { get; }
	}
}
