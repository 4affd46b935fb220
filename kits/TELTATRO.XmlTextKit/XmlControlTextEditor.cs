using System;
using System.Windows.Forms;
using System.Xml;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.XmlKit;

namespace TELTATRO.XmlTextKit {
	/// <summary>
	/// A small XML text editor to place in dialogs: a <see cref="BoxViewHostControl"/> with an optional tool strip
	/// (undo, redo, cut, copy, paste and, when it can save, save). Call <see cref="Init"/>, then <see cref="Run"/>.
	/// </summary>
	public class XmlControlTextEditor : UserControl, IResponder {
		IUrl mUrl;
		XmlDocument mDocument;
		DateTime mLoadTime;

		/// <summary>An editor with an empty text control.</summary>
		public XmlControlTextEditor() {
			TextControl = new BoxViewHostControl { Dock = DockStyle.Fill };
			Controls.Add(TextControl);
			CanUseToolStrips = true;
			CanSave = true;
			CanAutoReload = true;
		}

		/// <summary>Whether Run adds the tool strip.</summary>
		public bool CanUseToolStrips { get; set; }

		/// <summary>Whether the file given to Init can be saved (File Save).</summary>
		public bool CanSave { get; set; }

		/// <summary>Whether an unchanged file is reloaded when it changed on disk and the editor is entered.</summary>
		public bool CanAutoReload { get; set; }

		/// <summary>The control showing the text.</summary>
		public BoxViewHostControl TextControl { get; private set; }

		/// <summary>The view of the text, or null before anything is loaded.</summary>
		public BoxView CurrentView {
			get { return TextControl.BoxView; }
		}

		/// <summary>The kinds of change made since the text was loaded.</summary>
		public EditActions Modified {
			get { return CurrentView == null ? EditActions.None : CurrentView.EditActions; }
		}

		/// <summary>The plain text of the document.</summary>
		public override string Text {
			get {
				BoxDocument doc = TextControl.BoxDocument;
				return doc == null || doc.RootNode == null ? "" : doc.RootNode.InnerText;
			}
			set { base.Text = value; }
		}

		/// <summary>Names what Run loads: the file at url, else document (either may be null); textEditOnly limits editing to text.</summary>
		public void Init(IUrl url, XmlDocument document, bool textEditOnly) {
			mUrl = url;
			mDocument = document;
			TextControl.ViewSettings.TextEditOnly = textEditOnly;
		}

		/// <summary>Adds the tool strip (when allowed) and loads what Init named.</summary>
		public void Run() {
			if (CanUseToolStrips) {
				ToolStrip strip = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
				if (CanSave && mUrl != null)
					new FileSaveCommand().AddTo(this, strip);
				new EditUndoCommand().AddTo(this, strip);
				new EditRedoCommand().AddTo(this, strip);
				Command.AddSeparatorTo(strip);
				new EditCutCommand().AddTo(this, strip);
				new EditCopyCommand().AddTo(this, strip);
				new EditPasteCommand().AddTo(this, strip);
				Controls.Add(strip);
			}
			Load1();
		}

		void Load1() {
			if (mUrl != null)
				TextControl.LoadDocument(mUrl);
			else if (mDocument != null)
				TextControl.LoadDocument(mDocument);
			mLoadTime = DateTime.Now;
		}

		/// <summary>Reloads the file when it changed on disk and the text is unchanged (see <see cref="CanAutoReload"/>).</summary>
		protected override void OnEnter(EventArgs e) {
			base.OnEnter(e);
			if (CanAutoReload && mUrl != null && Modified == EditActions.None && mUrl.TryGetLastWriteTime() > mLoadTime)
				Load1();
		}

		#region IResponder

		/// <summary>Saves the file (File Save) when allowed.</summary>
		public bool OnCommand(CommandContext cc) {
			if (!(cc.Command is FileSaveCommand))
				return false;
			bool canSave = CanSave && mUrl != null && TextControl.BoxDocument != null && TextControl.BoxDocument.XmlDocument != null;
			if (cc.InUpdate) {
				cc.Enabled = canSave;
				return true;
			}
			if (!canSave)
				return false;
			TextControl.BoxDocument.XmlDocument.Save(mUrl);
			mLoadTime = DateTime.Now;
			return true;
		}

		/// <summary>The view, else the editor.</summary>
		public IResponder GetFirstResponder() {
			return (IResponder)CurrentView ?? this;
		}

		/// <summary>The responder around the editor.</summary>
		public IResponder GetNextResponder() {
			return Parent == null ? null : CommandRouter.FindResponder(Parent);
		}

		#endregion
	}
}
