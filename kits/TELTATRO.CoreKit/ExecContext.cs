using System;
using System.Diagnostics;

namespace TELTATRO.CoreKit {
	/// <summary>
	/// What a running job reports to: log lines, errors, status, and whether to stop.
	/// Everything logged goes to the trace and to the host, if there is one.
	/// </summary>
	public class ExecContext {
		const string OutputPod = "Output";
		const string ErrorPod = "erroroutput";

		readonly IExecContextHost mHost;

		/// <summary>A context that logs to the trace only.</summary>
		public ExecContext() {
		}

		/// <summary>A context that reports to host.</summary>
		public ExecContext(IExecContextHost host) {
			mHost = host;
		}

		/// <summary>The last exception the job met.</summary>
		public Exception LastException { get; set; }

		/// <summary>The message of <see cref="LastException"/>, or "".</summary>
		public string LastExceptionString {
			get { return LastException == null ? "" : LastException.Message; }
		}

		#region Logging

		/// <summary>Logs a formatted line to the output named pod.</summary>
		public void LogLine(string pod, string format, params object[] args) {
			Log(pod, new LogEntry { Message = Format(format, args) });
		}

		/// <summary>Logs a formatted line to the standard output.</summary>
		public void LogStandard(string format, params object[] args) {
			LogLine(OutputPod, format, args);
		}

		/// <summary>Logs a formatted error.</summary>
		public void LogException(string format, params object[] args) {
			LogLine(ErrorPod, format, args);
		}

		/// <summary>Logs an error entry.</summary>
		public void LogException(LogEntry entry) {
			Log(ErrorPod, entry);
		}

		void Log(string pod, LogEntry entry) {
			Trace.WriteLine(entry.ToString(), pod);
			if (mHost != null)
				mHost.Log(pod, entry);
		}

		static string Format(string format, object[] args) {
			return args == null || args.Length == 0 ? format : string.Format(format, args);
		}

		#endregion
		#region Status and abort

		/// <summary>Shows text on the main status line.</summary>
		public void SetStatus(string text) {
			if (mHost != null)
				mHost.SetStatus(0, text);
		}

		/// <summary>Shows text on the second status line.</summary>
		public void SetStatus2(string text) {
			if (mHost != null)
				mHost.SetStatus(1, text);
		}

		/// <summary>Whether the user asked to stop.</summary>
		public bool CheckAborted() {
			return mHost != null && mHost.UserAborted;
		}

		/// <summary>Throws an OperationCanceledException when the user asked to stop.</summary>
		public void ThrowOnAborted() {
			if (CheckAborted())
				throw new OperationCanceledException();
		}

		#endregion
	}
}
