using System;
using System.Collections.Generic;
using System.Xml;
using TELTATRO.CoreKit;
using TELTATRO.XmlKit;

namespace TELTATRO.XmlTextKit {
	/// <summary>An XML document shown by box views: it keeps one <see cref="BoxLayout"/> per layout settings.</summary>
	public class BoxDocument : IDisposable {
		/// <summary>What the document is opened for.</summary>
		public enum Mode {
			/// <summary>Viewing and editing.</summary>
			Editor,
			/// <summary>Viewing only: its views are read-only.</summary>
			Viewer
		}

		/// <summary>An empty document opened for mode.</summary>
		public BoxDocument(Mode mode) {
			DocumentMode = mode;
			BoxLayouts = new List<BoxLayout>();
		}

		/// <summary>What the document is opened for.</summary>
		internal Mode DocumentMode { get; private set; }

		/// <summary>The layouts of the document.</summary>
		public List<BoxLayout> BoxLayouts { get; private set; }

		/// <summary>The XML shown, or null.</summary>
		public XmlDocument XmlDocument { get; private set; }

		/// <summary>The element laid out: the document element, or null.</summary>
		public XmlNode RootNode {
			get { return XmlDocument == null ? null : XmlDocument.DocumentElement; }
		}

		/// <summary>The file the document comes from (relative links resolve against it).</summary>
		public IUrl SourceUrl { get; set; }

		/// <summary>Where load errors are reported.</summary>
		public ExecContext ExecContext { get; set; }

		/// <summary>Whether XHTML's head, script, style, meta and link elements are hidden.</summary>
		public bool EnableHtmlPatches { get; set; }

		/// <summary>The xml:lang of the document element (the spell checking language), or null; setting it re-lays the document out.</summary>
		public string Language {
			get {
				XmlElement root = RootNode as XmlElement;
				string language = root == null ? null : root.GetAttribute("xml:lang");
				return string.IsNullOrEmpty(language) ? null : language;
			}
			set {
				XmlElement root = RootNode as XmlElement;
				if (root == null)
					return;
				if (string.IsNullOrEmpty(value))
					root.RemoveAttribute("xml:lang");
				else
					root.SetAttribute("xml:lang", value);
				Invalidate();
			}
		}

		/// <summary>The layout made with settings (the same object), made on first use.</summary>
		public virtual BoxLayout GetLayout(BoxLayoutSettings settings) {
			foreach (BoxLayout layout in BoxLayouts) {
				if (layout.Settings.Equals(settings))
					return layout;
			}
			BoxLayout created = new BoxLayout(this, settings);
			BoxLayouts.Add(created);
			return created;
		}

		/// <summary>Loads the file at url (white space kept); load errors are logged to <see cref="ExecContext"/> and thrown.</summary>
		public void Load(IUrl url) {
			XmlDocument doc = new XmlDocument { PreserveWhitespace = true };
			try {
				doc.Load(url);
			} catch (Exception e) {
				if (ExecContext != null)
					ExecContext.LogException("Failed to load {0}: {1}", url.ToUIString(), e.Message);
				throw;
			}
			SourceUrl = url;
			Load(doc);
		}

		/// <summary>Shows doc (the same object: edits change it) and re-lays the views out.</summary>
		public void Load(XmlDocument doc) {
			XmlDocument = doc;
			Invalidate();
		}

		/// <summary>Re-lays every view of the document out.</summary>
		internal void Invalidate() {
			foreach (BoxLayout layout in BoxLayouts)
				layout.Invalidate();
		}

		/// <summary>Drops the document and its layouts; its views show nothing.</summary>
		public void Dispose() {
			XmlDocument = null;
			Invalidate();
			BoxLayouts.Clear();
		}
	}
}
