using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TELTATRO.CoreKit;

namespace TELTATRO.AppKit {
	/// <summary>
	/// One page of an <see cref="OutputTabControl"/>: the entries logged to one pod, shown as text.
	/// </summary>
	public class OutputTabPage : TabPage {
		readonly TextBox mText = new TextBox();
		readonly List<LogEntry> mEntries = new List<LogEntry>();
		readonly string mTitle;
		int mIndent;

		/// <summary>A page titled title for the entries of pod.</summary>
		public OutputTabPage(string pod, string title) : base(title) {
			Pod = pod;
			mTitle = title;
			mText.Multiline = true;
			mText.ReadOnly = true;
			mText.WordWrap = false;
			mText.ScrollBars = ScrollBars.Both;
			mText.BackColor = Color.White;
			mText.BorderStyle = BorderStyle.None;
			mText.Dock = DockStyle.Fill;
			Controls.Add(mText);
		}

		/// <summary>The pod whose entries this page shows.</summary>
		public string Pod { get; private set; }

		/// <summary>The entries logged so far.</summary>
		public IList<LogEntry> Entries {
			get { return mEntries; }
		}

		/// <summary>How many entries were logged.</summary>
		public int EntryCount {
			get { return mEntries.Count; }
		}

		/// <summary>Adds entry, indented as set by <see cref="Indent"/>.</summary>
		public void Add(LogEntry entry) {
			if (InvokeRequired) {
				BeginInvoke(new MethodInvoker(() => Add(entry)));
				return;
			}
			mEntries.Add(entry);
			mText.AppendText(new string(' ', mIndent * 2) + entry.ToString().TrimEnd('\n', '\r') + "\r\n");
			Text = string.Format("{0} ({1})", mTitle, mEntries.Count);
		}

		/// <summary>Removes every entry.</summary>
		public void Clear() {
			mEntries.Clear();
			mText.Clear();
			mIndent = 0;
			Text = mTitle;
		}

		/// <summary>Indents later entries by dx more steps (never below none).</summary>
		public void Indent(int dx) {
			mIndent = System.Math.Max(0, mIndent + dx);
		}
	}
}
