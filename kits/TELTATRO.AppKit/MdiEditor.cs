using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using TELTATRO.CoreKit;
using TELTATRO.FilePackageKit;
using TELTATRO.HelpViewerKit;

namespace TELTATRO.AppKit {
	/// <summary>
	/// The main window: it holds the contained editors as MDI children, the docked panes (start page, output and
	/// the panes of its responder controllers), the main menu and tool strips, the recent files and projects,
	/// and answers the program-wide commands (open, save all, close, exit, options, windows, panes, help).
	/// </summary>
	public class MdiEditor : Editor, IExecContextHost {
		const int RecentCount = 10;
		const string StartPaneName = "StartPage";
		const string OutputPaneName = "Output";
		const string FindPaneName = "FindAndReplace";
		readonly Timer mUpdateTimer = new Timer();
		OutputTabControl mOutput;
		string mLockFile;
		bool mClosing;

		/// <summary>An empty main window; <see cref="Editor.Init"/> builds it.</summary>
		public MdiEditor() {
			CanUsePanes = true;
			SupportsFind = true;
			Size = new Size(1024, 720);
			TestFolders = new StringList();
			ExecContext = new ExecContext(this);
			mUpdateTimer.Interval = 300;
			mUpdateTimer.Tick += delegate {
				if (ContainsFocus)
					UpdateUI();
			};
		}

		#region Properties

		/// <summary>The name identifying the program's main window to the system.</summary>
		public string Win32Identifier { get; set; }

		/// <summary>Whether the program has translation memories.</summary>
		public bool SupportsTranslationMemory { get; set; }

		/// <summary>Whether the program packs projects into package files.</summary>
		public bool SupportsPackaging { get; set; }

		/// <summary>Whether a copy of each document is kept in <see cref="BackupsFolder"/> before it is saved.</summary>
		public bool SupportsBackupsFolder { get; set; }

		/// <summary>Whether the program works with source control.</summary>
		public bool SupportsSourceControl { get; set; }

		/// <summary>Whether the program finds text in documents.</summary>
		public bool SupportsFind { get; set; }

		/// <summary>Whether the program finds text in files.</summary>
		public bool SupportsFindInFiles { get; set; }

		/// <summary>Whether the program may show ribbons instead of menus (in a WPF host).</summary>
		public bool CanUseRibbons { get; set; }

		/// <summary>The folders of the test files listed in the File menu of test builds.</summary>
		public StringList TestFolders { get; set; }

		/// <summary>The wildcard patterns of the test folders inside <see cref="TestFolders"/>.</summary>
		public string TestFolderPattern { get; set; }

		/// <summary>The wildcard patterns of the test files.</summary>
		public string TestFilePattern { get; set; }

		/// <summary>Whether documents are contained editors in this window: always.</summary>
		public bool IsMdiEditor {
			get { return true; }
		}

		/// <summary>The controllers the router asks after the responder chain; they also load panes and editors.</summary>
		public List<IResponderController> ResponderControllers { get; } = new List<IResponderController>();

		/// <summary>The folder of the document backups.</summary>
		public virtual IUrl BackupsFolder {
			get { return Url.CompanyUserApplicationDataPath.AddFolder("Backups"); }
		}

		/// <summary>The program's help shown by the help commands; null when it is not installed.</summary>
		public HelpSystem HelpViewer { get; set; }

		/// <summary>The extensions of the packages that can be opened.</summary>
		public virtual string OpenPackageExtensionList {
			get { return "zip"; }
		}

		/// <summary>The output shown in the output pane; jobs of <see cref="Editor.ExecContext"/> log to it.</summary>
		OutputTabControl OutputControl {
			get {
				if (mOutput == null || mOutput.IsDisposed) {
					mOutput = new OutputTabControl();
					mOutput.Dock = DockStyle.Fill;
				}
				return mOutput;
			}
		}

		#endregion
		#region Window

		/// <summary>Makes the window an MDI container whose client area the panes dock around.</summary>
		protected override void BuildDocks() {
			if (PaneDock != null)
				return;
			IsMdiContainer = true;
			MdiClient client = Controls.OfType<MdiClient>().First();
			client.BringToFront();
			PaneDock = new PaneDockHost(this, client);
		}

		/// <summary>Builds the window (titled with the program's title), installs the default panes and starts updating the commands.</summary>
		public override void Init() {
			base.Init();
			if (Application.Shared != null)
				Text = Application.Shared.Title;
			AddDefaultPanes(PaneDock);
			foreach (Pane p in Panes.ToList())
				LoadPaneView(p);
			mUpdateTimer.Start();
		}

		/// <summary>Runs <see cref="OnAfterRootEditorLaunched"/>.</summary>
		protected override void OnShown(EventArgs e) {
			base.OnShown(e);
			OnAfterRootEditorLaunched();
		}

		/// <summary>Called once the main window is shown: opens <see cref="Editor.StartUpUrl"/>.</summary>
		protected virtual void OnAfterRootEditorLaunched() {
			if (StartUpUrl != null)
				Open(StartUpUrl);
		}

		/// <summary>The commands start at the responder of the focused control of a pane, else at the active editor.</summary>
		public override IResponder GetFirstResponder() {
			foreach (Pane p in Panes)
				if (p.ContainsFocus)
					return CommandRouter.FindResponder(FocusedControl(p) ?? p);
			Editor e = FindActiveContainedEditor();
			return e == null ? this : e.GetFirstResponder();
		}

		/// <summary>Updates the menus and tool strips, then the pane views and editors that update themselves.</summary>
		protected override void UpdateLocalUI() {
			CommandRouter.UpdateUI(this);
			foreach (Pane p in Panes.ToList()) {
				IUIUpdateConsumer c = p.View as IUIUpdateConsumer;
				if (c != null)
					c.InitiateUpdate();
			}
			foreach (Editor e in ContainedEditors.ToList()) {
				e.UpdateTitle();
				IUIUpdateConsumer c = e as IUIUpdateConsumer;
				if (c != null)
					c.InitiateUpdate();
			}
		}

		/// <summary>Counts the window as closing (<see cref="Editor.WithinClosing"/>) while its documents get their closing events, which come before its own.</summary>
		protected override void WndProc(ref Message m) {
			const int WM_CLOSE = 0x0010;
			if (m.Msg != WM_CLOSE) {
				base.WndProc(ref m);
				return;
			}
			WithinClosing++;
			try {
				base.WndProc(ref m);
			} finally {
				WithinClosing--;
			}
		}

		/// <summary>Keeps the list of open documents while the documents close with the window.</summary>
		protected override void OnFormClosing(FormClosingEventArgs e) {
			base.OnFormClosing(e);
			mClosing = !e.Cancel;
		}

		/// <summary>Stops updating the commands once closed and frees the project lock.</summary>
		protected override void OnFormClosed(FormClosedEventArgs e) {
			mUpdateTimer.Stop();
			UnlockProject();
			base.OnFormClosed(e);
		}

		#endregion
		#region Menus

		/// <summary>Adds the File, Edit, View, Tools, Window, Debug and Help menus.</summary>
		protected override void BuildMainMenu(MenuStrip menu) {
			BuildFileMenu(menu);
			BuildEditMenu(menu);
			BuildViewMenu(menu);
			BuildToolsMenu(menu);
			BuildWindowMenu(menu);
			BuildDebugMenu(menu);
			BuildHelpMenu(menu);
		}

		static void AddMenu(MenuStrip menu, string title, Action<ToolStripMenuItem> build) {
			ToolStripMenuItem item = new ToolStripMenuItem(title);
			build(item);
			if (item.DropDownItems.Count > 0)
				menu.Items.Add(item);
		}

		/// <summary>Adds the File menu.</summary>
		protected void BuildFileMenu(MenuStrip menu) {
			AddMenu(menu, "&File", BuildFileMenuItems);
		}

		/// <summary>Adds the Edit menu.</summary>
		protected void BuildEditMenu(MenuStrip menu) {
			AddMenu(menu, "&Edit", BuildEditMenuItems);
		}

		/// <summary>Adds the View menu.</summary>
		protected void BuildViewMenu(MenuStrip menu) {
			AddMenu(menu, "&View", BuildViewMenuItems);
		}

		/// <summary>Adds the Tools menu.</summary>
		protected void BuildToolsMenu(MenuStrip menu) {
			AddMenu(menu, "&Tools", BuildToolsMenuItems);
		}

		/// <summary>Adds the Window menu.</summary>
		protected void BuildWindowMenu(MenuStrip menu) {
			AddMenu(menu, "&Window", BuildWindowMenuItems);
		}

		/// <summary>Adds the Debug menu unless the debug UI is off.</summary>
		protected void BuildDebugMenu(MenuStrip menu) {
			if (!GlobalVariables.DisableDebugUI)
				AddMenu(menu, "&Debug", BuildDebugMenuItems);
		}

		/// <summary>Adds the Help menu.</summary>
		protected void BuildHelpMenu(MenuStrip menu) {
			AddMenu(menu, "&Help", BuildHelpMenuItems);
		}

		/// <summary>Open, close, save, recent files, exit.</summary>
		protected virtual void BuildFileMenuItems(ToolStripMenuItem menu) {
			new FileOpenCommand().AddTo(this, menu);
			Command.AddSeparatorTo(menu);
			new FileCloseCommand().AddTo(this, menu);
			Command.AddSeparatorTo(menu);
			new FileSaveCommand().AddTo(this, menu);
			new FileSaveAllCommand().AddTo(this, menu);
			Command.AddSeparatorTo(menu);
			ToolStripMenuItem recent = new MenuRecentFilesCommand().AddMenuTo(this, menu);
			new ToolsManageRecentFilesCommand().AddTo(this, recent);
			Command.AddSeparatorTo(recent);
			new FileOpenRecentFileCommand().AddTo(this, recent);
			Command.AddSeparatorTo(menu);
			new FileExitCommand().AddTo(this, menu);
		}

		/// <summary>Undo, redo, the clipboard commands and find and replace.</summary>
		protected virtual void BuildEditMenuItems(ToolStripMenuItem menu) {
			new EditUndoCommand().AddTo(this, menu);
			new EditRedoCommand().AddTo(this, menu);
			Command.AddSeparatorTo(menu);
			new EditCutCommand().AddTo(this, menu);
			new EditCopyCommand().AddTo(this, menu);
			new EditPasteCommand().AddTo(this, menu);
			new EditDeleteCommand().AddTo(this, menu);
			Command.AddSeparatorTo(menu);
			new EditSelectAllCommand().AddTo(this, menu);
			if (SupportsFind) {
				Command.AddSeparatorTo(menu);
				new ToolsFindAndReplacePaneCommand().AddTo(this, menu);
			}
		}

		/// <summary>Tool bars, start page, output, status bar.</summary>
		protected virtual void BuildViewMenuItems(ToolStripMenuItem menu) {
			BuildToolbarsMenu(menu);
			Command.AddSeparatorTo(menu);
			new ViewOpenStartPageCommand().AddTo(this, menu);
			new ViewOpenOutputCommand().AddTo(this, menu);
			Command.AddSeparatorTo(menu);
			new ViewToggleShowStatusBarCommand().AddTo(this, menu);
		}

		/// <summary>Options.</summary>
		protected virtual void BuildToolsMenuItems(ToolStripMenuItem menu) {
			new ToolsOptionsCommand().AddTo(this, menu);
		}

		/// <summary>Close all, pane commands and layout, window list.</summary>
		protected virtual void BuildWindowMenuItems(ToolStripMenuItem menu) {
			new WindowCloseAllCommand().AddTo(this, menu);
			new WindowCloseAllExceptThisOneCommand().AddTo(this, menu);
			Command.AddSeparatorTo(menu);
			ToolStripMenuItem layout = new MenuPaneLayoutCommand().AddMenuTo(this, menu);
			BuildWindowLayoutMenuItems(layout);
			Command.AddSeparatorTo(menu);
			new WindowActivateCommand().AddTo(this, menu);
			new WindowManageCommand().AddTo(this, menu);
		}

		/// <summary>The debug commands: none in the base.</summary>
		protected virtual void BuildDebugMenuItems(ToolStripMenuItem menu) {
		}

		/// <summary>The user forums.</summary>
		void BuildHelpMenuItems(ToolStripMenuItem menu) {
			new HelpGotoUserForumsCommand().AddTo(this, menu);
		}

		/// <summary>Adds a Toolbars submenu that shows or hides each tool strip.</summary>
		protected void BuildToolbarsMenu(ToolStripMenuItem menu) {
			ToolStripMenuItem bars = new ToolStripMenuItem("&Toolbars");
			foreach (CustomToolStrip strip in ToolStrips.Values) {
				ViewOpenToolStripCommand c = new ViewOpenToolStripCommand();
				c.DefaultArgument = strip.Name;
				c.Caption = strip.Text;
				c.AddTo(this, bars);
			}
			if (bars.DropDownItems.Count > 0)
				menu.DropDownItems.Add(bars);
		}

		/// <summary>Adds a Test Folders submenu listing the test files found in <see cref="TestFolders"/>.</summary>
		protected void BuildMainTestFoldersMenu(ToolStripMenuItem menu) {
			ToolStripMenuItem tests = new ToolStripMenuItem("&Test Folders");
			foreach (string folder in TestFolders) {
				IUrl root = new Url(folder.EndsWith("/") ? folder : folder + "/");
				if (!root.DoesDirectoryExist())
					continue;
				UrlList folders = FileSystem.Shared.CollectFolders(root, TestFolderPattern ?? "*");
				folders.Insert(0, root.ToUrl());
				foreach (Url f in folders)
					foreach (Url file in FileSystem.Shared.CollectFiles(f, TestFilePattern ?? "*", FileTreeOperation.DirectoryOnly)) {
						FileOpenThisFileCommand c = new FileOpenThisFileCommand(file);
						c.Caption = file.ToRelativeFileName(root);
						c.AddTo(this, tests);
					}
			}
			if (tests.DropDownItems.Count > 0)
				menu.DropDownItems.Add(tests);
		}

		/// <summary>Adds the window layouts: cascade and tile.</summary>
		protected void BuildWindowLayoutMenuItems(ToolStripMenuItem item) {
			item.DropDownItems.Add("&Cascade", null, delegate { LayoutMdi(MdiLayout.Cascade); });
			item.DropDownItems.Add("Tile &Horizontally", null, delegate { LayoutMdi(MdiLayout.TileHorizontal); });
			item.DropDownItems.Add("Tile &Vertically", null, delegate { LayoutMdi(MdiLayout.TileVertical); });
			item.DropDownItems.Add("&Arrange Icons", null, delegate { LayoutMdi(MdiLayout.ArrangeIcons); });
		}

		#endregion
		#region Contained editors

		/// <summary>Opens url in a contained editor.</summary>
		public override bool Open(IUrl url) {
			EnsureInit();
			return OpenContainedEditor(url);
		}

		/// <summary>
		/// A new editor for url from the <see cref="IEditorLoader"/> controllers, a browser for a url opened as html (or an html
		/// file that no controller takes, such as a report reopened with its project), or null.
		/// </summary>
		protected override Editor NewContainedEditor(IUrl url) {
			foreach (IEditorLoader loader in ResponderControllers.OfType<IEditorLoader>()) {
				Editor e = loader.CreateEditor(url);
				if (e != null)
					return e;
			}
			if (url.OpenAs == "html" || url.HasExtensionIn("html"))
				return new WebBrowserEditor();
			return base.NewContainedEditor(url);
		}

		/// <summary>Makes e an MDI child of this window.</summary>
		protected override void AddContainedEditor(Editor e) {
			EnsureInit();
			e.MdiParent = this;
			base.AddContainedEditor(e);
		}

		/// <summary>Shows e maximized in the client area.</summary>
		protected override void ActivateContainedEditor(Editor e) {
			if (!e.Visible) {
				e.WindowState = FormWindowState.Maximized;
				e.Show();
			}
			ActivateMdiChild(e);
			e.Activate();
			SaveOpenDocuments();
		}

		/// <summary>The active MDI child.</summary>
		public override Editor FindActiveContainedEditor() {
			return ActiveMdiChild as Editor ?? base.FindActiveContainedEditor();
		}

		/// <summary>Forgets e and the stored list of open documents; the keyboard goes back to the window when e held it.</summary>
		protected override void OnContainedEditorClosed(Editor e) {
			base.OnContainedEditorClosed(e);
			SaveOpenDocuments();
			if (!ContainsFocus && !mClosing && Form.ActiveForm == null)
				Activate(); // Mono leaves that to a window manager
		}

		/// <summary>Stores a backup of url in <see cref="BackupsFolder"/>, when backups are on and url exists.</summary>
		internal void BackupFile(IUrl url) {
			if (!SupportsBackupsFolder || !url.DoesFileExist())
				return;
			string name = string.Format("{0} {1:yyyyMMdd HHmmss}{2}", url.NameWithoutExtension, DateTime.Now,
				string.IsNullOrEmpty(url.Extension) ? "" : "." + url.Extension);
			FileSystem.Shared.TryCopyFile(url, BackupsFolder.AddFile(name));
		}

		/// <summary>
		/// Makes files ready for action: with <see cref="SupportsSourceControl"/>, the read-only ones (not checked out) are made
		/// writable once the user agrees for all of them. No leaves them read-only.
		/// </summary>
		protected DialogAllResult TryCheckOut(UrlList files, CheckOutAction action) {
			List<IUrl> locked = SupportsSourceControl ? files.Where(u => FileSystem.Shared.IsReadOnly(u)).Cast<IUrl>().ToList() : new List<IUrl>();
			if (locked.Count == 0)
				return DialogAllResult.Yes;
			UA.Format("{0} files are read-only, possibly not checked out from source control. Make them writable?", locked.Count);
			DialogResult answer = UA.ConfirmYesNoCancel();
			if (answer == DialogResult.Yes)
				locked.ForEach(u => FileSystem.Shared.SetReadOnly(u, false));
			return answer == DialogResult.Yes ? DialogAllResult.Yes : answer == DialogResult.No ? DialogAllResult.No : DialogAllResult.Cancel;
		}

		#endregion
		#region Projects and recent files

		/// <summary>The registry of the recent files (of the open project), or null for none.</summary>
		protected virtual Registry GetRecentFilesRegistry() {
			return new Registry(Registry, "RecentFiles");
		}

		/// <summary>The registry of the documents open in the project, or null for none.</summary>
		protected virtual Registry GetOpenDocumentsRegistry() {
			return new Registry(Registry, "OpenDocuments");
		}

		/// <summary>Records url in the recent files.</summary>
		protected override void AddRecentFile(IUrl url) {
			if (!url.IsEmpty && url.DoesFileExist())
				AddToList(GetRecentFilesRegistry(), url);
		}

		/// <summary>The recent files, newest first.</summary>
		UrlList GetRecentFiles() {
			return ReadList(GetRecentFilesRegistry());
		}

		/// <summary>Records url in the recent projects.</summary>
		protected void AddRecentProject(IUrl url) {
			AddToList(new Registry(Registry, "RecentProjects"), url);
		}

		/// <summary>The recent projects, newest first.</summary>
		public virtual UrlList GetRecentProjects() {
			return ReadList(new Registry(Registry, "RecentProjects"));
		}

		/// <summary>The urls listed on the start page: the recent projects.</summary>
		protected virtual UrlList GetStartPageUrls() {
			return GetRecentProjects();
		}

		static UrlList ReadList(Registry r) {
			if (r == null)
				return new UrlList();
			using (r)
				return new UrlList(r.GetStringList());
		}

		static void AddToList(Registry r, IUrl url) {
			if (r == null)
				return;
			using (r) {
				StringList list = r.GetStringList();
				list.RemoveAll(url.ToString());
				list.Insert(0, url.ToString());
				if (list.Count > RecentCount)
					list.RemoveRange(RecentCount, list.Count - RecentCount);
				r.SetList(list);
			}
		}

		void SaveOpenDocuments() {
			if (WithinCloseAll > 0 || WithinClosing > 0 || mClosing)
				return;
			Registry r = GetOpenDocumentsRegistry();
			if (r == null)
				return;
			using (r)
				r.SetList(new StringList(ContainedEditors.Where(e => e.CurrentUrl != null).Select(e => e.CurrentUrl.ToString())));
		}

		/// <summary>Reopens the documents that were open in the project just opened.</summary>
		protected override void OnOpened() {
			base.OnOpened();
			foreach (Url u in ReadList(GetOpenDocumentsRegistry()))
				if (u.DoesFileExist() && FindContainedEditor(u) == null)
					OpenContainedEditor(u);
		}

		/// <summary>Closes the project: the base closes the documents and frees the project lock.</summary>
		public override bool CloseCurrentProject() {
			if (!SaveDirtyContainedEditors())
				return false;
			if (!CloseAllContainedEditors())
				return false;
			CloseProject();
			return true;
		}

		/// <summary>Frees the lock of the project.</summary>
		protected virtual void CloseProject() {
			UnlockProject();
		}

		/// <summary>Locks the project at url for this program; false when another running program has it.</summary>
		protected bool LockProject(IUrl url) {
			string hash;
			using (MD5 md5 = MD5.Create())
				hash = BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(url.ToFileSystemPath()))).Replace("-", "");
			string file = Path.Combine(Path.GetTempPath(), "TorbeTra-" + hash + ".lock");
			int pid = Process.GetCurrentProcess().Id;
			int owner;
			if (file != mLockFile && File.Exists(file) && int.TryParse(File.ReadAllText(file), out owner) && owner != pid) {
				try {
					Process.GetProcessById(owner);
					return false;
				} catch (ArgumentException) {
				}
			}
			UnlockProject();
			File.WriteAllText(file, pid.ToString());
			mLockFile = file;
			return true;
		}

		void UnlockProject() {
			if (mLockFile == null)
				return;
			try {
				File.Delete(mLockFile);
			} catch (IOException) {
			}
			mLockFile = null;
		}

		/// <summary>Whether url may be replaced by another file.</summary>
		protected virtual bool AllowReplaceFile(IUrl url) {
			return !FileSystem.Shared.IsReadOnly(url);
		}

		/// <summary>Passes a change of the file system made outside the program to the editors of the file.</summary>
		public void OnFileSystemChangedOutside(FileSystemEventArgs e) {
			if (DisableFileSystemEvents > 0 || IsDisposed)
				return;
			if (InvokeRequired) {
				BeginInvoke(new Action<FileSystemEventArgs>(OnFileSystemChangedOutside), e);
				return;
			}
			RenamedEventArgs re = e as RenamedEventArgs;
			IUrl url = new Url(re != null ? re.OldFullPath : e.FullPath);
			foreach (Editor ed in ContainedEditors.ToList()) {
				if (!url.Equals(ed.CurrentUrl) || ed.DisableFileSystemEvents > 0)
					continue;
				if (re != null)
					ed.OnFileRenamedOutside(re);
				else if (e.ChangeType == WatcherChangeTypes.Changed || e.ChangeType == WatcherChangeTypes.Created)
					ed.CheckReload();
			}
		}

		/// <summary>A file or folder was created, deleted or renamed below the project: the panes and editors update.</summary>
		protected void OnFileSetEvent1(FileSystemEventArgs e) {
			if (IsDisposed)
				return;
			if (InvokeRequired) {
				BeginInvoke(new Action<FileSystemEventArgs>(OnFileSetEvent1), e);
				return;
			}
			UpdateUI();
		}

		/// <summary>Opens the file of a log entry.</summary>
		public virtual void OpenLogEntry(LogEntry e) {
			if (!string.IsNullOrEmpty(e.File) && File.Exists(e.File))
				Open(new Url(e.File));
		}

		/// <summary>Prepares the dialog of the Open command.</summary>
		protected virtual void InitOpenFileDialog(OpenFileDialog dlg) {
			dlg.Filter = "All Files (*.*)|*.*";
			dlg.RestoreDirectory = true;
		}

		/// <summary>Sets what goes into a package of the current project: the base packs nothing more.</summary>
		protected virtual void InitFilePackageController(IFilePackageCreator p) {
		}

		/// <summary>Sets which project files an unpacked package must hold: the base asks for none.</summary>
		protected virtual void InitFileUnpackerController(IFilePackageUnpacker p) {
		}

		/// <summary>Adds the pages of the Options dialog: none in the base.</summary>
		protected virtual void LoadOptionsDialog(PropertiesDialog dialog) {
		}

		/// <summary>The wildcard patterns of the files searched for the find filter controlString.</summary>
		public virtual string GetFindFilePatterns(string controlString) {
			return "*";
		}

		/// <summary>Lists the find filters in patterns.</summary>
		public virtual void LoadFindFileFilters(Dialog dlg, ComboBox patterns) {
			dlg.AddList(patterns, "all", "All Files");
		}

		#endregion
		#region Panes

		/// <summary>Installs the panes shown from the start: those of the <see cref="IDefaultPaneLoader"/> controllers.</summary>
		protected virtual void AddDefaultPanes(IPaneDock podDock) {
			foreach (IDefaultPaneLoader loader in ResponderControllers.OfType<IDefaultPaneLoader>())
				loader.AddDefaultPanes(podDock);
		}

		/// <summary>The view of the start page, the output, find and replace, or a pane of the <see cref="IPaneLoader"/> controllers.</summary>
		protected override IPaneView NewPaneView(Pane pane) {
			if (pane.Name == StartPaneName)
				return NewStartPaneView(pane);
			if (pane.Name == OutputPaneName) {
				pane.InitFromCommand(new ViewOpenOutputCommand());
				PaneView v = new PaneView();
				v.Controls.Add(OutputControl);
				return v;
			}
			if (pane.Name == FindPaneName) {
				pane.InitFromCommand(new ToolsFindAndReplacePaneCommand());
				return new FindAndReplacePaneView(this);
			}
			foreach (IPaneLoader loader in ResponderControllers.OfType<IPaneLoader>()) {
				IPaneView view = loader.NewPaneView(pane);
				if (view != null)
					return view;
			}
			return base.NewPaneView(pane);
		}

		/// <summary>The start page: the recent projects, opened by a double click.</summary>
		protected virtual IPaneView NewStartPaneView(Pane pane) {
			pane.Title = "Start Page";
			PaneView v = new PaneView();
			ListBox list = new ListBox();
			list.Dock = DockStyle.Fill;
			list.IntegralHeight = false;
			foreach (Url u in GetStartPageUrls())
				list.Items.Add(new DialogItem(u, u.ToUIString()));
			list.DoubleClick += delegate {
				DialogItem item = list.SelectedItem as DialogItem;
				if (item != null)
					Open((IUrl)item.Value);
			};
			v.Controls.Add(list);
			return v;
		}

		Pane OpenPane(string name, DockStyle dock, int size) {
			Pane p = PaneDock.FindPane(name);
			if (p == null) {
				p = new Pane();
				p.Name = name;
				p.Dock = dock;
				p.Width = size;
				p.Height = size;
				p = PaneDock.InstallPane(p);
				LoadPaneView(p);
			}
			p.BringPaneToFrontAndFocus();
			return p;
		}

		#endregion
		#region IExecContextHost

		/// <summary>Shows entry in the output pane (opened for errors).</summary>
		public void Log(string pod, LogEntry entry) {
			if (InvokeRequired) {
				BeginInvoke(new Action<string, LogEntry>(Log), pod, entry);
				return;
			}
			OutputControl.Log(pod, entry);
			if (pod == "erroroutput" && IsHandleCreated && PaneDock != null) {
				OpenPane(OutputPaneName, DockStyle.Bottom, 150);
				OutputControl.SetOutputMode(OutputControlMode.Errors);
			}
		}

		/// <summary>Shows text on the status bar.</summary>
		public void SetStatus(int line, string text) {
			if (InvokeRequired)
				BeginInvoke(new Action<int, string>(SetStatus), line, text);
			else
				SetStatus(text);
		}

		/// <summary>Jobs of the main window are not aborted by the user.</summary>
		public bool UserAborted {
			get { return false; }
		}

		#endregion
		#region Commands

		/// <summary>Answers the program-wide commands, then the document commands.</summary>
		public override bool OnCommand(CommandContext cc) {
			Command c = cc.Command;
			if (c is FileOpenCommand)
				return OnFileOpenCommand(cc);
			if (c is FileOpenThisFileCommand)
				return OnFileOpenThisFileCommand(cc);
			if (c is FileOpenRecentFileCommand)
				return OnOpenRecentCommand(cc, GetRecentFiles());
			if (c is FileOpenRecentProjectCommand)
				return OnOpenRecentCommand(cc, GetRecentProjects());
			if (c is ToolsManageRecentFilesCommand)
				return OnManageRecentCommand(cc, GetRecentFilesRegistry());
			if (c is ToolsManageRecentProjectsCommand)
				return OnManageRecentCommand(cc, new Registry(Registry, "RecentProjects"));
			if (c is MenuRecentFilesCommand || c is MenuRecentProjectsCommand || c is MenuPaneLayoutCommand)
				return OnSubmenuCommand(cc, true);
			if (c is FileCloseCommand)
				return OnSubmenuCommand(cc, false);
			if (c is FileCloseProjectCommand)
				return OnFileCloseProjectCommand(cc);
			if (c is FileSaveAllCommand)
				return OnFileSaveAllCommand(cc);
			if (c is FileExitCommand)
				return OnFileExitCommand(cc);
			if (c is ToolsOptionsCommand)
				return OnToolsOptionsCommand(cc);
			if (c is WindowCloseAllCommand || c is WindowCloseAllExceptThisOneCommand)
				return OnWindowCloseAllCommand(cc);
			if (c is WindowActivateCommand)
				return OnWindowActivateCommand(cc);
			if (c is WindowManageCommand)
				return OnWindowManageCommand(cc);
			if (c is PaneToggleDockableCommand || c is PaneToggleAutoHideCommand || c is PaneToggleFloatingCommand)
				return OnSubmenuCommand(cc, false);
			if (c is ViewOpenStartPageCommand)
				return OnOpenPaneCommand(cc, StartPaneName, DockStyle.Right, 400);
			if (c is ViewOpenOutputCommand)
				return OnOpenPaneCommand(cc, OutputPaneName, DockStyle.Bottom, 150);
			if (c is ToolsFindAndReplacePaneCommand && SupportsFind)
				return OnOpenPaneCommand(cc, FindPaneName, DockStyle.Right, 300);
			if (c is ViewToggleShowStatusBarCommand)
				return OnViewToggleShowStatusBarCommand(cc);
			if (c is ViewOpenToolStripCommand)
				return OnViewOpenToolStripCommand(cc);
			if (c is ViewOpenSelectionCommand)
				return OnViewOpenSelectionCommand(cc);
			if (c is MenuBackupsCommand)
				return OnMenuBackupsCommand(cc);
			if (c is ViewOpenBackupsFolderPaneCommand)
				return OnViewOpenBackupsFolderPaneCommand(cc);
			if (c is HelpGotoUserForumsCommand)
				return OnHelpGotoUserForumsCommand(cc);
			if (c is HelpContentsCommand || c is HelpSearchCommand)
				return OnHelpContentsCommand(cc);

			return base.OnCommand(cc);
		}

		/// <summary>Enables a submenu (enabled) or disables a command that applies to nothing here.</summary>
		bool OnSubmenuCommand(CommandContext cc, bool enabled) {
			if (cc.InUpdate)
				cc.Enabled = enabled;
			return true;
		}

		/// <summary>Asks for files and opens them.</summary>
		protected bool OnFileOpenCommand(CommandContext cc) {
			if (cc.InUpdate)
				return true;
			using (OpenFileDialog dlg = new OpenFileDialog()) {
				dlg.Multiselect = true;
				InitOpenFileDialog(dlg);
				DialogResult result = dlg.ShowDialog(this);
				Activate(); // gives the keyboard back to the active editor: Mono leaves that to a window manager
				if (result != DialogResult.OK) {
					cc.Aborted = true;
					return true;
				}
				foreach (string file in dlg.FileNames)
					if (!Open(new Url(file)))
						cc.Failed = true;
			}
			return true;
		}

		/// <summary>Opens the url given as argument.</summary>
		protected bool OnFileOpenThisFileCommand(CommandContext cc) {
			IUrl url = ArgumentUrl(cc);
			if (cc.InUpdate) {
				cc.Enabled = url != null;
				return true;
			}
			if (url == null || !OpenContainedEditor(url))
				cc.Failed = true;
			return true;
		}

		static IUrl ArgumentUrl(CommandContext cc) {
			DialogItem item = cc.Argument as DialogItem;
			object value = item != null ? item.Value : cc.Argument;
			if (value is string)
				return new Url((string)value);
			return value as IUrl;
		}

		/// <summary>Lists list as the items of the command and opens the one chosen.</summary>
		bool OnOpenRecentCommand(CommandContext cc, UrlList list) {
			if (cc.InUpdate) {
				cc.Enabled = list.Count > 0;
				DialogItemList items = new DialogItemList();
				foreach (Url u in list)
					items.Add(new DialogItem(u, u.ToUIString()));
				cc.Items = items;
				return true;
			}
			IUrl url = ArgumentUrl(cc);
			if (url == null || !Open(url))
				cc.Failed = true;
			return true;
		}

		/// <summary>Lets the user remove entries of the recent list stored in r.</summary>
		bool OnManageRecentCommand(CommandContext cc, Registry r) {
			if (r == null) {
				if (cc.InUpdate)
					cc.Enabled = false;
				return true;
			}
			using (r) {
				StringList list = r.GetStringList();
				if (cc.InUpdate) {
					cc.Enabled = list.Count > 0;
					return true;
				}
				StringList kept = PickFromList("Recent", "Select the entries to remove:", list, "Remove");
				if (kept == null)
					cc.Aborted = true;
				else
					r.SetList(kept);
			}
			return true;
		}

		/// <summary>Shows list in a dialog with a button named action that removes the selected entries; the remaining list, or null when cancelled.</summary>
		StringList PickFromList(string title, string prompt, StringList list, string action) {
			using (Form f = new Form()) {
				f.Text = title;
				f.StartPosition = FormStartPosition.CenterParent;
				f.Size = new Size(480, 360);
				f.MinimizeBox = f.MaximizeBox = false;
				f.ShowInTaskbar = false;
				ListBox box = new ListBox { Dock = DockStyle.Fill, SelectionMode = SelectionMode.MultiExtended, IntegralHeight = false };
				box.Items.AddRange(list.ToArray());
				FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
				Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
				Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
				Button remove = new Button { Text = action };
				remove.Click += delegate {
					foreach (object o in box.SelectedItems.Cast<object>().ToList())
						box.Items.Remove(o);
				};
				buttons.Controls.AddRange(new Control[] { cancel, ok, remove });
				f.Controls.Add(box);
				f.Controls.Add(new Label { Text = prompt, Dock = DockStyle.Top });
				f.Controls.Add(buttons);
				f.AcceptButton = ok;
				f.CancelButton = cancel;
				DialogResult result = f.ShowDialog(this);
				Activate(); // gives the keyboard back to the active editor: Mono leaves that to a window manager
				if (result != DialogResult.OK)
					return null;
				return new StringList(box.Items.Cast<string>());
			}
		}

		/// <summary>Closes the project.</summary>
		protected bool OnFileCloseProjectCommand(CommandContext cc) {
			if (cc.InUpdate) {
				cc.Enabled = CurrentUrl != null;
				return true;
			}
			if (!CloseCurrentProject())
				cc.Aborted = true;
			return true;
		}

		/// <summary>Saves every changed document.</summary>
		protected bool OnFileSaveAllCommand(CommandContext cc) {
			if (cc.InUpdate) {
				cc.Enabled = ContainedEditors.Any(e => e.HasChangesToSave());
				return true;
			}
			if (!SaveDirtyContainedEditors(true))
				cc.Failed = true;
			return true;
		}

		/// <summary>Closes the main window.</summary>
		protected bool OnFileExitCommand(CommandContext cc) {
			if (cc.InUpdate)
				return true;
			Close();
			if (!IsDisposed)
				cc.Aborted = true;
			return true;
		}

		/// <summary>Shows the options dialog.</summary>
		protected bool OnToolsOptionsCommand(CommandContext cc) {
			if (cc.InUpdate)
				return true;
			using (PropertiesDialog dlg = new PropertiesDialog()) {
				dlg.Text = "Options";
				LoadOptionsDialog(dlg);
				if (dlg.Run(this) == DialogResult.Cancel)
					cc.Aborted = true;
			}
			return true;
		}

		/// <summary>Closes all documents (but the active one).</summary>
		protected bool OnWindowCloseAllCommand(CommandContext cc) {
			bool exceptActive = cc.Command is WindowCloseAllExceptThisOneCommand;
			Editor active = FindActiveContainedEditor();
			if (cc.InUpdate) {
				cc.Enabled = ContainedEditors.Count > (exceptActive ? 1 : 0);
				return true;
			}
			if (!CloseAllContainedEditors(exceptActive ? active : null))
				cc.Aborted = true;
			return true;
		}

		/// <summary>Lists the open documents as the items of the command and activates the one chosen.</summary>
		protected bool OnWindowActivateCommand(CommandContext cc) {
			if (cc.InUpdate) {
				cc.Enabled = ContainedEditors.Count > 0;
				DialogItemList items = new DialogItemList();
				foreach (Editor e in ContainedEditors)
					items.Add(new DialogItem(e, e.Text));
				cc.Items = items;
				return true;
			}
			DialogItem item = cc.Argument as DialogItem;
			Editor ed = (item != null ? item.Value : cc.Argument) as Editor;
			if (ed == null || ed.IsDisposed)
				cc.Failed = true;
			else
				ActivateContainedEditor(ed);
			return true;
		}

		/// <summary>Lets the user close some of the open documents.</summary>
		protected bool OnWindowManageCommand(CommandContext cc) {
			if (cc.InUpdate) {
				cc.Enabled = ContainedEditors.Count > 0;
				return true;
			}
			List<Editor> editors = ContainedEditors.ToList();
			StringList titles = new StringList(editors.Select(e => e.Text));
			StringList kept = PickFromList("Windows", "Select the windows to close:", titles, "Close");
			if (kept == null) {
				cc.Aborted = true;
				return true;
			}
			for (int i = 0; i < editors.Count; i++) {
				if (kept.Contains(titles[i]))
					continue;
				editors[i].Close();
				if (!editors[i].IsDisposed) {
					cc.Aborted = true;
					break;
				}
			}
			return true;
		}

		bool OnOpenPaneCommand(CommandContext cc, string name, DockStyle dock, int size) {
			if (cc.InUpdate) {
				cc.Checked = PaneDock != null && PaneDock.FindPane(name) != null;
				return true;
			}
			OpenPane(name, dock, size);
			return true;
		}

		/// <summary>Shows or hides the status bar.</summary>
		protected bool OnViewToggleShowStatusBarCommand(CommandContext cc) {
			if (cc.InUpdate) {
				cc.Enabled = StatusBar != null;
				cc.Checked = StatusBar != null && StatusBar.Visible;
				return true;
			}
			StatusBar.Visible = !StatusBar.Visible;
			return true;
		}

		/// <summary>Shows or hides the tool strip named by the argument.</summary>
		protected virtual bool OnViewOpenToolStripCommand(CommandContext cc) {
			CustomToolStrip strip;
			ToolStrips.TryGetValue(cc.Argument as string ?? "", out strip);
			if (cc.InUpdate) {
				cc.Enabled = strip != null;
				cc.Checked = strip != null && strip.Visible;
				return true;
			}
			if (strip != null)
				strip.Visible = !strip.Visible;
			return true;
		}

		/// <summary>Opens the url given as argument (the selection of a view).</summary>
		protected virtual bool OnViewOpenSelectionCommand(CommandContext cc) {
			return OnFileOpenThisFileCommand(cc);
		}

		/// <summary>Lists the backups of the active document as items and opens the one chosen.</summary>
		protected bool OnMenuBackupsCommand(CommandContext cc) {
			Editor active = FindActiveContainedEditor();
			if (cc.InUpdate) {
				UrlList backups = new UrlList();
				if (active != null && active.CurrentUrl != null && BackupsFolder.DoesDirectoryExist())
					backups = FileSystem.Shared.CollectFiles(BackupsFolder, active.CurrentUrl.NameWithoutExtension + " *", FileTreeOperation.DirectoryOnly);
				cc.Enabled = backups.Count > 0;
				DialogItemList items = new DialogItemList();
				foreach (Url u in backups.OrderByDescending(u => u.Name))
					items.Add(new DialogItem(u, u.Name));
				cc.Items = items;
				return true;
			}
			IUrl url = ArgumentUrl(cc);
			if (url == null || !Open(url))
				cc.Failed = true;
			return true;
		}

		/// <summary>Shows the backups folder in a pane; a double click opens a backup.</summary>
		protected bool OnViewOpenBackupsFolderPaneCommand(CommandContext cc) {
			const string name = "Backups";
			if (cc.InUpdate) {
				cc.Enabled = SupportsBackupsFolder;
				cc.Checked = PaneDock.FindPane(name) != null;
				return true;
			}
			Pane p = PaneDock.FindPane(name);
			if (p == null) {
				p = new Pane { Name = name, Dock = DockStyle.Left, Width = 250 };
				p = PaneDock.InstallPane(p);
				p.InitFromCommand(cc.Command);
				PaneView v = new PaneView();
				ListBox list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
				if (BackupsFolder.DoesDirectoryExist())
					foreach (Url u in FileSystem.Shared.CollectFiles(BackupsFolder, "*", FileTreeOperation.DirectoryOnly).OrderByDescending(u => u.TryGetLastWriteTime()))
						list.Items.Add(new DialogItem(u, u.Name));
				list.DoubleClick += delegate {
					DialogItem item = list.SelectedItem as DialogItem;
					if (item != null)
						Open((IUrl)item.Value);
				};
				v.Controls.Add(list);
				p.View = v;
			}
			p.BringPaneToFrontAndFocus();
			return true;
		}

		/// <summary>Lists the known translation memories as the items of the command and opens the one chosen.</summary>
		protected bool OnEditDatabaseCommand(CommandContext cc) {
			if (cc.InUpdate)
				return ListTranslationMemories(cc, false);
			IUrl url = ArgumentUrl(cc);
			if (url == null || !OpenContainedEditor(url))
				cc.Failed = true;
			return true;
		}

		/// <summary>Lists the known translation memories (with serverOnly, not the local files) as the items of cc, for a submenu of them,
		/// a server's without its password.</summary>
		protected bool ListTranslationMemories(CommandContext cc, bool serverOnly) {
			DialogItemList items = new DialogItemList();
			foreach (string tm in Registry.SharedTorbeTra.GetProtectedStringList(GlobalVariables.TranslationMemoryProvidersKey))
				if (!serverOnly || !new Url(tm).IsLocalFile)
					items.Add(new DialogItem(new Url(tm), System.Text.RegularExpressions.Regex.Replace(tm, "^([a-z]+://[^/:@]*):[^/@]*@", "$1@")));
			cc.Items = items;
			cc.Enabled = SupportsTranslationMemory && items.Count > 0;
			return true;
		}

		/// <summary>Shows the help.</summary>
		protected bool OnHelpContentsCommand(CommandContext cc) {
			if (cc.InUpdate) {
				cc.Enabled = HelpViewer != null;
				return true;
			}
			HelpViewer.Show();
			return true;
		}

		/// <summary>Opens the user forums in the web browser.</summary>
		protected bool OnHelpGotoUserForumsCommand(CommandContext cc) {
			IUrl url = Application.Shared == null ? null : Application.Shared.UserForumsUrl;
			if (cc.InUpdate) {
				cc.Enabled = url != null;
				return true;
			}
			UA.TrySendFile("default", url);
			return true;
		}

		#endregion
	}
}
