using System;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;

namespace TELTATRO.LogFileViewerKit {
	/// <summary>
	/// Shows a saved log (<see cref="LogFile"/>, .lglog): its date, description and entries; a double click opens an entry's file.
	/// </summary>
	public class LogFileViewer : Editor {
		readonly ListView mList = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false };

		/// <summary>A viewer for url when it is a log file, else null.</summary>
		public static Editor CreateEditor(IUrl url) {
			return url.HasExtensionIn(LogFile.Extension) ? new LogFileViewer() : null;
		}

		/// <summary>An empty, read-only viewer.</summary>
		public LogFileViewer() {
			ReadOnly = true;
			CanSave = false;
			CanSaveAs = false;
			CanSaveTo = false;
			EnableInfoBar = true;
			mList.Columns.Add("Output", 90);
			mList.Columns.Add("File", 220);
			mList.Columns.Add("Line", 50);
			mList.Columns.Add("Message", 500);
			mList.DoubleClick += delegate { OpenSelectedEntry(); };
		}

		/// <summary>"Log".</summary>
		public override string TypeLabel {
			get { return "Log"; }
		}

		/// <summary>Builds the window around the entry list.</summary>
		public override void Init() {
			base.Init();
			EditorBody.Controls.Add(mList);
		}

		/// <summary>Reads the entries of the log at url.</summary>
		protected override void Open1(IUrl url) {
			base.Open1(url);
			XmlElement root = Document.DocumentElement;
			mList.BeginUpdate();
			mList.Items.Clear();
			foreach (XmlElement el in root.SelectNodes("Entry")) {
				LogEntry entry = new LogEntry { Subsystem = el.GetAttribute("Subsystem"), File = el.GetAttribute("File"), Message = el.InnerText };
				int n;
				if (int.TryParse(el.GetAttribute("Line"), NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
					entry.LineIndex = n;
				if (int.TryParse(el.GetAttribute("Char"), NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
					entry.CharIndex = n;
				ListViewItem item = new ListViewItem(new[] { el.GetAttribute("Pod"), entry.File, entry.LineIndex > 0 ? entry.LineIndex.ToString() : "", entry.Message });
				item.Tag = entry;
				mList.Items.Add(item);
			}
			mList.EndUpdate();
			DateTime date;
			DateTime.TryParse(root.GetAttribute("Date"), CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
			if (InfoBar != null)
				InfoBar.InfoText = string.Format("{0}\n{1}", root.GetAttribute("Description"), date);
		}

		void OpenSelectedEntry() {
			MdiEditor root = RootEditor as MdiEditor;
			if (mList.SelectedItems.Count == 0 || root == null)
				return;
			LogEntry entry = (LogEntry)mList.SelectedItems[0].Tag;
			if (!string.IsNullOrEmpty(entry.File))
				root.OpenLogEntry(entry);
		}
	}
}
