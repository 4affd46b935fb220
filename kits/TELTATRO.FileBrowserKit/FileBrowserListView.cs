using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.FileBrowserApi;

namespace TELTATRO.FileBrowserKit {
	/// <summary>
	/// The file list of a <see cref="FileBrowser"/>: one row per file, with the browser's columns, sorted by a clicked column.
	/// </summary>
	public class FileBrowserListView : ListView {
		int mSortColumn = -1;
		bool mSortDescending;

		/// <summary>An empty list.</summary>
		public FileBrowserListView() {
			View = View.Details;
			FullRowSelect = true;
			HideSelection = false;
			AllowColumnReorder = true;
			ShowItemToolTips = true;
			AllowDrop = true;
		}

		#region Properties

		/// <summary>The browser the list belongs to.</summary>
		public FileBrowser FileBrowser { get; internal set; }

		/// <summary>The selected nodes, the focused one primary.</summary>
		public Selection Selection {
			get {
				FileBrowserListViewItem focused = FocusedItem as FileBrowserListViewItem;
				return new Selection(SelectedItems.OfType<FileBrowserListViewItem>().Select(i => i.Node).Where(n => n != null),
					focused != null && focused.Selected ? focused.Node : null);
			}
		}

		/// <summary>The primary selected node, or null.</summary>
		public FileBrowserNode SelectedFileBrowserNode {
			get { return Selection.PrimaryNode; }
		}

		#endregion
		#region Loading

		/// <summary>Lists the files: those of the folder selected in the tree, else all files below the browsed folder.</summary>
		public virtual void LoadFiles() {
			PersistentSelection selection = new PersistentSelection(Selection.Nodes);
			BeginUpdate();
			Items.Clear();
			List<ListViewItem> items = new List<ListViewItem>();
			foreach (FileBrowserNode n in FileBrowser.CollectListedNodes()) {
				FileBrowserListViewItem item = new FileBrowserListViewItem { Tag = n, Text = n.Text };
				n.ListViewItem = item;
				InitItem(item);
				items.Add(item);
			}
			Items.AddRange(items.ToArray());
			EndUpdate();
			SetSelection(selection);
		}

		/// <summary>Fills the columns of item from its node's properties.</summary>
		protected void InitItem(FileBrowserListViewItem item) {
			FileBrowserNode node = item.Node;
			while (item.SubItems.Count > 1)
				item.SubItems.RemoveAt(1);
			for (int i = 1; i < Columns.Count; i++) {
				object value = node.TryGetProperty(new PropertyPath("prop", Columns[i].Name), null);
				item.SubItems.Add(new ListViewItem.ListViewSubItem(item, Format(value)) { Tag = value });
			}
			item.ImageKey = node.ImageKey;
			item.ToolTipText = node.Url.ToUIString();
		}

		/// <summary>Fills the columns of item again.</summary>
		internal void UpdateItem(FileBrowserListViewItem item) {
			InitItem(item);
		}

		static string Format(object value) {
			if (value == null)
				return "";
			if (value is DateTime)
				return ((DateTime)value).ToString("g");
			return value.ToString();
		}

		/// <summary>Makes the columns of the browser's <see cref="FileBrowser.ShownColumns"/>, with their stored widths.</summary>
		public virtual void LoadColumns() {
			BeginUpdate();
			Columns.Clear();
			using (Registry r = new Registry(FileBrowser.Registry, "Columns"))
				foreach (FileBrowserColumnList.Column c in FileBrowser.ShownColumns)
					Columns.Add(new ColumnHeader { Name = c.Key, Text = c.Title, Width = r.GetInt(c.Key, c.Width), Tag = c });
			EndUpdate();
			ApplySort();
		}

		#endregion
		#region Settings

		/// <summary>Restores the sort order stored below parentReg.</summary>
		public virtual void LoadSettings(Registry parentReg) {
			mSortColumn = parentReg.GetInt("SortColumn", -1);
			mSortDescending = parentReg.GetBool("SortDescending", false);
			ApplySort();
		}

		/// <summary>Stores the column widths and the sort order below parentReg.</summary>
		public virtual void SaveSettings(Registry parentReg) {
			using (Registry r = new Registry(parentReg, "Columns"))
				foreach (ColumnHeader h in Columns)
					r.Set(h.Name, h.Width);
			parentReg.Set("SortColumn", mSortColumn);
			parentReg.Set("SortDescending", mSortDescending);
		}

		#endregion
		#region Sorting

		/// <summary>Sorts by the column clicked, reversing the order on a second click.</summary>
		protected override void OnColumnClick(ColumnClickEventArgs e) {
			base.OnColumnClick(e);
			mSortDescending = e.Column == mSortColumn && !mSortDescending;
			mSortColumn = e.Column;
			ApplySort();
		}

		void ApplySort() {
			if (mSortColumn < 0 || mSortColumn >= Columns.Count)
				return;
			ListViewItemSorter = new Sorter(mSortColumn, mSortDescending, ((FileBrowserColumnList.Column)Columns[mSortColumn].Tag).ValueType);
			Sort();
		}

		class Sorter : IComparer {
			readonly int mColumn;
			readonly int mSign;
			readonly bool mText;

			public Sorter(int column, bool descending, Type valueType) {
				mColumn = column;
				mSign = descending ? -1 : 1;
				mText = column == 0 || valueType == typeof(string);
			}

			public int Compare(object x, object y) {
				ListViewItem.ListViewSubItem a = ((ListViewItem)x).SubItems[mColumn], b = ((ListViewItem)y).SubItems[mColumn];
				IComparable va = a.Tag as IComparable;
				if (mText || va == null || b.Tag == null || va.GetType() != b.Tag.GetType())
					return mSign * string.Compare(a.Text, b.Text, StringComparison.CurrentCultureIgnoreCase);
				return mSign * va.CompareTo(b.Tag);
			}
		}

		#endregion
		#region Selection and commands

		/// <summary>Selects the items of the urls in selection.</summary>
		public void SetSelection(PersistentSelection selection) {
			SelectedItems.Clear();
			foreach (FileBrowserListViewItem item in Items.OfType<FileBrowserListViewItem>()) {
				if (item.Node == null || !selection.Contains(item.Node.Url))
					continue;
				item.Selected = true;
				if (!item.Focused && FocusedItem == null) {
					item.Focused = true;
					item.EnsureVisible();
				}
			}
		}

		/// <summary>Selects every item.</summary>
		public void SelectAll() {
			BeginUpdate();
			foreach (ListViewItem item in Items)
				item.Selected = true;
			EndUpdate();
		}

		/// <summary>The context menu of the selection: the browser's.</summary>
		public virtual ContextMenuStrip NewContextMenuStrip() {
			return FileBrowser.NewContextMenuStrip();
		}

		/// <summary>Starts editing the name of the selected item, when the browser allows renaming it.</summary>
		public virtual bool OnEditRenameCommand(CommandContext cc) {
			FileBrowserNode n = SelectedFileBrowserNode;
			if (cc.InUpdate) {
				cc.Enabled = FileBrowser.CanRename(n);
				return true;
			}
			n.ListViewItem.BeginEdit();
			return true;
		}

		/// <summary>F2 renames the selected item.</summary>
		protected override void OnKeyDown(KeyEventArgs e) {
			base.OnKeyDown(e);
			if (e.KeyCode != Keys.F2 || e.Modifiers != Keys.None)
				return;
			Command rename = new Command { Caption = "Rename" };
			CommandContext update = new CommandContext(rename, this, true, null);
			if (OnEditRenameCommand(update) && update.Enabled)
				OnEditRenameCommand(new CommandContext(rename, this, false, null));
			e.Handled = true;
		}

		/// <summary>Opens the file double-clicked.</summary>
		protected override void OnDoubleClick(EventArgs e) {
			base.OnDoubleClick(e);
			CommandRouter.TryInvoke(this, this, new ViewOpenSelectionCommand());
		}

		/// <summary>Shows the context menu on a right click.</summary>
		protected override void OnMouseUp(MouseEventArgs e) {
			base.OnMouseUp(e);
			if (e.Button == MouseButtons.Right)
				FileBrowser.ShowContextMenu(this, e.Location, NewContextMenuStrip());
		}

		/// <summary>Shows the selection in the navigation bar.</summary>
		protected override void OnSelectedIndexChanged(EventArgs e) {
			base.OnSelectedIndexChanged(e);
			FileBrowser.UpdateNavigationBar();
		}

		#endregion
		#region Renaming and drag and drop

		/// <summary>Renames the file.</summary>
		protected override void OnAfterLabelEdit(LabelEditEventArgs e) {
			base.OnAfterLabelEdit(e);
			FileBrowserListViewItem item = Items[e.Item] as FileBrowserListViewItem;
			if (e.Label != null && (item == null || !FileBrowser.TryRename(item.Node, e.Label)))
				e.CancelEdit = true;
		}

		/// <summary>Drags the selected files.</summary>
		protected override void OnItemDrag(ItemDragEventArgs e) {
			base.OnItemDrag(e);
			FileBrowser.StartDrag(this);
		}

		/// <summary>Accepts files dropped into the listed folder.</summary>
		protected override void OnDragOver(DragEventArgs e) {
			base.OnDragOver(e);
			FileBrowser.DragOver(this, e);
		}

		/// <summary>Copies the files dropped.</summary>
		protected override void OnDragDrop(DragEventArgs e) {
			base.OnDragDrop(e);
			FileBrowser.Drop(this, e);
		}

		#endregion
	}
}
