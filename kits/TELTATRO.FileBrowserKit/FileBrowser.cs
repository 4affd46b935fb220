using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.FileBrowserApi;
using TELTATRO.ReplicatedFileSystemKit;

namespace TELTATRO.FileBrowserKit {
	/// <summary>
	/// An editor browsing a folder: a tree of its folders and a list of its files with columns, filtered by extensions
	/// and kept up to date with the changes made outside; a file opens in its editor. Subclasses choose the roots,
	/// the files shown, the nodes and the columns.
	/// </summary>
	public class FileBrowser : Editor {
		const string ImageExtensions = "bmp;gif;jpg;jpeg;png;tif;tiff";
		static readonly object smDelayed = new object();
		readonly Timer mRefreshTimer = new Timer { Interval = 500 };
		IUrl mWatchedRoot;
		string mFilterLabel;
		FileBrowserNode mDropNode;

		/// <summary>A browser showing folders and files, opening files, renaming and deleting them.</summary>
		public FileBrowser() {
			CanOpenFiles = true;
			CanReload = true;
			CanDrag = true;
			DisplayFiles = true;
			DisplayFolders = true;
			ShowNavigationBar = true;
			AllowDelete = true;
			AutoExpandRoot = true;
			UseEmptyFolderPlaceHolders = true;
			Filter = "";
			ShownColumns = new FileBrowserColumnList();
			IndicatorImages = new ImageList();
			IndicatorImages.Images.Add("", new Bitmap(16, 16));
			mRefreshTimer.Tick += delegate {
				mRefreshTimer.Stop();
				RefreshView();
			};
		}

		#region Capabilities

		/// <summary>Whether files and folders may be renamed (by editing their names).</summary>
		public bool AllowRename { get; set; }

		/// <summary>Whether the delete command moves the selected files to the trash.</summary>
		public bool AllowDelete { get; set; }

		/// <summary>Whether nodes may show an indicator image (their conditions).</summary>
		public bool AllowIndicators { get; set; }

		/// <summary>Whether the indicator images are shown.</summary>
		public bool ShowConditions { get; set; }

		/// <summary>Whether a bar above the views shows the path of the selection.</summary>
		public bool ShowNavigationBar { get; set; }

		/// <summary>Whether the selected file can be opened in its editor.</summary>
		public bool CanOpenFiles { get; set; }

		/// <summary>Whether the reload command reads the folders again.</summary>
		public bool CanReload { get; set; }

		/// <summary>Whether the selected files can be dragged to other programs.</summary>
		public bool CanDrag { get; set; }

		/// <summary>Whether the folder that dragged files would be dropped into is highlighted.</summary>
		public bool UseDropArrow { get; set; }

		/// <summary>Whether the file list is shown.</summary>
		public bool DisplayFiles { get; set; }

		/// <summary>Whether the folder tree is shown.</summary>
		public bool DisplayFolders { get; set; }

		/// <summary>Whether the tree shows the files too: when there is no file list.</summary>
		public bool DisplayTreeFiles {
			get { return !DisplayFiles; }
		}

		/// <summary>Whether the root folders open when loaded.</summary>
		public bool AutoExpandRoot { get; set; }

		/// <summary>Whether an empty folder shows "(empty)".</summary>
		public bool UseEmptyFolderPlaceHolders { get; set; }

		/// <summary>Sets the capabilities before the window is built: renaming unless read-only.</summary>
		protected virtual void InitCapabilities() {
			AllowRename = !ReadOnly;
		}

		#endregion
		#region Parts

		/// <summary>The view holding the tree and the list.</summary>
		public FileBrowserPaneView BrowserView { get; private set; }

		/// <summary>The folder tree.</summary>
		public FileBrowserTreeView TreeView {
			get { return BrowserView.TreeView; }
		}

		/// <summary>The file list.</summary>
		public FileBrowserListView ListView {
			get { return BrowserView.ListView; }
		}

		/// <summary>The columns of the file list.</summary>
		public FileBrowserColumnList ShownColumns { get; private set; }

		/// <summary>The indicator images of the nodes, by url; the first is blank.</summary>
		internal ImageList IndicatorImages { get; private set; }

		/// <summary>The watched file system of the browsed folder, or null when none is open.</summary>
		public RfsFileSystem Rfs { get; private set; }

		/// <summary>The ';'-separated extensions of the files shown ("" shows all).</summary>
		public string Filter { get; private set; }

		#endregion
		#region Window

		/// <summary>Builds the window and shows what is attached.</summary>
		public override void Init() {
			InitCapabilities();
			base.Init();
			OnOpened();
		}

		/// <summary>Adds the browser's view to the editor body.</summary>
		protected override void BuildDocks() {
			base.BuildDocks();
			InitPaneView();
		}

		/// <summary>Creates the view (tree and list) and the list's columns.</summary>
		public virtual void InitPaneView() {
			BrowserView = CreateFileBrowserPaneView();
			BrowserView.Dock = DockStyle.Fill;
			BrowserView.Init(this);
			EditorBody.Controls.Add(BrowserView);
			InitShownColumns();
			ListView.LoadColumns();
			Reconfigure();
		}

		/// <summary>A new view for the browser.</summary>
		public virtual FileBrowserPaneView CreateFileBrowserPaneView() {
			return new FileBrowserPaneView();
		}

		/// <summary>Sets the columns of the list: name, type, path and date modified.</summary>
		protected virtual void InitShownColumns() {
			ShownColumns.Clear();
			ShownColumns.Add("name", "Name", 200);
			ShownColumns.Add("type", "Type", 100);
			ShownColumns.Add("path", "Path", 200);
			ShownColumns.Add<DateTime>("modified", "Date Modified", 140);
		}

		/// <summary>Shows the tree, the list and the navigation bar as the capabilities say.</summary>
		public void Reconfigure() {
			BrowserView.Reconfigure(this);
		}

		/// <summary>Empties the tree and the list.</summary>
		public void ClearUI() {
			TreeView.Nodes.Clear();
			ListView.Items.Clear();
			UpdateNavigationBar();
		}

		/// <summary>Suspends drawing the tree and the list.</summary>
		public void BeginUpdate() {
			TreeView.BeginUpdate();
			ListView.BeginUpdate();
		}

		/// <summary>Draws the tree and the list again.</summary>
		public void EndUpdate() {
			ListView.EndUpdate();
			TreeView.EndUpdate();
		}

		/// <summary>Restores the list's sort order.</summary>
		protected override void LoadSettings() {
			base.LoadSettings();
			ListView.LoadSettings(Registry);
		}

		/// <summary>Stores the list's column widths and sort order.</summary>
		protected override void SaveSettings() {
			base.SaveSettings();
			ListView.SaveSettings(Registry);
		}

		/// <summary>Stops watching the file system.</summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				DetachRfs();
				mRefreshTimer.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion
		#region Opening and watching

		/// <summary>Browses the folder url.</summary>
		protected override void Open1(IUrl url) {
			AttachRfs(new RfsNativeFileSystem(url), url);
		}

		/// <summary>Loads the tree and the list.</summary>
		protected override void OnOpened() {
			LoadRootElements();
			if (DisplayFiles)
				ListView.LoadFiles();
			UpdateNavigationBar();
			base.OnOpened();
		}

		/// <summary>Watches root through rfs.</summary>
		public void AttachRfs(RfsFileSystem rfs, IUrl root) {
			DetachRfs();
			Rfs = rfs;
			mWatchedRoot = root;
			rfs.FileSystemChangedOutside += OnRfsChanged;
			rfs.StartWatchingRoot(root, true);
		}

		/// <summary>Stops watching.</summary>
		public void DetachRfs() {
			if (Rfs == null)
				return;
			Rfs.FileSystemChangedOutside -= OnRfsChanged;
			Rfs.StopWatchingRoot(mWatchedRoot);
			Rfs = null;
		}

		void OnRfsChanged(FileSystemEventArgs e) {
			RenamedEventArgs re = e as RenamedEventArgs;
			if (IsDisposed || !IsHandleCreated || !(re != null ? ShouldForwardFileRenamedOutside(re) : ShouldForwardFileSystemChangedOutside(e)))
				return;
			BeginInvoke(new Action<FileSystemEventArgs>(OnFileSystemChangedOutside), e);
		}

		/// <summary>Whether a rename seen outside is shown.</summary>
		protected virtual bool ShouldForwardFileRenamedOutside(RenamedEventArgs e) {
			return ShouldForwardFileSystemChangedOutside(e);
		}

		/// <summary>Whether a change seen outside is shown: unless file system events are off.</summary>
		protected virtual bool ShouldForwardFileSystemChangedOutside(FileSystemEventArgs e) {
			return Rfs != null && DisableFileSystemEvents == 0;
		}

		/// <summary>Shows a change made outside: a changed file's columns at once, new, deleted or renamed files shortly after.</summary>
		public virtual void OnFileSystemChangedOutside(FileSystemEventArgs e) {
			if (e.ChangeType == WatcherChangeTypes.Changed) {
				FileBrowserNode n = LookupNode(new Url(e.FullPath), false);
				if (n != null && n.ListViewItem != null && n.ListViewItem.ListView == ListView)
					ListView.UpdateItem(n.ListViewItem);
				return;
			}
			mRefreshTimer.Stop();
			mRefreshTimer.Start();
		}

		/// <summary>Reads the folders again, keeping the selection.</summary>
		void RefreshView() {
			PersistentSelection sel = new PersistentSelection(Selection.Nodes);
			RefreshFolderFiles();
			if (DisplayFiles) {
				ListView.LoadFiles();
				ListView.SetSelection(sel);
			} else
				TreeView.SetSelection(sel);
		}

		#endregion
		#region Filter

		/// <summary>Shows the files with an extension in filter (';'-separated, "" for all), named label.</summary>
		public void SetFilter(string filter, string label) {
			Filter = filter ?? "";
			mFilterLabel = label;
			if (Rfs != null)
				RefreshView();
		}

		/// <summary>Whether the file url passes the filter.</summary>
		public bool MatchesPattern(IUrl url) {
			return string.IsNullOrEmpty(Filter) || url.HasExtensionIn(Filter);
		}

		/// <summary>Whether url shows in the tree as far as the filter goes: folders always, files matching it.</summary>
		protected bool MatchesFolderPattern(IUrl url) {
			return url.IsFolderPath || MatchesPattern(url);
		}

		/// <summary>Lists the filters offered (value: extensions, label: name): all files.</summary>
		protected virtual void LoadFileFilters(DialogItemList filters) {
			filters.Add(new DialogItem("", "All Files"));
		}

		/// <summary>Whether url is shown at all: not hidden (".name") and not a property file.</summary>
		protected virtual bool ShouldDisplayFile(IUrl url) {
			return !url.Name.StartsWith(".") && !url.HasExtensionIn(FileSystem.PropertyFileExtension);
		}

		#endregion
		#region Loading

		/// <summary>Loads the browsed folder as the root of the tree, or a note when there is none.</summary>
		protected virtual void LoadRootElements() {
			TreeView.BeginUpdate();
			try {
				TreeView.Nodes.Clear();
				if (Rfs == null) {
					LoadNoRootIndicator();
					return;
				}
				FileBrowserNode node = LoadRootElement(CurrentUrl);
				LoadSubelements(node, 0);
				TreeView.SelectedNode = node;
				if (AutoExpandRoot)
					node.Expand();
			} finally {
				TreeView.EndUpdate();
			}
		}

		/// <summary>Adds a root node for folder.</summary>
		protected FileBrowserNode LoadRootElement(IUrl folder) {
			FileBrowserNode node = CreateFileBrowserNode(null, folder, false);
			TreeView.Nodes.Add(node);
			return node;
		}

		/// <summary>Shows that no folder is open.</summary>
		protected void LoadNoRootIndicator() {
			TreeView.Nodes.Add(new TreeNode("No folder open") { ForeColor = SystemColors.GrayText });
		}

		/// <summary>Loads the folders and files in parent; sub folders load their content (depth 0) or get it when expanded.</summary>
		public virtual void LoadSubelements(FileBrowserNode parent, int depth) {
			BeginUpdate();
			try {
				parent.Nodes.Clear();
				parent.Files.Clear();
				parent.Folders.Clear();
				FileSystem fs = new FileSystem();
				fs.Evaluator = u => MatchesFolderPattern(u) && ShouldDisplayFile(u);
				foreach (Url u in fs.CollectFolders(parent.Url))
					LoadDelayedSubelements(LoadFileElement(parent, u, parent.Folders), depth);
				foreach (Url u in fs.CollectFiles(parent.Url))
					LoadFileElement(parent, u, parent.Files);
				List<FileBrowserNode> shown = new List<FileBrowserNode>(parent.Folders);
				if (DisplayTreeFiles)
					shown.AddRange(parent.Files);
				parent.Nodes.AddRange(SortFileBrowserList(shown));
				if (parent.Files.Count == 0 && parent.Folders.Count == 0 && UseEmptyFolderPlaceHolders && !parent.IsLeaf)
					LoadEmptyFolderPlaceHolder(parent);
			} finally {
				EndUpdate();
			}
		}

		/// <summary>Loads the content of folder now at depth 0, else when it is expanded.</summary>
		protected void LoadDelayedSubelements(FileBrowserNode folder, int depth) {
			if (depth < 1)
				LoadSubelements(folder, depth + 1);
			else
				folder.Nodes.Add(new TreeNode { Tag = smDelayed });
		}

		/// <summary>Whether the content of folder loads when it is expanded.</summary>
		internal bool IsDelayed(FileBrowserNode folder) {
			return folder.Nodes.Count == 1 && folder.Nodes[0].Tag == smDelayed;
		}

		/// <summary>Shows that folder is empty.</summary>
		protected void LoadEmptyFolderPlaceHolder(FileBrowserNode folder) {
			folder.Nodes.Add(new TreeNode("(empty)") { ForeColor = SystemColors.GrayText });
		}

		/// <summary>Adds a new T node for the folder url to nodes.</summary>
		protected T LoadFolderElement<T>(FileBrowserNode parent, IUrl url, List<FileBrowserNode> nodes) where T : FileBrowserNode, new() {
			T node = new T();
			node.Init(this, url);
			nodes.Add(node);
			return node;
		}

		/// <summary>Adds a new node for url to nodes.</summary>
		protected FileBrowserNode LoadFileElement(FileBrowserNode parent, IUrl url, List<FileBrowserNode> nodes) {
			FileBrowserNode node = CreateFileBrowserNode(parent, url, false);
			nodes.Add(node);
			return node;
		}

		/// <summary>A new node for url below parent (or null); with loadSubelements a folder loads its content.</summary>
		public FileBrowserNode CreateFileBrowserNode(FileBrowserNode parent, IUrl url, bool loadSubelements) {
			FileBrowserNode node = CreateFileBrowserNode1(parent, url);
			node.Init(this, url);
			if (loadSubelements && !node.IsLeaf)
				LoadDelayedSubelements(node, 0);
			return node;
		}

		/// <summary>A new, empty node for url.</summary>
		protected virtual FileBrowserNode CreateFileBrowserNode1(FileBrowserNode parent, IUrl url) {
			return new GenericFileBrowserNode();
		}

		/// <summary>The nodes in showing order: folders first, then by name.</summary>
		protected static FileBrowserNode[] SortFileBrowserList(List<FileBrowserNode> nodes) {
			return nodes.OrderBy(n => n.IsLeaf).ThenBy(n => n.Text, StringComparer.CurrentCultureIgnoreCase).ToArray();
		}

		/// <summary>Reads the loaded folders again, keeping those that were open.</summary>
		public void RefreshFolderFiles() {
			List<IUrl> expanded = AllNodes(TreeView.Nodes).Where(n => n.IsExpanded).Select(n => n.Url).ToList();
			LoadRootElements();
			foreach (IUrl u in expanded) {
				FileBrowserNode n = LookupNode(u, true);
				if (n != null && n.TreeView != null)
					n.Expand();
			}
		}

		static IEnumerable<FileBrowserNode> AllNodes(TreeNodeCollection nodes) {
			foreach (FileBrowserNode n in nodes.OfType<FileBrowserNode>()) {
				yield return n;
				foreach (FileBrowserNode c in AllNodes(n.Nodes))
					yield return c;
			}
		}

		/// <summary>The tree node of src, loading folders on the way if loadIfNecc; null when it is not shown.</summary>
		public virtual FileBrowserNode LookupNode(IUrl src, bool loadIfNecc) {
			FileBrowserNode node = TreeView.Nodes.OfType<FileBrowserNode>().FirstOrDefault(n => n.Url.IsPrefixOf(src));
			while (node != null && !node.Url.EqualsNormalizedPlain(src)) {
				if (loadIfNecc && IsDelayed(node))
					LoadSubelements(node, 1);
				node = node.Folders.Concat(node.Files).FirstOrDefault(n => n.Url.EqualsNormalizedPlain(src) || (!n.IsLeaf && n.Url.IsPrefixOf(src)));
			}
			return node;
		}

		/// <summary>The path segments of url shown in the navigation bar: relative to the browsed folder.</summary>
		public virtual string[] SegmentForLookup(Url url) {
			return url.ToRelativeSegments(CurrentUrl);
		}

		/// <summary>The nodes the list shows: the files of the folder selected in the tree, else every file below the browsed folder.</summary>
		internal List<FileBrowserNode> CollectListedNodes() {
			FileBrowserNode folder = DisplayFolders ? TreeView.SelectedNode as FileBrowserNode : null;
			if (folder != null && !folder.IsLeaf) {
				if (IsDelayed(folder))
					LoadSubelements(folder, 1);
				return folder.Files;
			}
			if (Rfs == null)
				return new List<FileBrowserNode>();
			FileSystem fs = new FileSystem();
			fs.Evaluator = ShouldDisplayFile;
			return fs.CollectFiles(CurrentUrl, FileTreeOperation.Recursive).Where(MatchesPattern).Select(u => CreateFileBrowserNode(null, u, false)).ToList();
		}

		#endregion
		#region Selection

		/// <summary>The selected list items, else the selected tree node.</summary>
		public Selection Selection {
			get {
				if (DisplayFiles && ListView.SelectedItems.Count > 0)
					return ListView.Selection;
				FileBrowserNode n = TreeView.SelectedNode as FileBrowserNode;
				return new Selection(n == null ? new FileBrowserNode[0] : new[] { n });
			}
		}

		/// <summary>The url of the primary selected node, or null.</summary>
		public IUrl SelectedFile {
			get {
				FileBrowserNode n = Selection.PrimaryNode;
				return n == null ? null : n.Url;
			}
		}

		/// <summary>The selected file the send and replace commands act on, or null when a folder or nothing is selected.</summary>
		public IUrl SendFileProspect {
			get {
				FileBrowserNode n = Selection.PrimaryNode;
				return n != null && n.IsLeaf ? n.Url : null;
			}
		}

		/// <summary>The selected files, with the files shown below the selected folders.</summary>
		public UrlList GetSelectedFiles() {
			UrlList files = new UrlList();
			FileSystem fs = new FileSystem();
			fs.Evaluator = ShouldDisplayFile;
			foreach (FileBrowserNode n in Selection.Nodes) {
				if (n.IsLeaf)
					files.Add(n.Url.ToUrl());
				else
					files.AddRange(fs.CollectFiles(n.Url, FileTreeOperation.Recursive).Where(MatchesPattern));
			}
			return files;
		}

		/// <summary>Lists the files of the folder selected in the tree.</summary>
		internal void OnTreeSelectionChanged() {
			if (DisplayFiles && DisplayFolders)
				ListView.LoadFiles();
			UpdateNavigationBar();
		}

		/// <summary>Shows the path of the selection in the navigation bar.</summary>
		internal void UpdateNavigationBar() {
			IUrl u = SelectedFile;
			if (ShowNavigationBar)
				BrowserView.SetNavigationText(u == null || CurrentUrl == null ? "" : string.Join(" > ", SegmentForLookup(u.ToUrl())));
		}

		#endregion
		#region Context menu, renaming, drag and drop

		/// <summary>The context menu of the selection: the primary node's, or null.</summary>
		public virtual ContextMenuStrip NewContextMenuStrip() {
			FileBrowserNode n = Selection.PrimaryNode;
			return n == null ? null : n.GetContextMenu();
		}

		/// <summary>Shows menu at location of control, disposing it once closed.</summary>
		internal void ShowContextMenu(Control control, Point location, ContextMenuStrip menu) {
			if (menu == null)
				return;
			menu.Closed += delegate { BeginInvoke(new MethodInvoker(menu.Dispose)); };
			menu.Show(control, location);
		}

		/// <summary>Whether node may be renamed.</summary>
		internal bool CanRename(FileBrowserNode node) {
			return AllowRename && node != null && node.CanModify;
		}

		/// <summary>Renames the file or folder of node to name; false, after telling the user, when that failed.</summary>
		internal bool TryRename(FileBrowserNode node, string name) {
			try {
				node.SetProperty(new PropertyPath("prop", "name"), name);
				return true;
			} catch (Exception e) {
				UA.ReportException(string.Format("Could not rename {0}.\n\n{1}", node.Url.ToUIString(), e.Message));
				return false;
			}
		}

		/// <summary>Sets the value at path for node: "prop/name" renames its file or folder.</summary>
		public virtual void SetProperty(FileBrowserNode node, PropertyPath path, object value) {
			if (path.TryGetAt(0) != "prop" || path.TryGetAt(1) != "name" || !CanRename(node))
				throw new ArgumentOutOfRangeException("path", path.ToString());
			string source = node.Url.ToFileSystemPath().TrimEnd(Path.DirectorySeparatorChar);
			string target = Path.Combine(Path.GetDirectoryName(source), Convert.ToString(value));
			if (node.IsLeaf)
				File.Move(source, target);
			else
				Directory.Move(source, target);
			mRefreshTimer.Stop();
			mRefreshTimer.Start();
		}

		/// <summary>The browser's value at path for node, or defaultValue: the base has none.</summary>
		public virtual object TryGetProperty(FileBrowserNode node, PropertyPath path, object defaultValue) {
			return defaultValue;
		}

		/// <summary>Drags the selected files from source.</summary>
		internal void StartDrag(Control source) {
			List<FileBrowserNode> nodes = Selection.Nodes;
			if (CanDrag && nodes.Count > 0)
				source.DoDragDrop(FileBrowserNode.CreateDataObject(nodes), DragDropEffects.Copy);
		}

		/// <summary>Accepts files dragged over target when drops are allowed.</summary>
		internal void DragOver(Control target, DragEventArgs e) {
			FileBrowserNode node;
			IUrl folder = DropFolder(target, e, out node);
			e.Effect = folder != null ? DragDropEffects.Copy : DragDropEffects.None;
			HighlightDropNode(UseDropArrow ? node : null);
		}

		/// <summary>Copies the files dropped on target into its folder.</summary>
		internal void Drop(Control target, DragEventArgs e) {
			FileBrowserNode node;
			IUrl folder = DropFolder(target, e, out node);
			HighlightDropNode(null);
			if (folder == null)
				return;
			string folderPath = folder.ToFileSystemPath().TrimEnd(Path.DirectorySeparatorChar);
			foreach (string path in (string[])e.Data.GetData(DataFormats.FileDrop))
				if (File.Exists(path) && Path.GetDirectoryName(path) != folderPath)
					UA.TryCopyFile(new Url(path), folder.AddFile(Path.GetFileName(path)));
			RefreshView();
		}

		/// <summary>The folder files dragged over target go into (node: the tree node under the mouse), or null.</summary>
		IUrl DropFolder(Control target, DragEventArgs e, out FileBrowserNode node) {
			node = null;
			if (!AllowDrop || !e.Data.GetDataPresent(DataFormats.FileDrop))
				return null;
			if (target == TreeView) {
				node = TreeView.GetNodeAt(TreeView.PointToClient(new Point(e.X, e.Y))) as FileBrowserNode;
				return node == null ? null : node.Url.ToFolder();
			}
			FileBrowserNode folder = DisplayFolders ? TreeView.SelectedNode as FileBrowserNode : null;
			return folder != null ? folder.Url.ToFolder() : CurrentUrl;
		}

		/// <summary>Highlights node as the drop target (none when null).</summary>
		internal void HighlightDropNode(FileBrowserNode node) {
			if (mDropNode == node)
				return;
			if (mDropNode != null)
				mDropNode.BackColor = mDropNode.ForeColor = Color.Empty;
			mDropNode = node;
			if (node != null) {
				node.BackColor = SystemColors.Highlight;
				node.ForeColor = SystemColors.HighlightText;
			}
		}

		#endregion
		#region Commands

		/// <summary>Answers the browser's commands, then the editor's.</summary>
		public override bool OnCommand(CommandContext cc) {
			Command c = cc.Command;
			if (c is ViewOpenSelectionCommand)
				return OnViewOpenSelectionCommand(cc);
			if (c is ViewToggleFoldersCommand)
				return OnViewToggleFoldersCommand(cc);
			if (c is ViewToggleShowConditionsCommand)
				return ToggleShowConditions(cc);
			if (c is ViewFilterFilesCommandCommand)
				return ChooseFilter(cc);
			if (c is ViewRefreshCommand)
				return Reload(cc, true);
			if (c is FileReplaceImageCommand)
				return OnFileReplaceImageCommand(cc);
			if (c is FileBackupsSendCopyCommand)
				return OnFileBackupsSendCopyCommand(cc);
			if (c is TreeToggleExpandCommand || c is TreeToggleExpandDeepCommand)
				return ToggleExpand(cc);
			if (c is EditOpenWindowsExplorerCommand)
				return ShowInFileManager(cc);
			if (c is EditDeleteCommand && (TreeView.ContainsFocus || ListView.ContainsFocus))
				return DeleteSelection(cc);
			return base.OnCommand(cc);
		}

		/// <summary>Opens the selected file (or the url argument) in its editor.</summary>
		protected virtual bool OnViewOpenSelectionCommand(CommandContext cc) {
			IUrl url = cc.Argument as IUrl ?? SelectedFile;
			if (cc.InUpdate) {
				cc.Enabled = CanOpenFiles && url != null && !url.IsFolderPath;
				return true;
			}
			if (CanOpenFiles && url != null && !url.IsFolderPath && !RootEditor.OpenContainedEditor(url))
				cc.Failed = true;
			return true;
		}

		/// <summary>Shows or hides the folder tree.</summary>
		protected virtual bool OnViewToggleFoldersCommand(CommandContext cc) {
			if (cc.InUpdate) {
				cc.Checked = DisplayFolders;
				return true;
			}
			DisplayFolders = !DisplayFolders;
			DisplayFiles |= !DisplayFolders;
			Reconfigure();
			RefreshView();
			return true;
		}

		/// <summary>Replaces the selected image file by an image the user picks.</summary>
		protected virtual bool OnFileReplaceImageCommand(CommandContext cc) {
			IUrl target = SendFileProspect;
			if (cc.InUpdate) {
				cc.Enabled = target != null && target.HasExtensionIn(ImageExtensions);
				return true;
			}
			using (OpenFileDialog dlg = new OpenFileDialog()) {
				Dialog.AddFilterExtension(dlg, "Images", target.Extension);
				if (dlg.ShowDialog(this) != DialogResult.OK) {
					cc.Aborted = true;
					return true;
				}
				if (!UA.TryCopyFile(new Url(dlg.FileName), target))
					cc.Failed = true;
			}
			return true;
		}

		/// <summary>Sends a copy of the selected file (or the url argument) to the backups folder of the main window.</summary>
		protected virtual bool OnFileBackupsSendCopyCommand(CommandContext cc) {
			MdiEditor root = RootEditor as MdiEditor;
			IUrl url = cc.Argument as IUrl ?? SendFileProspect;
			if (cc.InUpdate) {
				cc.Enabled = root != null && root.SupportsBackupsFolder && url != null;
				return true;
			}
			root.BackupFile(url);
			return true;
		}

		/// <summary>Shows the properties of the selection: the pages of <see cref="SetupPropertiesDialog"/>, else the file's path and date.</summary>
		protected override bool OnFilePropertiesCommand(CommandContext cc) {
			Selection sel = Selection;
			if (cc.InUpdate) {
				cc.Enabled = sel.PrimaryNode != null && sel.PrimaryNode.CanRunProperties;
				return true;
			}
			using (PropertiesDialog dlg = new PropertiesDialog()) {
				SetupPropertiesDialog(dlg, sel);
				if (dlg.TabSheet.TabCount == 0)
					UA.ConfirmOK(string.Format("{0}\n\nModified: {1}", sel.PrimaryNode.Url.ToUIString(), sel.PrimaryNode.Url.TryGetLastWriteTime()));
				else if (dlg.Run(this) != DialogResult.OK)
					cc.Aborted = true;
			}
			return true;
		}

		/// <summary>Adds the pages showing the properties of sel: the base adds none.</summary>
		public virtual void SetupPropertiesDialog(PropertiesDialog dialog, Selection sel) {
		}

		/// <summary>Reads the folders again, when <see cref="CanReload"/>.</summary>
		protected override bool OnFileReloadCommand(CommandContext cc) {
			return Reload(cc, CanReload);
		}

		bool Reload(CommandContext cc, bool enabled) {
			if (cc.InUpdate) {
				cc.Enabled = enabled && Rfs != null;
				return true;
			}
			RefreshView();
			return true;
		}

		bool ToggleShowConditions(CommandContext cc) {
			if (cc.InUpdate) {
				cc.Enabled = AllowIndicators;
				cc.Checked = ShowConditions;
				return true;
			}
			ShowConditions = !ShowConditions;
			while (IndicatorImages.Images.Count > 1)
				IndicatorImages.Images.RemoveAt(1);
			Reconfigure();
			foreach (FileBrowserNode n in AllNodes(TreeView.Nodes).Concat(ListView.Items.OfType<FileBrowserListViewItem>().Select(i => i.Node)))
				n.UpdateImage();
			return true;
		}

		bool ChooseFilter(CommandContext cc) {
			DialogItemList items = new DialogItemList();
			LoadFileFilters(items);
			if (cc.InUpdate) {
				if (cc.LoadNewItems) {
					if (items.FindItemWithValue(Filter) == null)
						items.Add(new DialogItem(Filter, mFilterLabel ?? Filter));
					cc.Items = items;
				}
				cc.Value = Filter;
				return true;
			}
			DialogItem item = cc.Argument as DialogItem ?? items.FindItemWithValue(Convert.ToString(cc.Argument));
			string filter = item != null ? Convert.ToString(item.Value) : Convert.ToString(cc.Argument);
			SetFilter(filter, item != null ? item.Label : filter);
			return true;
		}

		bool ToggleExpand(CommandContext cc) {
			FileBrowserNode n = TreeView.SelectedNode as FileBrowserNode;
			if (cc.InUpdate) {
				cc.Enabled = n != null && !n.IsLeaf;
				cc.Checked = n != null && n.IsExpanded;
				return true;
			}
			if (n.IsExpanded)
				n.Collapse();
			else if (cc.Command is TreeToggleExpandDeepCommand)
				n.ExpandAll();
			else
				n.Expand();
			return true;
		}

		bool ShowInFileManager(CommandContext cc) {
			IUrl u = SelectedFile ?? CurrentUrl;
			if (cc.InUpdate) {
				cc.Enabled = u != null;
				return true;
			}
			UA.TrySendFile("default", u.ToFolder());
			return true;
		}

		bool DeleteSelection(CommandContext cc) {
			List<FileBrowserNode> nodes = Selection.Nodes;
			if (cc.InUpdate) {
				cc.Enabled = AllowDelete && nodes.Count > 0 && nodes.All(n => n.CanModify);
				return true;
			}
			if (!UA.ConfirmYesNo(string.Format("Move {0} to the trash?", nodes.Count == 1 ? nodes[0].Url.Name : nodes.Count + " items"))) {
				cc.Aborted = true;
				return true;
			}
			try {
				foreach (FileBrowserNode n in nodes)
					FileSystem.Recycle(n.Url);
			} catch (Exception e) {
				UA.ReportException("Could not delete.\n\n" + e.Message);
				cc.Failed = true;
			}
			RefreshView();
			return true;
		}

		#endregion
	}
}
