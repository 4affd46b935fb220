using System;
using System.Security;
using System.Windows.Forms;
using System.Xml;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;

namespace TELTATRO.XmlTextKit {
	/// <summary>
	/// A control showing a <see cref="BoxDocument"/> in a <see cref="BoxView"/>: it loads files, XML documents or
	/// segments (XLIFF inline markup) and gives the view its settings. Commands routed to it go to the view.
	/// </summary>
	public class BoxViewHostControl : UserControl, IResponder {
		const string SegmentElement = "segment";
		static bool smSyncing;

		/// <summary>An empty host with default settings.</summary>
		public BoxViewHostControl() {
			LayoutSettings = new BoxLayoutSettings();
			ViewSettings = new BoxViewSettings();
			ExecContext = new ExecContext();
		}

		#region Properties

		/// <summary>The file the shown document belongs to; relative links resolve against it.</summary>
		public IUrl ReferenceUrl { get; set; }

		/// <summary>The document shown, or null.</summary>
		public BoxDocument BoxDocument { get; set; }

		/// <summary>The layout shown, or null.</summary>
		public BoxLayout BoxLayout { get; private set; }

		/// <summary>The view, or null before a document is loaded.</summary>
		public BoxView BoxView { get; private set; }

		/// <summary>Where load errors are reported.</summary>
		public ExecContext ExecContext { get; set; }

		/// <summary>The package the document was opened from, or null.</summary>
		public IFilePackage FileArchive { get; set; }

		/// <summary>How documents are laid out (documents share a layout per settings object).</summary>
		public BoxLayoutSettings LayoutSettings { get; set; }

		/// <summary>How the view behaves.</summary>
		public BoxViewSettings ViewSettings { get; set; }

		/// <summary>The pane holding the control, or null.</summary>
		public Pane Pane { get; set; }

		/// <summary>Where the control keeps its settings, or null.</summary>
		public Registry Registry { get; set; }

		/// <summary>A host scrolled along with this one, or null.</summary>
		public BoxViewHostControl SynchronizedTextControl { get; set; }

		#endregion
		#region Loading

		/// <summary>Shows doc in a new view of its layout for <see cref="LayoutSettings"/>.</summary>
		public virtual void LoadDocument(BoxDocument doc) {
			if (BoxView != null) {
				Controls.Remove(BoxView);
				BoxView.Dispose();
			}
			BoxDocument = doc;
			BoxLayout = doc.GetLayout(LayoutSettings);
			BoxView = BoxLayout.AddView();
			BoxView.Settings = ViewSettings;
			BoxView.Dock = DockStyle.Fill;
			BoxView.Scroll += BoxView_Scroll;
			Controls.Add(BoxView);
		}

		/// <summary>Loads and shows the file at path.</summary>
		public virtual void LoadDocument(IUrl path) {
			ReferenceUrl = path;
			BoxDocument doc = NewDocument();
			doc.Load(path);
			LoadDocument(doc);
		}

		/// <summary>Shows xmldoc (the same object: edits change it).</summary>
		public virtual void LoadDocument(XmlDocument xmldoc) {
			BoxDocument doc = NewDocument();
			if (ReferenceUrl != null && string.IsNullOrEmpty(xmldoc.BaseURI))
				doc.SourceUrl = ReferenceUrl;
			doc.Load(xmldoc);
			LoadDocument(doc);
		}

		/// <summary>Shows a segment: XLIFF inline markup (text that isn't XML is shown as is) in language, belonging to referenceUrl.</summary>
		public void LoadSegment(string xliff, string language, IUrl referenceUrl) {
			XmlDocument xmldoc = new XmlDocument { PreserveWhitespace = true };
			try {
				xmldoc.LoadXml("<" + SegmentElement + ">" + xliff + "</" + SegmentElement + ">");
			} catch (XmlException) {
				xmldoc.LoadXml("<" + SegmentElement + ">" + SecurityElement.Escape(xliff) + "</" + SegmentElement + ">");
			}
			ReferenceUrl = referenceUrl;
			BoxDocument doc = NewDocument();
			doc.SourceUrl = referenceUrl;
			doc.Load(xmldoc);
			doc.Language = language;
			LoadDocument(doc);
		}

		/// <summary>Shows an empty or plain segment without language.</summary>
		public void LoadSegment(string xliff) {
			LoadSegment(xliff, null, null);
		}

		/// <summary>The segment's content as XLIFF inline markup ("" when nothing is loaded).</summary>
		public string GetSegment() {
			return BoxDocument == null || BoxDocument.RootNode == null ? "" : BoxDocument.RootNode.InnerXml;
		}

		BoxDocument NewDocument() {
			return new BoxDocument(ViewSettings.ReadOnly ? BoxDocument.Mode.Viewer : BoxDocument.Mode.Editor) { ExecContext = ExecContext };
		}

		#endregion
		#region Set-ups

		/// <summary>Sets the host up for showing, not editing.</summary>
		public void InitAsReadOnly() {
			ViewSettings.ReadOnly = true;
		}

		/// <summary>Sets the host up for editing one segment's text: no markers, no frames, no tags.</summary>
		public void InitAsTextEditSegmentOnly() {
			ViewSettings.TextEditOnly = true;
			ViewSettings.ReadOnly = false;
			ViewSettings.ShowBlocks = false;
			LayoutSettings.ShowMarkers = false;
			LayoutSettings.ShowTags = false;
		}

		/// <summary>Focuses the view.</summary>
		public void SelectPrimary() {
			if (BoxView != null)
				BoxView.Focus();
			else
				Focus();
		}

		void BoxView_Scroll(object sender, ScrollEventArgs e) {
			BoxViewHostControl other = SynchronizedTextControl;
			if (smSyncing || other == null || other.BoxView == null)
				return;
			smSyncing = true;
			try {
				other.BoxView.ScrollY = BoxView.ScrollY;
			} finally {
				smSyncing = false;
			}
		}

		#endregion
		#region IResponder

		/// <summary>The host runs no commands itself: they reach the view first.</summary>
		public bool OnCommand(CommandContext cc) {
			return false;
		}

		/// <summary>The view, else the host.</summary>
		public IResponder GetFirstResponder() {
			return (IResponder)BoxView ?? this;
		}

		/// <summary>The responder around the host.</summary>
		public IResponder GetNextResponder() {
			return Parent == null ? null : CommandRouter.FindResponder(Parent);
		}

		#endregion
	}
}
