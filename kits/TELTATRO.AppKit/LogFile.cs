using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using TELTATRO.CoreKit;

namespace TELTATRO.AppKit {
	/// <summary>
	/// A saved log: the entries of an output control with a date and a description, written as XML.
	/// </summary>
	public class LogFile {
		/// <summary>The extension of log files.</summary>
		public const string Extension = "lglog";

		readonly List<KeyValuePair<string, LogEntry>> mEntries = new List<KeyValuePair<string, LogEntry>>();

		/// <summary>When the log was taken.</summary>
		public DateTime Date { get; set; }

		/// <summary>What the log is about.</summary>
		public string Description { get; set; }

		/// <summary>Adds entry, logged to pod.</summary>
		public void Add(string pod, LogEntry entry) {
			mEntries.Add(new KeyValuePair<string, LogEntry>(pod, entry));
		}

		/// <summary>Writes the log to url.</summary>
		public void Save(IUrl url) {
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("LogFile");
			root.SetAttribute("Date", Date.ToString("s", CultureInfo.InvariantCulture));
			root.SetAttribute("Description", Description ?? "");
			doc.AppendChild(root);
			foreach (KeyValuePair<string, LogEntry> e in mEntries) {
				XmlElement el = doc.CreateElement("Entry");
				el.SetAttribute("Pod", e.Key);
				if (!string.IsNullOrEmpty(e.Value.Subsystem))
					el.SetAttribute("Subsystem", e.Value.Subsystem);
				if (!string.IsNullOrEmpty(e.Value.File)) {
					el.SetAttribute("File", e.Value.File);
					el.SetAttribute("Line", e.Value.LineIndex.ToString(CultureInfo.InvariantCulture));
					el.SetAttribute("Char", e.Value.CharIndex.ToString(CultureInfo.InvariantCulture));
				}
				el.InnerText = e.Value.Message ?? "";
				root.AppendChild(el);
			}
			FileSystem.Shared.CreateDirectory(url.ToFolder());
			doc.Save(url.ToFileSystemPath());
		}

		/// <summary>Writes the log to url, telling the user through ua when that fails.</summary>
		public bool TrySaveWithUI(IUrl url, UserAssistent ua) {
			try {
				Save(url);
				return true;
			} catch (Exception e) {
				ua.ConfirmOK(string.Format("The log file {0} could not be saved.\n\n{1}", url.ToUIString(), e.Message));
				return false;
			}
		}
	}
}
