using System;
using TELTATRO.CoreKit;

namespace TELTATRO.AppKit {
	/// <summary>
	/// A control that shows logged output, sorted into pods ("Output", "erroroutput").
	/// </summary>
	public interface IOutputControl {
		/// <summary>Shows the output of mode.</summary>
		void SetOutputMode(OutputControlMode mode);

		/// <summary>Clears the output of pod.</summary>
		void ClearLog(string pod);

		/// <summary>Indents later lines of pod by dx more (or less).</summary>
		void IndentLog(string pod, int dx);

		/// <summary>Adds text to pod.</summary>
		void Log(string pod, string e);

		/// <summary>Adds an entry to pod.</summary>
		void Log(string pod, LogEntry e);

		/// <summary>Adds an exception to the errors.</summary>
		void Log(Exception e);
	}
}
