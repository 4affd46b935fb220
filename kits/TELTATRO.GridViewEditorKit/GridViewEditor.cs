using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.XmlKit;

namespace TELTATRO.GridViewEditorKit {
	/// <summary>
	/// An editor showing the child elements of <see cref="RootDataElement"/> (of the document, or of the search result of
	/// its database) as rows of a <see cref="GridViewPaneView"/>, a column for each attribute (or child element) of them.
	/// Cell edits, new rows and deleted rows are undoable operations.
	/// </summary>
	public abstract class GridViewEditor : Editor {
		readonly List<XmlNode> mRows = new List<XmlNode>();

		/// <summary>An empty grid editor.</summary>
		protected GridViewEditor() {
			OperationManager.AfterDo += (s, e) => OnAfterDoOperation(e.Operation);
			OperationManager.AfterRedo += (s, e) => OnAfterDoOperation(e.Operation);
			OperationManager.AfterUndo += (s, e) => OnAfterUndoOperation(e.Operation);
		}

		#region Properties

		/// <summary>The grid.</summary>
		public GridViewPaneView GridView { get; private set; }

		/// <summary>The nodes of the rows, in document order.</summary>
		public List<XmlNode> Rows {
			get { return mRows; }
		}

		/// <summary>Above 0 while rows are loaded or set: cell changes are not operations then.</summary>
		public int Loading { get; protected set; }

		/// <summary>Whether cells can be pasted into.</summary>
		public bool CanPaste { get; set; }

		/// <summary>Whether the Delete command deletes the selected rows.</summary>
		public bool CanDelete { get; set; }

		/// <summary>Whether deleted rows stay in the document, marked Deleted, instead of being taken out.</summary>
		public bool MarkDeleted { get; set; }

		/// <summary>Whether the editor answers the properties command.</summary>
		public virtual bool CanRunProperties {
			get { return true; }
		}

		/// <summary>The database searched for the rows, or null.</summary>
		public IDatabaseWrapper DatabaseWrapper { get; set; }

		/// <summary>Whether the editor disposes <see cref="DatabaseWrapper"/>.</summary>
		public bool OwnsDatabaseWrapper { get; set; }

		/// <summary>The last search result of the database, or null.</summary>
		public XmlDocument DatabaseDocument { get; set; }

		/// <summary>The number of entries the last search found.</summary>
		public int SearchResultCount { get; set; }

		/// <summary>The number of entries the last search matched in all.</summary>
		public int SearchResultFullCount { get; set; }

		/// <summary>The element whose child elements are the rows: that of the search result, else of the document.</summary>
		public virtual XmlNode RootDataElement {
			get {
				XmlDocument doc = DatabaseDocument ?? Document;
				return doc == null ? null : doc.DocumentElement;
			}
		}

		#endregion
		#region Window

		/// <summary>Builds the window and the grid in the editor body.</summary>
		public override void Init() {
			base.Init();
			if (IsWorker)
				return;
			GridView = CreateGridView();
			GridView.Editor = this;
			GridView.Dock = DockStyle.Fill;
			LoadColumns(GridView);
			EditorBody.Controls.Add(GridView);
		}

		/// <summary>The grid: the base creates a plain one.</summary>
		protected virtual GridViewPaneView CreateGridView() {
			return new GridViewPaneView();
		}

		/// <summary>Adds the columns, named after the attributes they show.</summary>
		protected abstract void LoadColumns(GridViewPaneView view);

		/// <summary>Adds the last column, which takes the free width.</summary>
		protected void LoadFillerColumn(GridViewPaneView view) {
			view.AddFillerColumn();
		}

		/// <summary>Disposes the database when the editor owns it.</summary>
		protected override void Dispose(bool disposing) {
			if (disposing && OwnsDatabaseWrapper && DatabaseWrapper != null) {
				DatabaseWrapper.Dispose();
				DatabaseWrapper = null;
			}
			base.Dispose(disposing);
		}

		#endregion
		#region Loading

		/// <summary>Searches and shows the rows once the document was read.</summary>
		protected override void OnOpened() {
			SearchAndLoad();
			base.OnOpened();
		}

		/// <summary>Searches again and shows the result; the changes not saved are dropped.</summary>
		public void SearchAndLoad() {
			Search();
			LoadData();
			OperationManager.Clear();
			Modified = 0;
			UpdateUI();
		}

		/// <summary>Searches the database for the rows (see <see cref="DatabaseDocument"/>): the base has none to search.</summary>
		protected virtual void Search() {
		}

		/// <summary>Shows the rows of <see cref="RootDataElement"/>.</summary>
		protected override void LoadData() {
			LoadData(RootDataElement);
		}

		/// <summary>Shows a row for each child element of root not marked Deleted.</summary>
		protected virtual void LoadData(XmlNode root) {
			if (GridView == null)
				return;
			Loading++;
			try {
				GridView.Rows.Clear();
				mRows.Clear();
				if (root == null)
					return;
				foreach (XmlNode node in root.ChildNodes)
					if (node is XmlElement && !XmlNodeWrapper.GetAttributeBool(node, "Deleted", false))
						InsertRow(mRows.Count, node);
			} finally {
				Loading--;
			}
		}

		/// <summary>Fills row with the columns of node.</summary>
		protected virtual void LoadNode(XmlNode node, DataGridViewRow row) {
			foreach (DataGridViewColumn c in GridView.Columns)
				if (c.AutoSizeMode != DataGridViewAutoSizeColumnMode.Fill)
					row.Cells[c.Index].Value = GetDisplayColumn(node, c.Name);
		}

		/// <summary>The node of row index.</summary>
		public XmlNode GetNodeAt(int index) {
			return mRows[index];
		}

		/// <summary>Shows node as row index.</summary>
		internal void InsertRow(int index, XmlNode node) {
			mRows.Insert(index, node);
			Loading++;
			try {
				int at = System.Math.Min(index, GridView.Rows.Count);
				GridView.Rows.Insert(at, 1);
				DataGridViewRow row = GridView.Rows[at];
				row.Tag = node;
				LoadNode(node, row);
			} finally {
				Loading--;
			}
		}

		/// <summary>Takes the row of node out.</summary>
		internal void RemoveRow(XmlNode node) {
			mRows.Remove(node);
			DataGridViewRow row = GridView.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.Tag == node);
			if (row != null)
				GridView.Rows.Remove(row);
		}

		#endregion
		#region Columns

		/// <summary>Whether the column attribute of root is a child element of it rather than an attribute: the base has none.</summary>
		public virtual bool IsChildNodeAttribute(XmlNode root, string attribute) {
			return false;
		}

		/// <summary>The value of the column attribute of the row node root.</summary>
		public virtual object GetColumn(XmlNode root, string attribute) {
			if (IsChildNodeAttribute(root, attribute)) {
				XmlNode child = XmlNodeWrapper.LookupChild(root, attribute);
				return child == null ? null : child.InnerText;
			}
			return XmlNodeWrapper.GetAttributeString(root, attribute, null);
		}

		/// <summary>The value shown in the column attribute for root: the base shows <see cref="GetColumn"/>.</summary>
		public virtual object GetDisplayColumn(XmlNode root, string attribute) {
			return GetColumn(root, attribute);
		}

		/// <summary>Sets the column attribute of the row node root (null removes an attribute).</summary>
		public virtual void SetColumn(XmlNode root, string attribute, string value) {
			if (IsChildNodeAttribute(root, attribute))
				XmlNodeWrapper.AquireChild(root, attribute).InnerText = value ?? "";
			else if (value == null)
				XmlNodeWrapper.RemoveAttribute(root, attribute);
			else
				XmlNodeWrapper.SetAttributeString(root, attribute, value);
		}

		/// <summary>Sets the column attribute (at rootpath) of row index to value; returns what the cell shows.</summary>
		protected virtual object SetRowColumn(int index, string attribute, PropertyPath rootpath, object value) {
			XmlNode node = GetNodeAt(index);
			SetColumn(node, attribute, value == null ? null : value.ToString());
			return GetDisplayColumn(node, attribute);
		}

		/// <summary>Sets the column attribute of the row of node to value as an undoable operation (oldValue being the value it had).</summary>
		public void RunSetOperation(XmlNode node, string attribute, object value, object oldValue) {
			Operation op = StartOperation("Set " + attribute);
			op.AddChange(new GridViewSetChange(this, node, attribute, value, oldValue));
			op.TryRunWithUI();
		}

		/// <summary>Sets the column attribute of the row of node to value, in the node and in the grid.</summary>
		internal void SetRow(XmlNode node, string attribute, object value) {
			int index = mRows.IndexOf(node);
			Loading++;
			try {
				object shown = SetRowColumn(index, attribute, new PropertyPath("attribute", attribute), value);
				int row = GridView.SourceIndex2DisplayIndex(index);
				if (row >= 0)
					GridView[attribute, row].Value = shown;
			} finally {
				Loading--;
			}
		}

		/// <summary>The XML of a new row, or null when rows can't be added.</summary>
		public virtual string CreateNewItemSource() {
			return null;
		}

		#endregion
		#region Operations

		/// <summary>Called after an operation was done or redone: updates the title and commands.</summary>
		public virtual void OnAfterDoOperation(Operation op) {
			UpdateUI();
		}

		/// <summary>Called after an operation was undone: updates the title and commands.</summary>
		public virtual void OnAfterUndoOperation(Operation op) {
			UpdateUI();
		}

		#endregion
		#region Commands

		/// <summary>Answers new and delete rows, the search filter and count, and the properties command when allowed.</summary>
		public override bool OnCommand(CommandContext cc) {
			if (cc.Command is EditNewCommand)
				return OnEditNewCommand(cc);
			if (cc.Command is EditDeleteCommand && CanDelete)
				return OnEditDeleteCommand(cc);
			if (cc.Command is ViewSearchFilterCommand)
				return OnViewSearchFilterCommand(cc);
			if (cc.Command is ViewSearchViewCountCommand)
				return OnViewSearchViewCountCommand(cc);
			if (cc.Command is EditPropertiesCommand && !CanRunProperties)
				return false;
			return base.OnCommand(cc);
		}

		/// <summary>Adds a row made from <see cref="CreateNewItemSource"/>.</summary>
		protected virtual bool OnEditNewCommand(CommandContext cc) {
			XmlNode root = RootDataElement;
			string source = root == null || ReadOnly ? null : CreateNewItemSource();
			if (cc.InUpdate) {
				cc.Enabled = source != null;
				return true;
			}
			if (source == null)
				return true;
			XmlDocumentFragment fragment = root.OwnerDocument.CreateDocumentFragment();
			fragment.InnerXml = source;
			XmlNode node = fragment.RemoveChild(fragment.FirstChild);
			Operation op = StartOperation("New");
			op.AddChange(new GridViewRowChange(this, node, root, true));
			if (op.TryRunWithUI()) {
				int row = GridView.SourceIndex2DisplayIndex(mRows.IndexOf(node));
				GridView.ClearSelection();
				GridView.Rows[row].Selected = true;
			}
			return true;
		}

		/// <summary>Deletes the selected rows.</summary>
		protected virtual bool OnEditDeleteCommand(CommandContext cc) {
			List<XmlNode> nodes = GridView == null ? new List<XmlNode>() : GridView.Selection.Rows.OfType<XmlNode>().ToList();
			if (cc.InUpdate) {
				cc.Enabled = !ReadOnly && nodes.Count > 0;
				return true;
			}
			Operation op = StartOperation("Delete");
			foreach (XmlNode node in nodes)
				op.AddChange(new GridViewRowChange(this, node, node.ParentNode, false));
			op.TryRunWithUI();
			return true;
		}

		/// <summary>Shows the entries matching a filter (* and ? wildcards), kept in the settings with the last ones used.</summary>
		protected virtual bool OnViewSearchFilterCommand(CommandContext cc) {
			if (cc.InUpdate) {
				cc.Enabled = DatabaseWrapper != null;
				if (cc.LoadNewItems)
					using (Registry r = new Registry(Registry, "SearchFilters"))
						cc.Items = r.GetStringList().Select(f => new DialogItem(f)).ToList();
				cc.Value = Registry.GetString("Filter", "*");
				return true;
			}
			string filter = cc.Argument as string;
			if (string.IsNullOrEmpty(filter))
				filter = "*";
			DialogResult save = SaveBeforeClose();
			if (save == DialogResult.Cancel || (save == DialogResult.Yes && !Save())) {
				cc.Aborted = true;
				return true;
			}
			Registry.Set("Filter", filter);
			using (Registry r = new Registry(Registry, "SearchFilters")) {
				StringList filters = r.GetStringList();
				filters.Remove(filter);
				filters.Insert(0, filter);
				while (filters.Count > 10)
					filters.RemoveAt(filters.Count - 1);
				r.SetList(filters);
			}
			SearchAndLoad();
			return true;
		}

		/// <summary>Shows how many entries are shown of those found.</summary>
		protected virtual bool OnViewSearchViewCountCommand(CommandContext cc) {
			if (!cc.InUpdate)
				return true;
			cc.Enabled = false;
			cc.Caption = string.Format("{0} of {1}", GridView == null ? 0 : GridView.RowCount, SearchResultCount);
			return true;
		}

		#endregion
	}
}
