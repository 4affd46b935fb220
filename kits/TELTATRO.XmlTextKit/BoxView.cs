using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.LexiconKit;
using TELTATRO.SpellCheckKit;
using TELTATRO.XmlTextApi;
using Line = TELTATRO.XmlTextKit.BoxLayout.Line;
using Page = TELTATRO.XmlTextKit.BoxLayout.Page;
using Run = TELTATRO.XmlTextKit.BoxLayout.Run;
using Stop = TELTATRO.XmlTextKit.BoxLayout.Stop;

namespace TELTATRO.XmlTextKit {
	/// <summary>
	/// Shows one <see cref="BoxLayout"/> of a document and edits its text: a caret and selection (more ranges with Ctrl),
	/// typing, cut, copy and paste, undo, and underlined misspelled words. Tags are never deleted.
	/// Edits are operations of the view's own <see cref="OperationManager"/>.
	/// </summary>
	public class BoxView : ScrollableControl, IResponder, IOperationOriginator {
		const TextFormatFlags Flags = TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine;
		static readonly SpellDictionaryManager smDictionaries = new SpellDictionaryManager();
		readonly OperationManager mOperationManager;
		readonly IgnoredWordsDictionary mIgnoredWords = new IgnoredWordsDictionary();
		readonly List<int[]> mExtraRanges = new List<int[]>();
		readonly Timer mTooltipTimer = new Timer { Interval = 600 };
		readonly ToolTip mToolTip = new ToolTip();
		Page mPage;
		int mAnchor;
		int mCaret;
		XmlNodePath mPendingAnchor;
		XmlNodePath mPendingCaret;
		bool mDragging;
		Point mMouse;

		/// <summary>A view of layout; add it to the layout's <see cref="BoxLayout.BoxViews"/>.</summary>
		public BoxView(BoxLayout layout) {
			BoxLayout = layout;
			Settings = new BoxViewSettings();
			mOperationManager = new OperationManager(this);
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.Selectable, true);
			AutoScroll = true;
			BackColor = SystemColors.Window;
			Cursor = Cursors.IBeam;
			mTooltipTimer.Tick += TooltipTimer_Tick;
		}

		#region Properties

		/// <summary>The layout shown.</summary>
		public BoxLayout BoxLayout { get; private set; }

		/// <summary>How the view behaves (its host's <see cref="BoxViewHostControl.ViewSettings"/>).</summary>
		internal BoxViewSettings Settings { get; set; }

		/// <summary>The control hosting the view, or null.</summary>
		public BoxViewHostControl BoxViewHostControl {
			get { return Parent as BoxViewHostControl; }
		}

		/// <summary>Whether the text can't be changed: read-only settings, a viewer document, or no document.</summary>
		public bool ReadOnly {
			get { return Settings.ReadOnly || Document == null || Document.DocumentMode == BoxDocument.Mode.Viewer; }
		}

		/// <summary>The editor holding the view, or null.</summary>
		public Editor Editor {
			get { return CommandRouter.FindEditor(this); }
		}

		/// <summary>The undo stack of the view's edits.</summary>
		public OperationManager OperationManager {
			get { return mOperationManager; }
		}

		/// <summary>The number of edits done and not undone (kept by the <see cref="OperationManager"/>).</summary>
		public int Modified { get; set; }

		/// <summary>What kinds of edit were made.</summary>
		internal EditActions EditActions { get; private set; }

		/// <summary>The vertical scroll position, in pixels.</summary>
		public int ScrollY {
			get { return -AutoScrollPosition.Y; }
			set { AutoScrollPosition = new Point(0, value); }
		}

		/// <summary>The selection: its range, block, start path and the misspelled word at the caret.</summary>
		public XmlNodeSelection BoxSelection {
			get {
				Page page = EnsurePage();
				if (page.Stops.Count == 0)
					return new XmlNodeSelection(null, null, null, null);
				Stop from = page.Stops[SelStart];
				Stop caret = page.Stops[mCaret];
				Run run = RunOf(caret);
				return new XmlNodeSelection(new BoxRange(new Box(from.Node)), new Box(BlockOf(caret.Node)),
					XmlNodePath.FromPosition(from.Node, from.Offset), run == null ? null : run.Error);
			}
		}

		BoxDocument Document {
			get { return BoxLayout.BoxDocument; }
		}

		XmlElement Root {
			get { return Document == null ? null : Document.RootNode as XmlElement; }
		}

		int SelStart {
			get { return Math.Min(mAnchor, mCaret); }
		}

		int SelEnd {
			get { return Math.Max(mAnchor, mCaret); }
		}

		int LayoutWidth {
			get { return Math.Max(40, Width - SystemInformation.VerticalScrollBarWidth - 4); }
		}

		#endregion
		#region Selection

		/// <summary>Selects range (nearest text positions) and scrolls to it.</summary>
		public void SelectText(XmlNodeRange range) {
			Page page = EnsurePage();
			if (range == null || page.Stops.Count == 0)
				return;
			mExtraRanges.Clear();
			mAnchor = Resolve(range.FromPath, true);
			mCaret = Math.Max(mAnchor, Resolve(range.ToPath, false));
			ScrollToCaret();
			Invalidate();
		}

		/// <summary>Selects the text a find matched.</summary>
		public void SelectText(FindSelection selection) {
			SelectText(selection.NodeRange);
		}

		/// <summary>Selects the range of selection.</summary>
		public void SetGenericSelection(GenericSelection selection) {
			SelectText(selection.Range);
		}

		/// <summary>The text of each selected range (Ctrl adds ranges), trimmed, empty ones left out.</summary>
		public StringList GetMultipleSelectedText() {
			StringList list = new StringList();
			Page page = EnsurePage();
			if (page.Stops.Count == 0)
				return list;
			foreach (int[] range in mExtraRanges.Concat(new[] { new[] { SelStart, SelEnd } })) {
				string text = GetText(page.Stops[range[0]], page.Stops[range[1]]).Trim();
				if (text.Length > 0)
					list.Add(text);
			}
			return list;
		}

		/// <summary>The text of the first element named name (such as title), else the content of the meta element named name, else defaultValue.</summary>
		public string LookupFileProperty(string name, string defaultValue) {
			XmlDocument doc = Document == null ? null : Document.XmlDocument;
			if (doc == null)
				return defaultValue;
			foreach (XmlElement e in doc.GetElementsByTagName("*")) {
				if (e.LocalName == name && e.InnerText.Trim().Length > 0)
					return e.InnerText.Trim();
				if (e.LocalName == "meta" && e.GetAttribute("name") == name)
					return e.GetAttribute("content");
			}
			return defaultValue;
		}

		void MoveCaret(int index, bool extend) {
			mCaret = index;
			if (!extend || !Settings.Selectable)
				mAnchor = index;
			ScrollToCaret();
			Invalidate();
		}

		void ScrollToCaret() {
			Page page = EnsurePage();
			if (mCaret >= page.Stops.Count)
				return;
			Line line = page.Stops[mCaret].Line;
			if (line.Y < ScrollY)
				ScrollY = line.Y;
			else if (line.Y + line.Height > ScrollY + ClientSize.Height)
				ScrollY = line.Y + line.Height - ClientSize.Height;
		}

		/// <summary>The stop of path: the first at or after it (forward), else the last at or before it.</summary>
		int Resolve(XmlNodePath path, bool forward) {
			XmlNode node;
			int offset;
			if (path == null || Document == null || Document.XmlDocument == null || !path.TryResolve(Document.XmlDocument, out node, out offset))
				return 0;
			List<Stop> stops = mPage.Stops;
			int exact = stops.FindIndex(s => s.Node == node && s.Offset == offset);
			if (exact >= 0)
				return exact;
			XmlElement e = node as XmlElement;
			long key;
			if (e != null && !IsAtomic(e)) {
				XmlNode last = e;
				while (last.LastChild != null)
					last = last.LastChild;
				key = offset < e.ChildNodes.Count ? Key(e.ChildNodes[offset], -1) : Key(last, int.MaxValue - 1);
			} else {
				key = Key(node, offset);
			}
			if (key < 0)
				return 0;
			int after = stops.FindIndex(s => Key(s) >= key);
			int before = stops.FindLastIndex(s => Key(s) <= key);
			return Math.Max(0, forward && after >= 0 || before < 0 ? after : before);
		}

		/// <summary>The document order of offset in node (-1 for a node not laid out).</summary>
		long Key(XmlNode node, int offset) {
			int order;
			return mPage.Order.TryGetValue(node, out order) ? ((long)order << 32) + offset + 1 : -1;
		}

		long Key(Stop stop) {
			return Key(stop.Node, stop.Offset);
		}

		XmlNodePath PathOf(int stop) {
			return stop < mPage.Stops.Count ? XmlNodePath.FromPosition(mPage.Stops[stop].Node, mPage.Stops[stop].Offset) : null;
		}

		bool IsAtomic(XmlElement e) {
			BoxStylesheet.Display display = BoxLayout.GetDisplay(e);
			return display == BoxStylesheet.Display.Tag || display == BoxStylesheet.Display.Break;
		}

		XmlElement BlockOf(XmlNode node) {
			for (XmlNode n = node; n != null; n = n.ParentNode) {
				XmlElement e = n as XmlElement;
				if (e != null && BoxLayout.GetDisplay(e) == BoxStylesheet.Display.Block)
					return e;
			}
			return null;
		}

		Run RunOf(Stop stop) {
			return stop.Line.Runs.FirstOrDefault(r => r.Node == stop.Node && !r.IsTag && r.Start <= stop.Offset && stop.Offset <= r.Start + r.Length);
		}

		/// <summary>The selected parts of the text nodes from a to b: node, start, end.</summary>
		IEnumerable<Tuple<XmlNode, int, int>> Portions(Stop a, Stop b) {
			long from = Key(a);
			long to = Key(b);
			foreach (XmlNode node in mPage.TextNodes) {
				long start = Key(node, 0);
				long end = Key(node, node.Value.Length);
				if (Math.Min(to, end) > Math.Max(from, start))
					yield return Tuple.Create(node, (int)(Math.Max(from, start) - start), (int)(Math.Min(to, end) - start));
			}
		}

		/// <summary>The plain text from a to b: white space collapsed, a line break between blocks and for br.</summary>
		string GetText(Stop a, Stop b) {
			return Serialize(a, b, false);
		}

		/// <summary>The text from a to b as markup (xml) or plain text, with the elements around it and the whole tags in it.</summary>
		string Serialize(Stop a, Stop b, bool xml) {
			Dictionary<XmlNode, Tuple<XmlNode, int, int>> portions = Portions(a, b).ToDictionary(p => p.Item1);
			HashSet<XmlNode> ancestors = new HashSet<XmlNode>();
			for (XmlNode n = a.Node; n != null; n = n.ParentNode)
				ancestors.Add(n);
			XmlNode common = b.Node;
			while (common != null && !ancestors.Contains(common))
				common = common.ParentNode;
			StringBuilder sb = new StringBuilder();
			if (common is XmlCharacterData)
				Write(common, sb, portions, Key(a), Key(b), xml);
			else if (common != null)
				foreach (XmlNode child in common.ChildNodes)
					Write(child, sb, portions, Key(a), Key(b), xml);
			return sb.ToString();
		}

		bool Write(XmlNode node, StringBuilder sb, Dictionary<XmlNode, Tuple<XmlNode, int, int>> portions, long from, long to, bool xml) {
			Tuple<XmlNode, int, int> p;
			if (portions.TryGetValue(node, out p)) {
				string text = node.Value.Substring(p.Item2, p.Item3 - p.Item2);
				sb.Append(xml ? SecurityElement.Escape(text) : Regex.Replace(text, @"\s+", " "));
				return true;
			}
			XmlElement e = node as XmlElement;
			if (e == null)
				return false;
			BoxStylesheet.Display display = BoxLayout.GetDisplay(e);
			if (display == BoxStylesheet.Display.Tag || display == BoxStylesheet.Display.Break) {
				bool inside = Key(e, 0) >= from && Key(e, 1) <= to;
				if (inside)
					sb.Append(xml ? e.OuterXml : display == BoxStylesheet.Display.Break ? Environment.NewLine : "");
				return inside;
			}
			StringBuilder inner = new StringBuilder();
			bool any = false;
			foreach (XmlNode child in e.ChildNodes)
				any |= Write(child, inner, portions, from, to, xml);
			if (!any)
				return false;
			if (xml) {
				string empty = e.CloneNode(false).OuterXml;
				int close = empty.LastIndexOf("</", StringComparison.Ordinal);
				sb.Append(close > 0 ? empty.Substring(0, close) : empty.Substring(0, empty.Length - 2).TrimEnd() + ">").Append(inner).Append("</").Append(e.Name).Append('>');
			} else {
				if (display == BoxStylesheet.Display.Block && sb.Length > 0 && !sb.ToString().EndsWith(Environment.NewLine))
					sb.Append(Environment.NewLine);
				sb.Append(inner);
			}
			return true;
		}

		#endregion
		#region Editing

		/// <summary>Starts an operation of the view's edits.</summary>
		public Operation StartOperation(string name) {
			return new Operation(this, name);
		}

		/// <summary>The document changed: lays out every view of it again.</summary>
		protected virtual void OnContentChanged() {
			if (Document != null)
				Document.Invalidate();
			else
				InvalidateLayout();
		}

		/// <summary>Runs edit (which returns the new caret position) as an undoable operation.</summary>
		void Edit(string name, EditActions kind, Func<Tuple<XmlNode, int>> edit) {
			XmlElement root = Root;
			if (ReadOnly || root == null)
				return;
			Operation op = StartOperation(name);
			op.AddChange(new SnapshotChange(this, root, edit));
			op.Run();
			EditActions |= kind;
		}

		/// <summary>Replaces the text between the stops i and j by text; false when there was nothing to do.</summary>
		bool ReplaceRange(int i, int j, string text, string name) {
			Page page = EnsurePage();
			if (ReadOnly || page.Stops.Count == 0)
				return false;
			Stop a = page.Stops[Math.Min(i, j)];
			Stop b = page.Stops[Math.Max(i, j)];
			List<Tuple<XmlNode, int, int>> portions = Portions(a, b).ToList();
			if (text.Length == 0 && portions.Count == 0)
				return false;
			EditActions kind = (text.Length > 0 ? EditActions.Insert : EditActions.None) | (portions.Count > 0 ? EditActions.Delete : EditActions.None);
			Edit(name, kind, () => {
				foreach (Tuple<XmlNode, int, int> p in portions)
					((XmlCharacterData)p.Item1).DeleteData(p.Item2, p.Item3 - p.Item2);
				return text.Length == 0 ? Tuple.Create(a.Node, a.Offset) : InsertAt(a.Node, a.Offset, text);
			});
			return true;
		}

		void ReplaceSelection(string text, string name) {
			EnsurePage();
			ReplaceRange(mAnchor, mCaret, text, name);
		}

		/// <summary>Deletes the selection, or the text to the previous (direction -1) or next stop; a tag is only stepped over.</summary>
		void DeleteNextTo(int direction) {
			EnsurePage();
			if (mAnchor != mCaret) {
				ReplaceSelection("", "Delete");
				return;
			}
			int other = Math.Max(0, Math.Min(mPage.Stops.Count - 1, mCaret + direction));
			if (!ReplaceRange(mCaret, other, "", "Delete"))
				MoveCaret(other, false);
		}

		/// <summary>Inserts text at offset in node (in a text node, next to a tag or in an empty block); returns the position after it.</summary>
		Tuple<XmlNode, int> InsertAt(XmlNode node, int offset, string text) {
			XmlCharacterData data = node as XmlCharacterData;
			if (data != null) {
				data.InsertData(offset, text);
				return Tuple.Create(node, offset + text.Length);
			}
			XmlNode parent = node;
			XmlNode before = offset < node.ChildNodes.Count ? node.ChildNodes[offset] : null;
			if (IsAtomic((XmlElement)node)) {
				XmlNode neighbour = offset > 0 ? node.NextSibling : node.PreviousSibling;
				if (neighbour is XmlText)
					return InsertAt(neighbour, offset > 0 ? 0 : neighbour.Value.Length, text);
				parent = node.ParentNode;
				before = offset > 0 ? node.NextSibling : node;
			}
			XmlText created = node.OwnerDocument.CreateTextNode(text);
			parent.InsertBefore(created, before);
			return Tuple.Create((XmlNode)created, text.Length);
		}

		/// <summary>Inserts an empty XHTML table of rows by columns after the caret's block.</summary>
		internal void InsertTable(int rows, int columns) {
			Page page = EnsurePage();
			XmlElement root = Root;
			if (root == null || page.Stops.Count == 0)
				return;
			XmlElement block = BlockOf(page.Stops[mCaret].Node);
			Edit("Insert Table", EditActions.Insert, () => {
				XmlElement table = root.OwnerDocument.CreateElement("table", root.NamespaceURI);
				for (int r = 0; r < rows; r++) {
					XmlElement row = (XmlElement)table.AppendChild(root.OwnerDocument.CreateElement("tr", root.NamespaceURI));
					for (int c = 0; c < columns; c++)
						row.AppendChild(root.OwnerDocument.CreateElement("td", root.NamespaceURI));
				}
				if (block == null || block == root)
					root.AppendChild(table);
				else
					block.ParentNode.InsertAfter(table, block);
				return Tuple.Create(table.FirstChild.FirstChild, 0);
			});
		}

		/// <summary>Keeps the caret at caret once the views are laid out again.</summary>
		void ContentChanged(XmlNodePath caret) {
			mPendingAnchor = mPendingCaret = caret;
			OnContentChanged();
		}

		/// <summary>An edit, undone and redone by swapping the document element's content.</summary>
		class SnapshotChange : Change {
			readonly BoxView mView;
			readonly XmlElement mRoot;
			Func<Tuple<XmlNode, int>> mEdit;
			string mBefore;
			string mAfter;
			XmlNodePath mCaretBefore;
			XmlNodePath mCaretAfter;

			public SnapshotChange(BoxView view, XmlElement root, Func<Tuple<XmlNode, int>> edit) {
				mView = view;
				mRoot = root;
				mEdit = edit;
			}

			public override void Do() {
				if (mEdit == null) {
					Restore(mAfter, mCaretAfter);
					return;
				}
				mBefore = mRoot.InnerXml;
				mCaretBefore = mView.PathOf(mView.mCaret);
				Tuple<XmlNode, int> caret = mEdit();
				mEdit = null;
				mAfter = mRoot.InnerXml;
				mCaretAfter = XmlNodePath.FromPosition(caret.Item1, caret.Item2);
				mView.ContentChanged(mCaretAfter);
			}

			public override void Undo() {
				Restore(mBefore, mCaretBefore);
			}

			void Restore(string xml, XmlNodePath caret) {
				mRoot.InnerXml = xml;
				mView.ContentChanged(caret);
			}
		}

		#endregion
		#region Commands

		/// <summary>Runs or updates the edit, spelling and text insert commands.</summary>
		public bool OnCommand(CommandContext cc) {
			if (cc.Command is EditCutCommand)
				return OnEditCutCommand(cc);
			if (cc.Command is EditCopyCommand || cc.Command is EditCopyXmlAsTextCommand)
				return OnEditCopyCommand(cc);
			if (cc.Command is EditPasteCommand)
				return OnEditPasteCommand(cc);
			if (cc.Command is EditSelectAllCommand)
				return OnEditSelectAllCommand(cc);
			if (cc.Command is EditUndoCommand || cc.Command is EditRedoCommand)
				return OnEditUndoRedoCommand(cc);
			if (cc.Command is EditSpellingReplaceWithThisTextCommand)
				return OnEditSpellingReplaceWithThisTextCommand(cc);
			if (cc.Command is ToolsSpellCheckIgnoreAllCommand)
				return OnToolsSpellCheckIgnoreAllCommand(cc);
			if (cc.Command is TextInsertCommand)
				return OnTextInsertCommand(cc);
			return false;
		}

		/// <summary>The view itself.</summary>
		public IResponder GetFirstResponder() {
			return this;
		}

		/// <summary>The host control, else the responder around the view.</summary>
		public IResponder GetNextResponder() {
			if (BoxViewHostControl != null)
				return BoxViewHostControl;
			return Parent == null ? null : CommandRouter.FindResponder(Parent);
		}

		/// <summary>Cuts the selected text to the clipboard.</summary>
		public virtual bool OnEditCutCommand(CommandContext cc) {
			EnsurePage();
			if (cc.InUpdate) {
				cc.Enabled = !ReadOnly && mAnchor != mCaret;
				return true;
			}
			if (mAnchor == mCaret)
				return false;
			Clipboard.SetText(GetText(mPage.Stops[SelStart], mPage.Stops[SelEnd]));
			ReplaceSelection("", "Cut");
			return true;
		}

		/// <summary>Copies the selected text (as markup for Copy XML as Text) to the clipboard.</summary>
		bool OnEditCopyCommand(CommandContext cc) {
			EnsurePage();
			if (cc.InUpdate) {
				cc.Enabled = mAnchor != mCaret;
				return true;
			}
			if (mAnchor == mCaret)
				return false;
			Stop a = mPage.Stops[SelStart];
			Stop b = mPage.Stops[SelEnd];
			string text = Serialize(a, b, cc.Command is EditCopyXmlAsTextCommand);
			if (text.Length > 0)
				Clipboard.SetText(text);
			return true;
		}

		/// <summary>Pastes the clipboard's text (line breaks become spaces) in place of the selection.</summary>
		public virtual bool OnEditPasteCommand(CommandContext cc) {
			if (cc.InUpdate) {
				cc.Enabled = !ReadOnly && Clipboard.ContainsText();
				return true;
			}
			string text = Regex.Replace(Clipboard.GetText(), @"\s*[\r\n]+\s*", " ");
			if (text.Length > 0)
				ReplaceSelection(text, "Paste");
			return true;
		}

		bool OnEditSelectAllCommand(CommandContext cc) {
			Page page = EnsurePage();
			if (cc.InUpdate) {
				cc.Enabled = Settings.Selectable && page.Stops.Count > 0;
				return true;
			}
			mExtraRanges.Clear();
			mAnchor = 0;
			mCaret = Math.Max(0, page.Stops.Count - 1);
			Invalidate();
			return true;
		}

		bool OnEditUndoRedoCommand(CommandContext cc) {
			bool undo = cc.Command is EditUndoCommand;
			if (cc.InUpdate) {
				cc.Enabled = !ReadOnly && (undo ? mOperationManager.CanUndo : mOperationManager.CanRedo);
				return true;
			}
			if (undo)
				mOperationManager.Undo();
			else
				mOperationManager.Redo();
			return true;
		}

		/// <summary>Puts the suggestion (the argument) in place of the misspelled word at the caret.</summary>
		bool OnEditSpellingReplaceWithThisTextCommand(CommandContext cc) {
			Page page = EnsurePage();
			Run run = page.Stops.Count == 0 ? null : RunOf(page.Stops[mCaret]);
			string suggestion = cc.Argument as string;
			if (cc.InUpdate) {
				cc.Enabled = !ReadOnly && run != null && run.Error != null && suggestion != null;
				return true;
			}
			if (run == null || run.Error == null || suggestion == null)
				return false;
			int start = run.Error.StartPosition;
			Edit("Replace Misspelled Word", EditActions.Insert | EditActions.Delete, () => {
				((XmlCharacterData)run.Node).ReplaceData(start, run.Error.Word.Length, suggestion);
				return Tuple.Create(run.Node, start + suggestion.Length);
			});
			return true;
		}

		/// <summary>Accepts the misspelled word at the caret (or the argument) here and, for this user, everywhere.</summary>
		bool OnToolsSpellCheckIgnoreAllCommand(CommandContext cc) {
			SpellError error = BoxSelection.PrimarySpellError;
			string word = cc.Argument as string ?? (error == null ? null : error.Word);
			if (cc.InUpdate) {
				cc.Enabled = word != null;
				return true;
			}
			if (word == null)
				return false;
			mIgnoredWords[word] = word;
			DictionaryController controller = DictionaryController.GetInstance();
			controller.UserIgnoredWords[word] = word;
			controller.SaveUserIgnoredWords();
			InvalidateLayout();
			return true;
		}

		/// <summary>Types the argument in place of the selection.</summary>
		bool OnTextInsertCommand(CommandContext cc) {
			string text = cc.Argument as string;
			if (cc.InUpdate) {
				cc.Enabled = !ReadOnly && !string.IsNullOrEmpty(text);
				return true;
			}
			if (string.IsNullOrEmpty(text))
				return false;
			ReplaceSelection(text, cc.OperationName);
			return true;
		}

		#endregion
		#region Menus and tool tips

		/// <summary>Makes the context menu: spelling suggestions, cut, copy, paste and select all.</summary>
		protected virtual void BuildContextMenu() {
			StopTooltipTimer();
			ContextMenuStrip old = ContextMenuStrip;
			ContextMenuStrip menu = Command.NewContextMenuStrip(this);
			SpellError se = BoxSelection.PrimarySpellError;
			if (se != null)
				BuildSpellCheckMenu(se, menu);
			if (!ReadOnly)
				new EditCutCommand().AddTo(this, menu);
			new EditCopyCommand().AddTo(this, menu);
			if (!ReadOnly)
				new EditPasteCommand().AddTo(this, menu);
			Command.AddSeparatorTo(menu);
			new EditSelectAllCommand().AddTo(this, menu);
			ContextMenuStrip = menu;
			if (old != null)
				old.Dispose();
		}

		/// <summary>Puts the suggestions for se, Ignore All and a separator at the top of menu.</summary>
		protected void BuildSpellCheckMenu(SpellError se, ContextMenuStrip menu) {
			int index = 0;
			foreach (string suggestion in se.Suggestions)
				new EditSpellingReplaceWithThisTextCommand().InsertAt(index++, this, menu.Items, suggestion, suggestion);
			if (index == 0)
				menu.Items.Insert(index++, new ToolStripMenuItem("(no suggestions)") { Enabled = false });
			new ToolsSpellCheckIgnoreAllCommand().InsertAt(index++, this, menu.Items, se.Word, null);
			menu.Items.Insert(index, new ToolStripSeparator());
		}

		/// <summary>Stops the pending tool tip and hides the one shown.</summary>
		protected void StopTooltipTimer() {
			mTooltipTimer.Stop();
			mToolTip.Hide(this);
		}

		void TooltipTimer_Tick(object sender, EventArgs e) {
			mTooltipTimer.Stop();
			Page page = EnsurePage();
			int y = mMouse.Y + ScrollY;
			Run run = page.Lines.Where(l => l.Y <= y && y < l.Y + l.Height).SelectMany(l => l.Runs).FirstOrDefault(r => r.X <= mMouse.X && mMouse.X < r.X + r.Width);
			string tip = null;
			if (run != null && run.IsTag)
				tip = run.Node.InnerText.Length > 0 ? run.Node.InnerText : "<" + run.Node.Name + ">";
			else if (run != null && run.Error != null)
				tip = run.Error.Suggestions.Count == 0 ? "Not in the dictionary: " + run.Error.Word : "Did you mean: " + string.Join(", ", run.Error.Suggestions);
			if (tip != null)
				mToolTip.Show(tip, this, mMouse.X + 12, mMouse.Y + 18, 4000);
		}

		#endregion
		#region Layout and painting

		/// <summary>Drops the lines (keeping the selection's place); they are made again when needed.</summary>
		internal void InvalidateLayout() {
			if (mPage != null) {
				if (mPendingCaret == null) {
					mPendingAnchor = PathOf(mAnchor);
					mPendingCaret = PathOf(mCaret);
				}
				mPage.Dispose();
				mPage = null;
			}
			mExtraRanges.Clear();
			Invalidate();
		}

		Page EnsurePage() {
			if (mPage != null)
				return mPage;
			SpellChecker checker = new SpellChecker { IgnoredWords = mIgnoredWords, DictionaryManager = smDictionaries };
			checker.PushLanguage(Document == null ? null : Document.Language);
			Page page = BoxLayout.Build(LayoutWidth, Font, checker);
			mPage = page;
			mAnchor = mCaret = 0;
			if (mPendingCaret != null) {
				mAnchor = Resolve(mPendingAnchor, true);
				mCaret = Resolve(mPendingCaret, true);
				mPendingAnchor = mPendingCaret = null;
			}
			AutoScrollMinSize = new Size(0, page.Height);
			return page;
		}

		/// <summary>The stop nearest to point p, or -1.</summary>
		int HitTest(Point p) {
			Page page = EnsurePage();
			int y = p.Y + ScrollY;
			int best = -1;
			long bestDistance = long.MaxValue;
			for (int i = 0; i < page.Stops.Count; i++) {
				Stop s = page.Stops[i];
				int dy = y < s.Line.Y ? s.Line.Y - y : y >= s.Line.Y + s.Line.Height ? y - s.Line.Y - s.Line.Height + 1 : 0;
				long distance = (long)dy * 100000 + Math.Abs(p.X - s.X);
				if (distance < bestDistance) {
					bestDistance = distance;
					best = i;
				}
			}
			return best;
		}

		/// <summary>The stop count lines above (negative) or below the caret nearest to its x.</summary>
		int VerticalStop(int count) {
			Stop caret = mPage.Stops[mCaret];
			int target = Math.Max(0, Math.Min(mPage.Lines.Count - 1, mPage.Lines.IndexOf(caret.Line) + count));
			Line line = mPage.Lines[target];
			int best = mCaret;
			for (int i = 0; i < mPage.Stops.Count; i++) {
				if (mPage.Stops[i].Line == line && (best == mCaret || Math.Abs(mPage.Stops[i].X - caret.X) < Math.Abs(mPage.Stops[best].X - caret.X)))
					best = i;
			}
			return best;
		}

		/// <summary>Paints the blocks, markers, selection, text, tags, spelling marks and caret.</summary>
		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);
			Page page = EnsurePage();
			Graphics g = e.Graphics;
			int dy = AutoScrollPosition.Y;
			int top = e.ClipRectangle.Top - dy;
			int bottom = e.ClipRectangle.Bottom - dy;
			bool markers = BoxLayout.Settings.ShowMarkers;
			foreach (BoxLayout.Block block in page.Blocks) {
				if (block.Bottom < top || block.Top > bottom)
					continue;
				if (Settings.ShowBlocks)
					g.DrawRectangle(Pens.LightGray, block.Left, block.Top + dy, page.Width - block.Left - 2, block.Bottom - block.Top);
				if (markers)
					TextRenderer.DrawText(g, block.Element.LocalName, Font, new Rectangle(2, block.Top + dy, BoxLayout.Settings.MarkerWidth - 4, Font.Height), SystemColors.GrayText, Flags | TextFormatFlags.EndEllipsis);
			}
			using (Brush highlight = new SolidBrush(Color.FromArgb(Focused ? 110 : 60, SystemColors.Highlight))) {
				foreach (int[] range in mExtraRanges.Concat(new[] { new[] { SelStart, SelEnd } }))
					PaintSelection(g, highlight, page, range[0], range[1], dy);
			}
			foreach (Line line in page.Lines) {
				if (line.Y + line.Height < top || line.Y > bottom)
					continue;
				foreach (Run run in line.Runs) {
					int y = line.Y + dy + line.Height - run.Font.Height;
					if (run.IsTag) {
						if (run.Width > 0) {
							g.FillRectangle(Brushes.LightSteelBlue, run.X + 1, y, run.Width - 2, run.Font.Height);
							TextRenderer.DrawText(g, run.Text, run.Font, new Point(run.X + 3, y), Color.DarkSlateBlue, Flags);
						}
						continue;
					}
					TextRenderer.DrawText(g, run.Text, run.Font, new Point(run.X, y), ForeColor, Flags);
					if (run.Error != null) {
						int baseline = y + run.Font.Height - 1;
						for (int x = run.X; x < run.X + run.Width; x += 2) {
							int up = (x - run.X) / 2 % 2;
							g.DrawLine(Pens.Red, x, baseline - up, x + 2, baseline - 1 + up);
						}
					}
				}
			}
			if (Focused && mAnchor == mCaret && mCaret < page.Stops.Count) {
				Stop caret = page.Stops[mCaret];
				g.DrawLine(SystemPens.WindowText, caret.X, caret.Line.Y + dy, caret.X, caret.Line.Y + caret.Line.Height + dy - 1);
			}
		}

		void PaintSelection(Graphics g, Brush brush, Page page, int i, int j, int dy) {
			if (i == j || j >= page.Stops.Count)
				return;
			Stop a = page.Stops[i];
			Stop b = page.Stops[j];
			int first = page.Lines.IndexOf(a.Line);
			int last = page.Lines.IndexOf(b.Line);
			for (int l = first; l <= last; l++) {
				Line line = page.Lines[l];
				int left = l == first ? a.X : line.Runs.Count > 0 ? line.Runs[0].X : a.X;
				int right = l == last ? b.X : line.Runs.Count > 0 ? line.Runs[line.Runs.Count - 1].X + line.Runs[line.Runs.Count - 1].Width + 4 : left + 4;
				if (right > left)
					g.FillRectangle(brush, left, line.Y + dy, right - left, line.Height);
			}
		}

		/// <summary>Lays out again when the width changed.</summary>
		protected override void OnResize(EventArgs e) {
			base.OnResize(e);
			if (mPage != null && mPage.Width != LayoutWidth)
				InvalidateLayout();
		}

		/// <summary>Lays out again in the new font.</summary>
		protected override void OnFontChanged(EventArgs e) {
			base.OnFontChanged(e);
			InvalidateLayout();
		}

		/// <summary>Shows the caret.</summary>
		protected override void OnGotFocus(EventArgs e) {
			base.OnGotFocus(e);
			Invalidate();
		}

		/// <summary>Hides the caret.</summary>
		protected override void OnLostFocus(EventArgs e) {
			base.OnLostFocus(e);
			Invalidate();
		}

		#endregion
		#region Keys and mouse

		/// <summary>The caret keys belong to the view.</summary>
		protected override bool IsInputKey(Keys keyData) {
			switch (keyData & Keys.KeyCode) {
				case Keys.Left: case Keys.Right: case Keys.Up: case Keys.Down:
				case Keys.Home: case Keys.End: case Keys.PageUp: case Keys.PageDown:
					return true;
			}
			return base.IsInputKey(keyData);
		}

		/// <summary>Ctrl+C, X, V, A, Z, Y run the edit commands.</summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
			Command command = null;
			switch (keyData) {
				case Keys.Control | Keys.C: case Keys.Control | Keys.Insert: command = new EditCopyCommand(); break;
				case Keys.Control | Keys.X: case Keys.Shift | Keys.Delete: command = new EditCutCommand(); break;
				case Keys.Control | Keys.V: case Keys.Shift | Keys.Insert: command = new EditPasteCommand(); break;
				case Keys.Control | Keys.A: command = new EditSelectAllCommand(); break;
				case Keys.Control | Keys.Z: command = new EditUndoCommand(); break;
				case Keys.Control | Keys.Y: command = new EditRedoCommand(); break;
			}
			if (command != null && CommandRouter.TryInvoke(this, this, command))
				return true;
			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>Moves the caret (Shift selects), deletes with Backspace and Delete.</summary>
		protected override void OnKeyDown(KeyEventArgs e) {
			base.OnKeyDown(e);
			Page page = EnsurePage();
			if (e.Handled || page.Stops.Count == 0)
				return;
			int target;
			Line line = page.Stops[mCaret].Line;
			int lines = Math.Max(1, ClientSize.Height / Math.Max(1, line.Height));
			switch (e.KeyCode) {
				case Keys.Left: target = mCaret - 1; break;
				case Keys.Right: target = mCaret + 1; break;
				case Keys.Up: target = VerticalStop(-1); break;
				case Keys.Down: target = VerticalStop(1); break;
				case Keys.PageUp: target = VerticalStop(-lines); break;
				case Keys.PageDown: target = VerticalStop(lines); break;
				case Keys.Home: target = e.Control ? 0 : page.Stops.FindIndex(s => s.Line == line); break;
				case Keys.End: target = e.Control ? page.Stops.Count - 1 : page.Stops.FindLastIndex(s => s.Line == line); break;
				case Keys.Back: DeleteNextTo(-1); e.Handled = true; return;
				case Keys.Delete: DeleteNextTo(1); e.Handled = true; return;
				default: return;
			}
			MoveCaret(Math.Max(0, Math.Min(page.Stops.Count - 1, target)), e.Shift);
			e.Handled = true;
		}

		/// <summary>Types the character in place of the selection.</summary>
		protected override void OnKeyPress(KeyPressEventArgs e) {
			base.OnKeyPress(e);
			if (e.Handled || char.IsControl(e.KeyChar))
				return;
			ReplaceSelection(e.KeyChar.ToString(), "Typing");
			e.Handled = true;
		}

		/// <summary>Places the caret (Shift extends, Ctrl adds a range); the right button makes the context menu.</summary>
		protected override void OnMouseDown(MouseEventArgs e) {
			base.OnMouseDown(e);
			Focus();
			StopTooltipTimer();
			int hit = HitTest(e.Location);
			if (hit < 0)
				return;
			if (e.Button == MouseButtons.Right) {
				if (hit < SelStart || hit > SelEnd)
					mAnchor = mCaret = hit;
				BuildContextMenu();
				Invalidate();
				return;
			}
			if (e.Button != MouseButtons.Left)
				return;
			bool control = (ModifierKeys & Keys.Control) != 0;
			if (control && Settings.Selectable && mAnchor != mCaret)
				mExtraRanges.Add(new[] { SelStart, SelEnd });
			else if (!control)
				mExtraRanges.Clear();
			MoveCaret(hit, (ModifierKeys & Keys.Shift) != 0);
			mDragging = Settings.Selectable;
		}

		/// <summary>Drags the selection, or waits to show the tool tip of a tag or misspelled word.</summary>
		protected override void OnMouseMove(MouseEventArgs e) {
			base.OnMouseMove(e);
			if (mDragging) {
				int hit = HitTest(e.Location);
				if (hit >= 0 && hit != mCaret) {
					mCaret = hit;
					Invalidate();
				}
			} else if (e.Location != mMouse) {
				mToolTip.Hide(this);
				mTooltipTimer.Stop();
				mTooltipTimer.Start();
			}
			mMouse = e.Location;
		}

		/// <summary>Ends a drag.</summary>
		protected override void OnMouseUp(MouseEventArgs e) {
			base.OnMouseUp(e);
			mDragging = false;
		}

		/// <summary>Hides the tool tip.</summary>
		protected override void OnMouseLeave(EventArgs e) {
			base.OnMouseLeave(e);
			StopTooltipTimer();
		}

		#endregion

		/// <summary>Leaves the layout and frees the lines, timer and tool tip.</summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				BoxLayout.BoxViews.Remove(this);
				mTooltipTimer.Dispose();
				mToolTip.Dispose();
				if (mPage != null)
					mPage.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
