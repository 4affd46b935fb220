using System.Text;

namespace TELTATRO.CoreKit {
	/// <summary>One logged message, optionally tied to a place in a file.</summary>
	public class LogEntry {
		/// <summary>The part of the program that logged it, e.g. "Project Copier".</summary>
		public string Subsystem { get; set; }

		/// <summary>The message.</summary>
		public string Message { get; set; }

		/// <summary>The file it is about, as a file system path.</summary>
		public string File { get; set; }

		/// <summary>The line in File.</summary>
		public int LineIndex { get; set; }

		/// <summary>The character in the line.</summary>
		public int CharIndex { get; set; }

		/// <summary>"File(line,char): message".</summary>
		public override string ToString() {
			StringBuilder sb = new StringBuilder();
			if (!string.IsNullOrEmpty(File)) {
				sb.Append(File);
				if (LineIndex > 0)
					sb.AppendFormat("({0},{1})", LineIndex, CharIndex);
				sb.Append(": ");
			}
			return sb.Append(Message).ToString();
		}
	}
}
