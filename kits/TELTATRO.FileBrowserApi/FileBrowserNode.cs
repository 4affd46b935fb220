using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.FileBrowserKit;

namespace TELTATRO.FileBrowserApi {
	/// <summary>
	/// A file or folder shown by a <see cref="FileBrowser"/>: a node of its tree and the tag of its list items.
	/// Its properties ("prop/name", "prop/type", "prop/path", "prop/modified") fill the list's columns.
	/// </summary>
	public abstract class FileBrowserNode : TreeNode, IPropertyHolder {
		readonly List<FileBrowserNode> mFiles = new List<FileBrowserNode>();
		readonly List<FileBrowserNode> mFolders = new List<FileBrowserNode>();

		#region Properties

		/// <summary>The file or folder.</summary>
		public IUrl Url { get; private set; }

		/// <summary>The browser showing the node.</summary>
		public FileBrowser FileBrowser { get; set; }

		/// <summary>Whether the node is a file.</summary>
		public bool IsLeaf {
			get { return !Url.IsFolderPath; }
		}

		/// <summary>The file nodes loaded in this folder.</summary>
		public List<FileBrowserNode> Files {
			get { return mFiles; }
		}

		/// <summary>The folder nodes loaded in this folder.</summary>
		public List<FileBrowserNode> Folders {
			get { return mFolders; }
		}

		/// <summary>The item showing the node in the browser's list, or null.</summary>
		public FileBrowserListViewItem ListViewItem { get; set; }

		/// <summary>Whether the properties command applies to the node.</summary>
		public virtual bool CanRunProperties {
			get { return true; }
		}

		/// <summary>Whether the node may be renamed or deleted.</summary>
		public virtual bool CanModify {
			get { return Parent != null || ListViewItem != null; }
		}

		#endregion
		#region Initialisation

		/// <summary>Sets the browser and url of a new node, then its text and image.</summary>
		internal void Init(FileBrowser browser, IUrl url) {
			FileBrowser = browser;
			Url = url;
			Init1();
			InitText();
			UpdateImage();
		}

		/// <summary>Called once the browser and url are set: the base sets the tool tip.</summary>
		protected virtual void Init1() {
			ToolTipText = Url.ToUIString();
		}

		/// <summary>Sets the text: the file or folder name.</summary>
		protected virtual void InitText() {
			Text = Url.Name;
		}

		/// <summary>Shows the indicator image when the browser shows conditions, else none.</summary>
		internal void UpdateImage() {
			string key = "";
			Image image = FileBrowser.AllowIndicators && FileBrowser.ShowConditions ? CreateIndicatorImage() : null;
			if (image != null) {
				key = Url.ToString();
				ImageList list = FileBrowser.IndicatorImages;
				if (list.Images.ContainsKey(key))
					list.Images.RemoveByKey(key);
				list.Images.Add(key, image);
			}
			ImageKey = SelectedImageKey = key;
			if (ListViewItem != null)
				ListViewItem.ImageKey = key;
		}

		/// <summary>The image showing the node's state (its conditions), or null: the base has none.</summary>
		protected virtual Image CreateIndicatorImage() {
			return null;
		}

		#endregion
		#region Context menu and clipboard

		/// <summary>A new context menu for the node.</summary>
		public ContextMenuStrip GetContextMenu() {
			ContextMenuStrip ms = Command.NewContextMenuStrip(FileBrowser);
			BuildContextMenu(ms);
			return ms;
		}

		/// <summary>Adds the commands of the node's context menu.</summary>
		protected abstract void BuildContextMenu(ContextMenuStrip ms);

		/// <summary>The data format naming the node when it is dragged.</summary>
		public virtual string ClipboardFormat {
			get { return "url"; }
		}

		/// <summary>A second data format of the node.</summary>
		public virtual string ClipboardFormatAlt {
			get { return DataFormats.UnicodeText; }
		}

		/// <summary>A third data format of the node.</summary>
		public virtual string ClipboardFormatAlt2 {
			get { return DataFormats.Text; }
		}

		/// <summary>The node's data in format: its url text.</summary>
		public virtual object ProvideData(string format) {
			return Url.ToString();
		}

		/// <summary>The data dragged for nodes: the primary node's formats and the files.</summary>
		internal static DataObject CreateDataObject(IList<FileBrowserNode> nodes) {
			DataObject data = new DataObject();
			FileBrowserNode n = nodes[0];
			foreach (string format in new[] { n.ClipboardFormatAlt2, n.ClipboardFormatAlt, n.ClipboardFormat })
				data.SetData(format, n.ProvideData(format));
			data.SetData(DataFormats.FileDrop, nodes.Select(x => x.Url.ToFileSystemPath().TrimEnd(System.IO.Path.DirectorySeparatorChar)).ToArray());
			return data;
		}

		#endregion
		#region Properties (IPropertyHolder)

		/// <summary>The value at path: "prop/name", "prop/type", "prop/path" (relative to the browsed folder) or "prop/modified"; else defaultValue.</summary>
		public virtual object TryGetProperty(PropertyPath path, object defaultValue) {
			if (path.TryGetAt(0) != "prop")
				return defaultValue;
			switch (path.TryGetAt(1)) {
				case "name":
					return Text;
				case "type":
					return IsLeaf ? Url.Extension.ToUpperInvariant() + " File" : "Folder";
				case "path":
					IUrl root = FileBrowser.CurrentUrl;
					return root != null && root.IsPrefixOf(Url) ? Url.ToRelative(root).ToString() : Url.ToUIString();
				case "modified":
					DateTime t = Url.TryGetLastWriteTime();
					return t == DateTime.MinValue ? null : (object)t;
			}
			return defaultValue;
		}

		/// <summary>Sets the value at path through the browser ("prop/name" renames).</summary>
		public virtual void SetProperty(PropertyPath path, object value) {
			FileBrowser.SetProperty(this, path, value);
		}

		#endregion
	}
}
