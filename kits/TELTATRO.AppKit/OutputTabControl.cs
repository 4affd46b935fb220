using System;
using System.Windows.Forms;
using TELTATRO.CoreKit;

namespace TELTATRO.AppKit {
	/// <summary>
	/// Shows logged output in two tabs: "Output" for the standard output and "Errors" for the pod "erroroutput".
	/// </summary>
	public class OutputTabControl : TabControl, IOutputControl {
		const string ErrorPod = "erroroutput";

		/// <summary>A control with an empty output and error page.</summary>
		public OutputTabControl() {
			OutputPage = new OutputTabPage("Output", "Output");
			ErrorPage = new OutputTabPage(ErrorPod, "Errors");
			TabPages.Add(OutputPage);
			TabPages.Add(ErrorPage);
		}

		/// <summary>The page of the standard output.</summary>
		public OutputTabPage OutputPage { get; private set; }

		/// <summary>The page of the errors.</summary>
		public OutputTabPage ErrorPage { get; private set; }

		OutputTabPage PageFor(string pod) {
			return string.Equals(pod, ErrorPod, StringComparison.OrdinalIgnoreCase) ? ErrorPage : OutputPage;
		}

		#region IOutputControl

		/// <summary>Selects the page of mode.</summary>
		public void SetOutputMode(OutputControlMode mode) {
			SelectedTab = mode == OutputControlMode.Errors ? ErrorPage : OutputPage;
		}

		/// <summary>Clears the page of pod.</summary>
		public void ClearLog(string pod) {
			PageFor(pod).Clear();
		}

		/// <summary>Indents later lines of pod.</summary>
		public void IndentLog(string pod, int dx) {
			PageFor(pod).Indent(dx);
		}

		/// <summary>Adds text to the page of pod.</summary>
		public void Log(string pod, string e) {
			Log(pod, new LogEntry { Message = e });
		}

		/// <summary>Adds entry to the page of pod.</summary>
		public void Log(string pod, LogEntry e) {
			PageFor(pod).Add(e);
		}

		/// <summary>Adds an exception (its entry, when it carries one) to the errors.</summary>
		public void Log(Exception e) {
			LogEntryException le = e as LogEntryException;
			Log(ErrorPod, le != null ? le.LogEntry : new LogEntry { Message = e.Message });
		}

		#endregion

		/// <summary>Adds every entry of both pages to log.</summary>
		public void WriteToFile(LogFile log) {
			foreach (OutputTabPage page in new[] { OutputPage, ErrorPage })
				foreach (LogEntry entry in page.Entries)
					log.Add(page.Pod, entry);
		}
	}
}
