using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.FileBrowserApi;

namespace TELTATRO.FileBrowserKit {
	/// <summary>
	/// The folder tree of a <see cref="FileBrowser"/>: folders load when expanded; files show when the browser has no list.
	/// </summary>
	public class FileBrowserTreeView : TreeView {
		/// <summary>An empty tree.</summary>
		public FileBrowserTreeView() {
			HideSelection = false;
			ShowNodeToolTips = true;
			AllowDrop = true;
		}

		/// <summary>The browser the tree belongs to.</summary>
		public FileBrowser FileBrowser { get; internal set; }

		/// <summary>Selects the node of the primary url of sel, loading folders as needed.</summary>
		public void SetSelection(PersistentSelection sel) {
			FileBrowserNode n = sel.Primary == null ? null : FileBrowser.LookupNode(sel.Primary, true);
			if (n != null && n.TreeView == this)
				SelectedNode = n;
		}

		/// <summary>Loads a folder's content when it opens for the first time.</summary>
		protected override void OnBeforeExpand(TreeViewCancelEventArgs e) {
			base.OnBeforeExpand(e);
			FileBrowserNode n = e.Node as FileBrowserNode;
			if (n != null && FileBrowser.IsDelayed(n))
				FileBrowser.LoadSubelements(n, 1);
		}

		/// <summary>Shows the files of the folder selected.</summary>
		protected override void OnAfterSelect(TreeViewEventArgs e) {
			base.OnAfterSelect(e);
			FileBrowser.OnTreeSelectionChanged();
		}

		/// <summary>Opens a file on a double click.</summary>
		protected override void OnNodeMouseDoubleClick(TreeNodeMouseClickEventArgs e) {
			base.OnNodeMouseDoubleClick(e);
			FileBrowserNode n = e.Node as FileBrowserNode;
			if (n != null && n.IsLeaf)
				CommandRouter.TryInvoke(this, this, new ViewOpenSelectionCommand());
		}

		/// <summary>Selects the node under the mouse and shows the browser's context menu.</summary>
		protected override void OnMouseUp(MouseEventArgs e) {
			base.OnMouseUp(e);
			if (e.Button != MouseButtons.Right)
				return;
			TreeNode n = GetNodeAt(e.Location);
			if (n != null)
				SelectedNode = n;
			FileBrowser.ShowContextMenu(this, e.Location, FileBrowser.NewContextMenuStrip());
		}

		/// <summary>Drags the selected node.</summary>
		protected override void OnItemDrag(ItemDragEventArgs e) {
			base.OnItemDrag(e);
			FileBrowser.StartDrag(this);
		}

		/// <summary>Refuses to rename what may not be renamed.</summary>
		protected override void OnBeforeLabelEdit(NodeLabelEditEventArgs e) {
			base.OnBeforeLabelEdit(e);
			e.CancelEdit = !FileBrowser.CanRename(e.Node as FileBrowserNode);
		}

		/// <summary>Renames the file or folder.</summary>
		protected override void OnAfterLabelEdit(NodeLabelEditEventArgs e) {
			base.OnAfterLabelEdit(e);
			if (e.Label != null && !FileBrowser.TryRename(e.Node as FileBrowserNode, e.Label))
				e.CancelEdit = true;
		}

		/// <summary>Accepts files dropped on a folder.</summary>
		protected override void OnDragOver(DragEventArgs e) {
			base.OnDragOver(e);
			FileBrowser.DragOver(this, e);
		}

		/// <summary>Copies the files dropped.</summary>
		protected override void OnDragDrop(DragEventArgs e) {
			base.OnDragDrop(e);
			FileBrowser.Drop(this, e);
		}

		/// <summary>Clears the drop highlight.</summary>
		protected override void OnDragLeave(System.EventArgs e) {
			base.OnDragLeave(e);
			FileBrowser.HighlightDropNode(null);
		}
	}
}
