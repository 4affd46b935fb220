using System;

namespace TELTATRO.CoreKit {
	/// <summary>An exception that carries a <see cref="LogEntry"/>.</summary>
	public class LogEntryException : Exception {
		readonly LogEntry mLogEntry;

		/// <summary>The exception for entry; its message is the entry's text.</summary>
		public LogEntryException(LogEntry entry) : base(entry.ToString()) {
			mLogEntry = entry;
		}

		/// <summary>The entry.</summary>
		public LogEntry LogEntry {
			get { return mLogEntry; }
		}
	}
}
