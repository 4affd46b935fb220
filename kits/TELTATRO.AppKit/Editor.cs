using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using TELTATRO.CoreKit;
using TELTATRO.XmlKit;

namespace TELTATRO.AppKit {
	/// <summary>
	/// A document window: it opens, edits and saves the document at <see cref="CurrentUrl"/>, shows it in
	/// <see cref="EditorBody"/> with its tool strips, info bar, status bar and docked panes, keeps its undo
	/// stack and answers the commands routed to it. An editor may hold contained editors (see <see cref="MdiEditor"/>)
	/// or be shown inside another editor's pane.
	/// </summary>
	public class Editor : Form, IPaneView, IResponder, IOperationOriginator, IPropertyHolder, IKeyRouter {
		readonly List<Editor> mContainedEditors = new List<Editor>();
		readonly Dictionary<string, CustomToolStrip> mToolStrips = new Dictionary<string, CustomToolStrip>();
		readonly Dictionary<Keys, Command> mAccelerators = new Dictionary<Keys, Command>();
		readonly List<BackgroundWorker> mWorkers = new List<BackgroundWorker>();
		bool mInitialized;
		Registry mRegistry;
		ExecContext mExecContext;
		ToolStripPanel mToolStripPanel;
		StatusStrip mStatusBar;
		ToolStripStatusLabel mStatusLabel;
		Label mEmptyNote;
		NotifyIcon mNotifyIcon;
		OperationManager mOperationManager;
		ITermbaseAdminController mTermbaseAdminController;

		/// <summary>An empty editor; <see cref="Init"/> builds its window.</summary>
		public Editor() {
			CanSave = true;
			CanSaveAs = true;
			CanSaveTo = true;
			CanAutoReload = true; // editors that must not reload turn it off
			CanUseMenuStrip = true;
			AutoSelectOnOpen = true;
			KeyPreview = true;
			mOperationManager = new OperationManager(this);
			mOperationManager.AfterDo += AutoSave;
			mOperationManager.AfterUndo += AutoSave;
			mOperationManager.AfterRedo += AutoSave;
		}

		/// <summary>
		/// The editor saves only when it has a url, so autosave never opens a save dialog.
		/// </summary>
		void AutoSave(object sender, OperationEventArgs e) {
			if (AutoSaveAfterEachOperation && CurrentUrl != null)
				Save();
		}

		#region Properties

		/// <summary>The document shown, or null.</summary>
		public IUrl CurrentUrl { get; set; }

		/// <summary>The document to open when the editor starts.</summary>
		public IUrl StartUpUrl { get; set; }

		/// <summary>Tells and asks the user.</summary>
		public UserAssistent UA {
			get { return smUA; }
		}

		/// <summary>
		/// One instance serves every editor.
		/// </summary>
		static readonly UserAssistent smUA = new UserAssistent();

		/// <summary>The number of unsaved changes; 0 when the document is saved. The title shows it on the next UI update.</summary>
		public int Modified { get; set; }

		/// <summary>The XML document edited, when the editor edits one.</summary>
		public XmlDocument Document { get; set; }

		/// <summary>When the document file was last written as this editor saw it.</summary>
		public DateTime OpenTime { get; set; }

		/// <summary>The write time of the document file the user was last asked to reload.</summary>
		public DateTime AskReloadTime { get; set; }

		/// <summary>Whether the document may not be changed.</summary>
		public bool ReadOnly { get; set; }

		/// <summary>Whether the editor works without a window (for searching files, for example).</summary>
		public bool IsWorker { get; set; }

		/// <summary>Whether the title shows the file name without extension.</summary>
		public bool HideExtension { get; set; }

		/// <summary>Whether the document can be saved.</summary>
		public bool CanSave { get; set; }

		/// <summary>Whether the document can be saved under a new name.</summary>
		public bool CanSaveAs { get; set; }

		/// <summary>Whether a copy of the document can be saved elsewhere.</summary>
		public bool CanSaveTo { get; set; }

		/// <summary>Whether the document is reloaded when its file changes outside.</summary>
		public bool CanAutoReload { get; set; }

		/// <summary>Whether the editor is selected only once it finished loading.</summary>
		public bool DelaySelectOnOpen { get; set; }

		/// <summary>Whether the editor's primary control is selected when it opened.</summary>
		public bool AutoSelectOnOpen { get; set; }

		/// <summary>Whether the document is saved after each operation.</summary>
		public bool AutoSaveAfterEachOperation { get; set; }

		/// <summary>Set when closing or a command was refused.</summary>
		public bool Aborted { get; set; }

		/// <summary>Whether <see cref="Init"/> skips loading the settings.</summary>
		public bool SkipLoadSettings { get; set; }

		/// <summary>Whether the editor shows an info bar.</summary>
		public bool EnableInfoBar { get; set; }

		/// <summary>Whether the editor has a menu strip.</summary>
		public bool CanUseMenuStrip { get; set; }

		/// <summary>Whether the editor's views are laid out in panes of its own; views go into <see cref="EditorBody"/> otherwise.</summary>
		public bool CanUsePanes { get; protected set; }

		/// <summary>Whether a top-level editor shows a notification icon.</summary>
		public bool CanUseNotifyIcon { get; set; }

		/// <summary>Whether the program has termbases.</summary>
		public bool SupportsTermbase { get; set; }

		/// <summary>The termbases of the program (see <see cref="LoadTermbaseAdminController"/>): this editor's, else those of the editor holding it; null when none were loaded.</summary>
		public ITermbaseAdminController TermbaseAdminController {
			// The lookup walks up the holding editors, so all editors under one main window share
			// its termbases.
			get { return mTermbaseAdminController ?? (ParentEditor == null ? null : ParentEditor.TermbaseAdminController); }
		}

		/// <summary>Whether the program hyphenates.</summary>
		public bool SupportsHyphenation { get; set; }

		/// <summary>The help topic of the editor.</summary>
		public string HelpSystemCSHID { get; set; }

		/// <summary>The image of the open document.</summary>
		public Image SmallImage { get; set; }

		/// <summary>The image of the editor's kind of document.</summary>
		public Image SmallTypeImage { get; set; }

		/// <summary>While above 0, <see cref="UpdateUI"/> does nothing.</summary>
		public int DisableUIUpdates { get; set; }

		/// <summary>Above 0 while the editor closes, or closes its contained editors.</summary>
		public int WithinClosing { get; protected set; }

		/// <summary>Above 0 while the editor updates from outside changes.</summary>
		public int WithinUpdate { get; set; }

		/// <summary>While above 0, changes in the file system are ignored.</summary>
		public int DisableFileSystemEvents { get; set; }

		/// <summary>The key below the program's settings where the editor keeps its settings.</summary>
		public virtual string RegistryRoot {
			get { return "Editor"; }
		}

		/// <summary>What kind of editor this is, for titles and tool strips.</summary>
		public virtual string TypeLabel {
			get { return null; }
		}

		/// <summary>The editor's settings.</summary>
		public Registry Registry {
			// The settings key is read on first use only; changing RegistryRoot later does not
			// move the settings.
			get {
				if (mRegistry == null)
					mRegistry = new Registry(Registry.Shared, RegistryRoot);
				return mRegistry;
			}
		}

		/// <summary>The context jobs of this editor report to: the output pane of the main window.</summary>
		public ExecContext ExecContext {
			// Editors held by another always report to the main window's context; only the main
			// window creates one of its own.
			get {
				if (mExecContext != null)
					return mExecContext;
				if (ParentEditor != null)
					return RootEditor.ExecContext;
				return mExecContext = new ExecContext();
			}
			protected set { mExecContext = value; }
		}

		/// <summary>The folder of the document, or null.</summary>
		public IUrl BaseUrl {
			get { return CurrentUrl == null ? null : CurrentUrl.ToFolder(); }
		}

		/// <summary>The shared file system.</summary>
		public FileSystem FileSystem {
			get { return FileSystem.Shared; }
		}

		/// <summary>The undo and redo stack of the editor.</summary>
		public OperationManager OperationManager {
			get { return mOperationManager; }
		}

		#endregion
		#region Window parts

		/// <summary>The panel showing the document.</summary>
		public Panel EditorBody { get; protected set; }

		/// <summary>The dock of the editor's panes.</summary>
		public IPaneDock PaneDock { get; protected set; }

		/// <summary>The info bar above the document.</summary>
		public InfoBar InfoBar { get; private set; }

		/// <summary>The tool strips, by name.</summary>
		public Dictionary<string, CustomToolStrip> ToolStrips {
			get { return mToolStrips; }
		}

		/// <summary>Preferred display style of the standard tool strip's items, or null for each command's own.</summary>
		public ToolStripItemDisplayStyle? PreferredItemDisplayStyleForStandardToolstrip { get; set; }

		/// <summary>The pane the editor is shown in, when it is a pane view.</summary>
		public Pane Pane { get; set; }

		/// <summary>Builds the window: docks, bars, tool strips, menu, accelerators and settings.</summary>
		public virtual void Init() {
			// A worker editor counts as initialized even though nothing is built; OnFormClosed
			// relies on the flag to decide whether settings are stored.
			mInitialized = true;
			if (IsWorker)
				return;
			if (SupportsTermbase)
				LoadTermbaseAdminController();
			BuildDocks();
			BuildInfoBar();
			BuildStatusBar();
			BuildToolStrips();
			BuildMenu();
			BuildAcceleratorTable();
			if (!SkipLoadSettings) {
				LoadSettings();
				LoadSizeSettings();
			}
			if (CanUseNotifyIcon && !Modal && TopLevel)
				BuildNotifyIcon();
			// This runs after the strips are built and even when SkipLoadSettings is set, so strip
			// visibility always comes from the settings, visible by default.
			ReloadToolStrips();
		}

		/// <summary>
		/// Loads the termbases (the TermbaseManager of TELTATRO.LingoTermbaseKit, serving the main window) unless this editor or one
		/// holding it has them; the main window hands the termbase commands to it.
		/// </summary>
		protected void LoadTermbaseAdminController() {
			if (TermbaseAdminController != null)
				return;
			// Only assemblies already loaded are searched and nothing is loaded here, so without
			// the termbase assembly the editor simply has no termbases. The type must have a
			// constructor taking an IResponder and must implement ITermbaseAdminController, or
			// this throws.
			Type t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType("TELTATRO.LingoTermbaseKit.TermbaseManager", false)).FirstOrDefault(x => x != null);
			if (t == null)
				return;
			mTermbaseAdminController = (ITermbaseAdminController)Activator.CreateInstance(t, (IResponder)RootEditor);
			MdiEditor main = RootEditor as MdiEditor;
			// Registration happens only under an MdiEditor main window, and OnFormClosed undoes
			// it.
			if (main != null && mTermbaseAdminController is IResponderController)
				main.ResponderControllers.Add((IResponderController)mTermbaseAdminController);
		}

		/// <summary>Loads the hyphenation rules of the program: the base has none.</summary>
		protected virtual void LoadHyphenationController() {
		}

		/// <summary>Makes dlg pick an image to replace image with: images of the same type.</summary>
		protected static void InitReplaceImageDialog(IUrl image, FileDialog dlg) {
			Dialog.AddFilterExtension(dlg, "Images", image.Extension);
		}

		/// <summary>Sets the capabilities (CanSave...) once <see cref="Init"/> ran.</summary>
		protected virtual void PostInitCapabilities() {
		}

		/// <summary>Runs <see cref="Init"/> and <see cref="PostInitCapabilities"/> unless that was done.</summary>
		public void EnsureInit() {
			if (mInitialized)
				return;
			// The flag is set before Init runs, so a call that comes back in while Init runs
			// (through OnLoad, for example) does not build the window twice. Calling Init directly
			// also sets it but skips PostInitCapabilities.
			mInitialized = true;
			Init();
			PostInitCapabilities();
		}

		/// <summary>Creates <see cref="EditorBody"/> and the pane dock around it.</summary>
		protected virtual void BuildDocks() {
			if (EditorBody != null)
				return;
			EditorBody = new Panel();
			EditorBody.Dock = DockStyle.Fill;
			Controls.Add(EditorBody);
			// The body goes to the front of the z-order, so the bars and tool strip panel docked
			// to the edges take their room first and the body fills what is left.
			EditorBody.BringToFront();
			PaneDock = new PaneDockHost(this, EditorBody);
		}

		/// <summary>Creates the info bar (hidden unless <see cref="EnableInfoBar"/>) and fills it.</summary>
		protected void BuildInfoBar() {
			InfoBar = new InfoBar();
			InfoBar.Visible = EnableInfoBar;
			Controls.Add(InfoBar);
			InitInfoBar();
		}

		/// <summary>Sets the text of the info bar.</summary>
		protected virtual void InitInfoBar() {
		}

		/// <summary>Creates the status bar of a top-level editor.</summary>
		protected void BuildStatusBar() {
			// Only a top-level editor outside an MDI parent gets a status bar; contained editors
			// report through SetStatus to the main window.
			if (!TopLevel || MdiParent != null)
				return;
			mStatusBar = new StatusStrip();
			mStatusLabel = new ToolStripStatusLabel();
			mStatusLabel.Spring = true;
			mStatusLabel.Text = "Ready";
			mStatusLabel.TextAlign = ContentAlignment.MiddleLeft;
			mStatusBar.Items.Add(mStatusLabel);
			Controls.Add(mStatusBar);
		}

		/// <summary>The status bar, or null.</summary>
		protected StatusStrip StatusBar {
			get { return mStatusBar; }
		}

		/// <summary>Shows a formatted text on the status bar of the main window.</summary>
		public void SetStatus(string format, params object[] args) {
			// Status text always goes to the main window; when that has no status bar, nothing is
			// shown.
			Editor root = RootEditor;
			if (root.mStatusLabel != null)
				root.mStatusLabel.Text = args == null || args.Length == 0 ? format : string.Format(format, args);
		}

		/// <summary>Builds the tool strips.</summary>
		protected void BuildToolStrips() {
			BuildToolStrips1();
		}

		/// <summary>Builds the standard tool strip from <see cref="BuildStandardToolStripItems"/>.</summary>
		protected virtual void BuildToolStrips1() {
			CustomToolStrip strip = new CustomToolStrip();
			strip.Name = "Standard";
			strip.Text = "Standard";
			strip.Tag = this;
			if (PreferredItemDisplayStyleForStandardToolstrip != null)
				strip.PreferredItemDisplayStyle = PreferredItemDisplayStyleForStandardToolstrip.Value;
			strip.ItemClicked += ToolStrip_ItemClicked;
			BuildStandardToolStripItems(strip);
			// An empty strip is dropped, so it neither takes room nor gets a visibility setting.
			if (strip.Items.Count == 0) {
				strip.Dispose();
				return;
			}
			DockTool(strip, DockStyle.Top);
		}

		/// <summary>Adds the commands of the standard tool strip.</summary>
		protected virtual void BuildStandardToolStripItems(ToolStrip strip) {
		}

		/// <summary>Adds a label to strip.</summary>
		protected static ToolStripLabel AddLabelTo(ToolStrip strip, string text) {
			return Command.AddLabelTo(strip, text);
		}

		/// <summary>Adds a separator to strip.</summary>
		protected static ToolStripSeparator AddSeparatorTo(ToolStrip strip) {
			return Command.AddSeparatorTo(strip);
		}

		/// <summary>Docks strip in a new row of the editor's tool strip panel (at the side dock of the first strip) and lists it in <see cref="ToolStrips"/>.</summary>
		protected void DockTool(ToolStrip strip, DockStyle dock) {
			// The panel is created by the first docked strip and keeps that strip's side; the dock
			// passed by later calls is ignored.
			if (mToolStripPanel == null) {
				mToolStripPanel = new ToolStripPanel();
				mToolStripPanel.Dock = dock;
				Controls.Add(mToolStripPanel);
			}
			CustomToolStrip custom = strip as CustomToolStrip;
			// Only custom strips are listed, and therefore saved and restored. A second strip with
			// the same name replaces the first in the list.
			if (custom != null)
				mToolStrips[strip.Name] = custom;
			// Joining at Rows.Length puts each strip on a row of its own below the existing ones.
			mToolStripPanel.Join(strip, mToolStripPanel.Rows.Length);
		}

		/// <summary>Refreshes the tool strips once a command of one ran.</summary>
		protected void ToolStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e) {
			// The update is posted rather than run, so it happens after the clicked command has
			// run and the enabled states show its result.
			BeginInvoke(new MethodInvoker(UpdateUI));
		}

		/// <summary>Shows or hides the tool strips as stored in the settings.</summary>
		protected void ReloadToolStrips() {
			foreach (CustomToolStrip strip in mToolStrips.Values)
				strip.Visible = Registry.GetBool("ToolStrips/" + strip.Name, true);
		}

		/// <summary>Builds the menu strip of a top-level editor from <see cref="BuildMainMenu"/>.</summary>
		protected void BuildMenu() {
			if (!CanUseMenuStrip || !TopLevel || MdiParent != null)
				return;
			MenuStrip menu = new MenuStrip();
			BuildMainMenu(menu);
			if (menu.Items.Count == 0) {
				menu.Dispose();
				return;
			}
			Controls.Add(menu);
			MainMenuStrip = menu;
		}

		/// <summary>Adds the menus.</summary>
		protected virtual void BuildMainMenu(MenuStrip menu) {
		}

		/// <summary>Shows a notification icon with the editor's icon and title.</summary>
		protected void BuildNotifyIcon() {
			mNotifyIcon = new NotifyIcon();
			mNotifyIcon.Icon = Icon;
			// NotifyIcon refuses text longer than 63 characters, so the title is cut to that. The
			// text is set once and does not follow later title changes.
			mNotifyIcon.Text = Text.Length > 63 ? Text.Substring(0, 63) : Text;
			mNotifyIcon.Visible = true;
			mNotifyIcon.DoubleClick += delegate {
				if (WindowState == FormWindowState.Minimized)
					WindowState = FormWindowState.Normal;
				Activate();
			};
		}

		/// <summary>Shows text in the middle of the editor body instead of the document, or hides it when text is null.</summary>
		public void SetEmptyNote(string text) {
			// The note goes into the body once it is built, and onto the form before that.
			Control host = EditorBody ?? (Control)this;
			if (mEmptyNote == null) {
				mEmptyNote = new Label();
				mEmptyNote.Dock = DockStyle.Fill;
				mEmptyNote.TextAlign = ContentAlignment.MiddleCenter;
				mEmptyNote.ForeColor = SystemColors.GrayText;
				host.Controls.Add(mEmptyNote);
			}
			mEmptyNote.Text = text;
			mEmptyNote.Visible = text != null;
			// The note is brought in front of the document's controls while shown.
			if (text != null)
				mEmptyNote.BringToFront();
		}

		/// <summary>Hides the note of <see cref="SetEmptyNote"/>.</summary>
		public void ResetEmptyNote() {
			if (mEmptyNote != null)
				mEmptyNote.Visible = false;
		}

		#endregion
		#region Settings

		/// <summary>Restores the settings (info bar and status bar shown or not).</summary>
		protected virtual void LoadSettings() {
			if (InfoBar != null)
				InfoBar.Visible = EnableInfoBar && Registry.GetBool("ShowInfoBar", true);
			if (mStatusBar != null)
				mStatusBar.Visible = Registry.GetBool("ShowStatusBar", true);
		}

		/// <summary>Stores the settings.</summary>
		protected virtual void SaveSettings() {
			// The info bar setting is stored only while the bar is enabled, so an editor without
			// one does not overwrite the stored choice with false.
			if (InfoBar != null && EnableInfoBar)
				Registry.Set("ShowInfoBar", InfoBar.Visible);
			if (mStatusBar != null)
				Registry.Set("ShowStatusBar", mStatusBar.Visible);
			foreach (CustomToolStrip strip in mToolStrips.Values)
				Registry.Set("ToolStrips/" + strip.Name, strip.Visible);
			// A minimized window is not recorded, so the next start does not restore a minimized
			// size. A maximized one stores RestoreBounds, keeping the normal size. Example value:
			// "100,50,800,600".
			if (TopLevel && MdiParent == null && WindowState != FormWindowState.Minimized) {
				Rectangle r = WindowState == FormWindowState.Normal ? Bounds : RestoreBounds;
				Registry.Set("Window/Bounds", string.Format("{0},{1},{2},{3}", r.X, r.Y, r.Width, r.Height));
				Registry.Set("Window/Maximized", WindowState == FormWindowState.Maximized);
			}
		}

		/// <summary>Restores the position and size of a top-level editor.</summary>
		protected void LoadSizeSettings() {
			if (!TopLevel || MdiParent != null)
				return;
			// An unset value splits into one empty part, which fails the length check below.
			string[] b = Registry.GetString("Window/Bounds", "").Split(',');
			int x, y, w, h;
			// Sizes of 100 pixels or less are rejected; for example, "0,0,80,600" is ignored.
			if (b.Length == 4 && int.TryParse(b[0], out x) && int.TryParse(b[1], out y) && int.TryParse(b[2], out w) && int.TryParse(b[3], out h) && w > 100 && h > 100) {
				Rectangle r = new Rectangle(x, y, w, h);
				// Bounds that lie on no current screen, such as those of a monitor since removed,
				// are ignored so that the window does not open out of sight.
				if (Screen.AllScreens.Any(s => s.WorkingArea.IntersectsWith(r))) {
					StartPosition = FormStartPosition.Manual;
					Bounds = r;
				}
			}
			// Maximizing applies even when the stored bounds were rejected.
			if (Registry.GetBool("Window/Maximized", false))
				WindowState = FormWindowState.Maximized;
		}

		#endregion
		#region Accelerators and keys

		/// <summary>Fills the accelerator table; the base clears it.</summary>
		protected virtual void BuildAcceleratorTable() {
			mAccelerators.Clear();
		}

		/// <summary>Runs command on its shortcut keys.</summary>
		protected void AddAccelerator(Command command) {
			AddAccelerator(command, command.ShortcutKeys);
		}

		/// <summary>Runs command on keys.</summary>
		protected void AddAccelerator(Command command, Keys keys) {
			// Keys.None is never registered. A key added twice keeps the last command.
			if (keys != Keys.None)
				mAccelerators[keys] = command;
		}

		/// <summary>The command run on keys, or null.</summary>
		public Command LookupAccelerator(Keys keys) {
			Command command;
			return mAccelerators.TryGetValue(keys, out command) ? command : null;
		}

		bool RunAccelerator(Keys keyData) {
			Command command = LookupAccelerator(keyData);
			// False when no command is bound or the responder chain did not run it, so the key
			// goes on to the next handler.
			return command != null && CommandRouter.TryInvoke(this, this, command);
		}

		/// <summary>
		/// Runs the editor's accelerator of keyData through the responder chain, else the command its main menu shows with that
		/// shortcut, else the holding editor's accelerators.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
			// The editor's own accelerators come first, then the shortcuts shown in the main menu,
			// then the framework's handling.
			return RunAccelerator(keyData) || (MainMenuStrip != null && Command.RunShortcut(MainMenuStrip.Items, keyData)) || base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>Runs the accelerator of keyData (of this editor or, failing that, of the editors holding it) for a view of this editor.</summary>
		public virtual bool PostProcessCmdKey(ref Message msg, Keys keyData) {
			// Walks up the holding editors until one has a command for the keys.
			return RunAccelerator(keyData) || (ParentEditor != null && ParentEditor.PostProcessCmdKey(ref msg, keyData));
		}

		#endregion
		#region Documents

		/// <summary>Opens url in this editor; false when it could not be read.</summary>
		public virtual bool Open(IUrl url) {
			// CurrentUrl is set before reading so that Open1 and Init can use it. It stays set
			// when reading fails.
			EnsureInit();
			CurrentUrl = url;
			try {
				Open1(url);
			} catch (Exception e) {
				UA.ReportException(string.Format("Could not open {0}.\n\n{1}", url.ToUIString(), e.Message));
				return false;
			}
			// The write time is recorded so that CheckReload ignores the file as just read.
			OpenTime = url.TryGetLastWriteTime();
			Modified = 0;
			// Undo history of a previous document must not apply to this one.
			OperationManager.Clear();
			OnOpened();
			UpdateTitle();
			return true;
		}

		/// <summary>Reads the document: the base loads <see cref="Document"/> from an XML file.</summary>
		protected virtual void Open1(IUrl url) {
			// A missing or non-XML file leaves Document unchanged; for a new editor that is null.
			if (url.DoesFileExist() && XmlDocumentWrapper.IsXmlFile(url)) {
				XmlDocument doc = new XmlDocument();
				// Whitespace is kept so that saving writes the file back with its original layout.
				doc.PreserveWhitespace = true;
				doc.Load(url.ToFileSystemPath());
				Document = doc;
			}
		}

		/// <summary>Whether the editor opens urls marked to open as openAs.</summary>
		public virtual bool Opens(string openAs) {
			return string.IsNullOrEmpty(openAs);
		}

		/// <summary>Called once the document was read.</summary>
		protected virtual void OnOpened() {
			if (SmallImage == null)
				SmallImage = SmallTypeImage;
			if (AutoSelectOnOpen && !DelaySelectOnOpen && !IsWorker)
				SelectPrimary();
			if (DisableUIUpdates == 0 && !IsWorker)
				UpdateLocalUI();
		}

		/// <summary>Called when the open document is opened again, url's fragment or tag telling what to show.</summary>
		protected virtual void OnReopened(IUrl url) {
		}

		/// <summary>Offers to reload the document (or reloads it when allowed) once its file changed outside.</summary>
		internal void CheckReload() {
			if (CurrentUrl == null || IsWorker)
				return;
			DateTime t = CurrentUrl.TryGetLastWriteTime();
			// Equal to OpenTime means the file is as this editor last read or wrote it. Equal to
			// AskReloadTime means the user was already asked about this write, so each outside
			// write is asked about at most once.
			if (t == OpenTime || t == AskReloadTime)
				return;
			// The time is recorded before the question is shown, so checks arriving while the box
			// is open skip this write.
			AskReloadTime = t;
			// The document is reloaded without asking only when it has no unsaved changes;
			// otherwise the user decides.
			if ((CanAutoReload && Modified == 0) || UA.ConfirmYesNo(string.Format("{0} was changed outside the program. Reload it?", ComputeTitleFile())))
				CommandRouter.TryInvoke(this, this, new FileReloadCommand());
		}

		/// <summary>Whether there is anything to save.</summary>
		public virtual bool HasChangesToSave() {
			return Modified != 0;
		}

		/// <summary>Whether the save command applies.</summary>
		public virtual bool EnableSaveCommand() {
			return CanSave && !ReadOnly && CurrentUrl != null && HasChangesToSave();
		}

		/// <summary>Saves the document to <see cref="CurrentUrl"/> (asking for a file when there is none).</summary>
		public virtual bool Save() {
			IUrl url = CurrentUrl;
			if (url == null) {
				url = AskSaveUrl();
				if (url == null)
					return false;
			}
			// The count is raised around the write so that the program's own write is not taken
			// for an outside change. The finally block lowers it again on every path.
			DisableFileSystemEvents++;
			try {
				MdiEditor root = RootEditor as MdiEditor;
				if (root != null)
					root.BackupFile(url);
				if (!SaveTo(url))
					return false;
			} catch (Exception e) {
				UA.ReportException(string.Format("Could not save {0}.\n\n{1}", url.ToUIString(), e.Message));
				return false;
			} finally {
				DisableFileSystemEvents--;
			}
			// CurrentUrl and OpenTime change only after a successful write. A failed or cancelled
			// save leaves the editor as it was, and a new document stays without a url.
			CurrentUrl = url;
			// The new write time is recorded so that CheckReload does not offer to reload the file
			// just saved.
			OpenTime = url.TryGetLastWriteTime();
			Modified = 0;
			OnSaved();
			UpdateTitle();
			return true;
		}

		IUrl AskSaveUrl() {
			using (SaveFileDialog dlg = new SaveFileDialog()) {
				dlg.Filter = "All Files (*.*)|*.*";
				return TELTATRO.AppKit.UA.ShowModal(owner => dlg.ShowDialog(this)) == DialogResult.OK ? new Url(dlg.FileName) : null;
			}
		}

		/// <summary>Writes the document to url: the base writes <see cref="SaveToMemory"/>.</summary>
		public virtual bool SaveTo(IUrl url) {
			using (MemoryStream data = SaveToMemory(url)) {
				// Without a document nothing is written, so the file on disk is left as it was and
				// the save reports failure.
				if (data == null)
					return false;
				FileSystem.Shared.WriteToDisk(data, url);
			}
			return true;
		}

		/// <summary>The document as it is written to url: the base writes <see cref="Document"/>.</summary>
		public virtual MemoryStream SaveToMemory(IUrl url) {
			if (Document == null)
				return null;
			MemoryStream data = new MemoryStream();
			Document.Save(data);
			return data;
		}

		/// <summary>Called after the document was saved.</summary>
		protected virtual void OnSaved() {
			// A copy is iterated so the list may change while the editors are told.
			foreach (Editor e in mContainedEditors.ToArray())
				e.OnParentSaved();
		}

		/// <summary>Called after the parent editor saved its document.</summary>
		public virtual void OnParentSaved() {
			// A contained editor's content is saved with its parent, so it counts as saved too.
			Modified = 0;
		}

		/// <summary>Asks whether to save the changed document before it closes: Yes, No or Cancel (None when unchanged).</summary>
		public virtual DialogResult SaveBeforeClose() {
			if (!HasChangesToSave())
				return DialogResult.None;
			UA.Format("Save the changes to {0}?", ComputeTitleFile());
			return UA.ConfirmYesNoCancel(); // UA gives the keyboard back once the box closes
		}

		/// <summary>Saves the document when it changed.</summary>
		public bool SaveDirtyEditor() {
			return !HasChangesToSave() || Save();
		}

		/// <summary>Whether url is a document that belongs with this one and closes with it.</summary>
		public virtual bool IsLinkedDocument(IUrl url) {
			return CurrentUrl != null && CurrentUrl.Equals(url);
		}

		/// <summary>Called when the document file was renamed outside the program.</summary>
		public virtual void OnFileRenamedOutside(RenamedEventArgs e) {
			CurrentUrl = new Url(e.FullPath);
			UpdateTitle();
		}

		/// <summary>The document's file name for titles.</summary>
		public virtual string ComputeTitleFile() {
			if (CurrentUrl == null)
				return TypeLabel ?? "Untitled";
			return HideExtension ? CurrentUrl.NameWithoutExtension : CurrentUrl.Name;
		}

		/// <summary>The window title: the file name, with '*' when changed.</summary>
		public virtual string ComputeTitle() {
			string title = ComputeTitleFile();
			// For example, "notes.xml" with changes shows "notes.xml*".
			return Modified != 0 ? title + "*" : title;
		}

		/// <summary>Shows <see cref="ComputeTitle"/> as the title of an editor held by another one.</summary>
		internal void UpdateTitle() {
			// Only editors held by another get their title here; the IsDisposed check covers
			// updates posted before the editor closed.
			if (IsWorker || ParentEditor == null || IsDisposed)
				return;
			string title = ComputeTitle();
			if (Text != title)
				Text = title;
		}

		/// <summary>Sets the property at path of file (open in this editor) to val.</summary>
		public virtual void SetFileProperty(IUrl file, PropertyPath path, object val) {
			SetProperty(path, val);
		}

		/// <summary>Sets the file property key of the document to value as an undoable operation; false when that failed.</summary>
		public bool TryRunSetFilePropertyOperation(string key, string value) {
			Operation op = StartOperation(string.Format("Set {0}", key));
			PropertyBag bag = new PropertyBag();
			bag[new PropertyPath("prop", key)] = value;
			op.AddChange(new PropertyChange(this, bag));
			return op.TryRunWithUI();
		}

		/// <summary>Fills the views with the document's data: the base has none.</summary>
		protected virtual void LoadData() {
		}

		/// <summary>Finds the text of context in the file url (opened in this worker editor): the base has no text to search.</summary>
		public virtual void FindInFile(Url url, FindAndReplaceContext context) {
		}

		/// <summary>What the find and replace pane searches in this editor: the base, itself if it can be searched.</summary>
		public virtual IFindAndReplaceable GetFindAndReplaceable() {
			return this as IFindAndReplaceable;
		}

		#endregion
		#region Properties (IPropertyHolder)

		/// <summary>The value at path ("attribute/Name" or "prop/Name" is an attribute of the document element), or defValue.</summary>
		public virtual object TryGetProperty(PropertyPath path, object defValue) {
			// A path such as "prop/author" reads the attribute author of the document element. A
			// missing attribute, or a path of any other shape, falls back to GetDefaultValue.
			if ((path.TryGetAt(0) == "attribute" || path.TryGetAt(0) == "prop") && path.Count == 2 && Document != null && Document.DocumentElement != null) {
				XmlAttribute a = Document.DocumentElement.Attributes[path.TryGetAt(1)];
				if (a != null)
					return a.Value;
			}
			return GetDefaultValue(path, defValue);
		}

		/// <summary>The value at path when the document does not set it.</summary>
		public virtual object GetDefaultValue(PropertyPath path, object defValue) {
			return defValue;
		}

		/// <summary>Sets the value at path ("attribute/Name" or "prop/Name": an attribute of the document element; null removes it).
		/// Changes made through an <see cref="Operation"/> count as modifications.</summary>
		public virtual void SetProperty(PropertyPath path, object value) {
			// Only two-part paths under "attribute" or "prop" are handled here; any other path
			// throws, so derived editors must handle theirs before calling the base.
			if ((path.TryGetAt(0) != "attribute" && path.TryGetAt(0) != "prop") || path.Count != 2)
				throw new ArgumentOutOfRangeException("path", path.ToString());
			// Without a document element the value is dropped silently.
			if (Document == null || Document.DocumentElement == null)
				return;
			if (value == null)
				Document.DocumentElement.RemoveAttribute(path.TryGetAt(1));
			else
				Document.DocumentElement.SetAttribute(path.TryGetAt(1), Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
		}

		#endregion
		#region Undo (IOperationOriginator)

		/// <summary>Starts an operation named name on the undo stack; add changes to it and run it.</summary>
		public Operation StartOperation(string name) {
			return new Operation(this, name);
		}

		#endregion
		#region Contained editors

		/// <summary>The editor holding this one, or null.</summary>
		public Editor ParentEditor { get; set; }

		/// <summary>The outermost editor: the main window.</summary>
		public Editor RootEditor {
			get { return ParentEditor == null ? this : ParentEditor.RootEditor; }
		}

		/// <summary>The editors held by this one.</summary>
		public IList<Editor> ContainedEditors {
			get { return mContainedEditors; }
		}

		/// <summary>Opens url in a contained editor, or shows the one that has it open.</summary>
		public virtual bool OpenContainedEditor(IUrl url) {
			// Null means the url was handled some other way, which counts as success.
			url = OpenConvertedUrl(url);
			if (url == null)
				return true;
			Editor e = FindContainedEditor(url);
			if (e != null) {
				ActivateContainedEditor(e);
				e.OnReopened(url);
				return true;
			}
			e = NewContainedEditor(url);
			if (e == null) {
				UA.ReportException(string.Format("There is no editor for {0}.", url.ToUIString()));
				return false;
			}
			// The url is set before AddContainedEditor so that Init already sees the document's
			// url.
			e.CurrentUrl = url;
			AddContainedEditor(e);
			// Removing is harmless when FormClosed already removed the editor.
			if (!e.Open(url)) {
				e.Close();
				mContainedEditors.Remove(e);
				return false;
			}
			// Only documents that actually opened become recent files.
			AddRecentFile(url);
			ActivateContainedEditor(e);
			// A delayed selection is made now, once the editor is shown.
			if (e.DelaySelectOnOpen && e.AutoSelectOnOpen)
				e.SelectPrimary();
			return true;
		}

		/// <summary>Opens url in a contained editor without converting it first.</summary>
		public bool OpenEditorForUrl(IUrl url) {
			// Unlike OpenContainedEditor, this applies no conversion, reports no error, records no
			// recent file and does not call OnReopened.
			Editor e = FindContainedEditor(url);
			if (e == null) {
				e = NewContainedEditor(url);
				if (e == null)
					return false;
				e.CurrentUrl = url;
				AddContainedEditor(e);
				if (!e.Open(url)) {
					e.Close();
					return false;
				}
			}
			ActivateContainedEditor(e);
			return true;
		}

		/// <summary>The url actually opened for url, or null when it was handled otherwise.</summary>
		protected virtual IUrl OpenConvertedUrl(IUrl url) {
			return url;
		}

		/// <summary>A new editor for url, or null when there is none: the base has none.</summary>
		protected virtual Editor NewContainedEditor(IUrl url) {
			return null;
		}

		/// <summary>A windowless editor for url, to read or search it; dispose it after use.</summary>
		public Editor CreateWorkerEditor(IUrl url) {
			Editor e = NewContainedEditor(url);
			if (e == null)
				throw new InvalidOperationException("There is no editor for " + url.ToUIString());
			// IsWorker is set before EnsureInit, so Init returns early and builds no window parts.
			// The worker is not added to ContainedEditors, so FindContainedEditor and
			// CloseAllContainedEditors never see it.
			e.IsWorker = true;
			e.ParentEditor = this;
			e.EnsureInit();
			return e;
		}

		/// <summary>Builds the window of e and makes it a contained editor of this one; an editor that fails to build is
		/// disposed and not kept, so that the window goes on as before.</summary>
		protected virtual void AddContainedEditor(Editor e) {
			// ParentEditor is set before EnsureInit, so RootEditor and the termbase lookup in Init
			// already resolve to this window.
			e.ParentEditor = this;
			try {
				e.EnsureInit();
			} catch {
				e.Dispose();
				throw;
			}
			mContainedEditors.Add(e);
			e.FormClosed += delegate { OnContainedEditorClosed(e); };
		}

		/// <summary>Shows e.</summary>
		protected virtual void ActivateContainedEditor(Editor e) {
			e.Show();
			e.Activate();
		}

		/// <summary>Forgets e once it closed and tells the pane views.</summary>
		protected virtual void OnContainedEditorClosed(Editor e) {
			mContainedEditors.Remove(e);
			// A copy is taken so that sinks may change the panes while being told.
			foreach (IEditorClosedEventSink sink in Panes.Select(p => p.View).OfType<IEditorClosedEventSink>().ToList())
				sink.OnEditorClosed(e);
			UpdateUI();
		}

		/// <summary>The contained editor showing url, or null.</summary>
		public Editor FindContainedEditor(IUrl url) {
			if (url == null)
				return null;
			return mContainedEditors.FirstOrDefault(e => url.Equals(e.CurrentUrl));
		}

		/// <summary>The contained editor the user works in, or null.</summary>
		public virtual Editor FindActiveContainedEditor() {
			// Prefers the most recently added editor holding the focus, else the most recently
			// added one.
			return mContainedEditors.LastOrDefault(e => e.ContainsFocus) ?? mContainedEditors.LastOrDefault();
		}

		/// <summary>The contained editor the user works in, or this one.</summary>
		public Editor FindActiveEditor() {
			return FindActiveContainedEditor() ?? this;
		}

		/// <summary>Closes the contained editor showing url; false when it refused.</summary>
		public bool CloseContainedEditor(IUrl url) {
			Editor e = FindContainedEditor(url);
			if (e == null)
				return true;
			e.Close();
			// A cancelled close leaves the editor undisposed; that is how refusal is detected.
			return e.IsDisposed;
		}

		/// <summary>Closes every contained editor except except; false when one refused.</summary>
		public bool CloseAllContainedEditors(Editor except = null) {
			WithinCloseAll++;
			WithinClosing++; // the editors closed with the project do not ask to close it
			try {
				foreach (Editor e in mContainedEditors.ToArray()) {
					if (e == except)
						continue;
					e.Close();
					// Closing stops at the first refusal; editors closed before it stay closed.
					if (!e.IsDisposed)
						return false;
				}
				return true;
			} finally {
				WithinClosing--;
				WithinCloseAll--;
			}
		}

		/// <summary>Above 0 while <see cref="CloseAllContainedEditors"/> runs.</summary>
		protected int WithinCloseAll { get; private set; }

		/// <summary>
		/// As <see cref="SaveDirtyContainedEditors(bool)"/>; with askOnce (and not silent) one question covers all the changed
		/// editors, and result is its answer (left as it was when nothing had changed).
		/// </summary>
		public bool SaveDirtyContainedEditors(bool askOnce, bool silent, ref DialogResult result) {
			if (!askOnce || silent)
				return SaveDirtyContainedEditors(silent);
			// The list always comes from the main window, whichever editor is asked.
			List<Editor> dirty = RootEditor.mContainedEditors.Where(e => e.HasChangesToSave()).ToList();
			if (dirty.Count == 0)
				return true;
			UA.Format("Save the changes to {0} open documents?", dirty.Count);
			result = UA.ConfirmYesNoCancel();
			// No returns true without saving. Yes saves all and stops at the first failure. Cancel
			// returns false.
			return result != DialogResult.Cancel && (result != DialogResult.Yes || dirty.All(e => e.Save()));
		}

		/// <summary>See <see cref="SaveDirtyContainedEditors(bool, bool, ref DialogResult)"/>.</summary>
		public bool SaveDirtyContainedEditors(bool askOnce, bool silent) {
			DialogResult result = DialogResult.None;
			return SaveDirtyContainedEditors(askOnce, silent, ref result);
		}

		/// <summary>Saves the changed editors of the main window, asking first unless silent; false when cancelled or failed.</summary>
		public bool SaveDirtyContainedEditors(bool silent = false) {
			foreach (Editor e in RootEditor.mContainedEditors.ToArray()) {
				if (!e.HasChangesToSave())
					continue;
				if (!silent) {
					// The editor is brought forward so the user sees which document the question
					// is about.
					e.ActivateInRoot();
					DialogResult r = e.SaveBeforeClose();
					if (r == DialogResult.Cancel)
						return false;
					// No skips this editor and goes on to the next.
					if (r != DialogResult.Yes)
						continue;
				}
				if (!e.Save())
					return false;
			}
			return true;
		}

		void ActivateInRoot() {
			if (ParentEditor != null)
				ParentEditor.ActivateContainedEditor(this);
		}

		/// <summary>Closes the project of the main window; false when refused. The base has no project.</summary>
		public virtual bool CloseCurrentProject() {
			return true;
		}

		/// <summary>The project open in the main window, or null: the base has none.</summary>
		public virtual IProject GetCurrentProject() {
			return null;
		}

		/// <summary>Records url in the recent files.</summary>
		protected virtual void AddRecentFile(IUrl url) {
		}

		/// <summary>Creates the editor class className of the assembly (or namespace) assemblyName, or null when it is not there.</summary>
		public static Editor LoadEditorFrom(string assemblyName, string className) {
			// A name with a dot is taken as full; otherwise it is prefixed, so "A.B" with
			// "MyEditor" gives "A.B.MyEditor".
			string full = className.Contains(".") ? className : assemblyName + "." + className;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
				Type t = a.GetType(full, false);
				if (t != null)
					return (Editor)Activator.CreateInstance(t);
			}
			// Loaded assemblies are searched first. Only a missing assembly gives null; other load
			// failures, or a type that is no Editor, throw.
			try {
				Type t = Assembly.Load(assemblyName).GetType(full, false);
				return t == null ? null : (Editor)Activator.CreateInstance(t);
			} catch (FileNotFoundException) {
				return null;
			}
		}

		#endregion
		#region Panes

		/// <summary>A new view for pane, or null when there is none: the base has none.</summary>
		protected virtual IPaneView NewPaneView(Pane pane) {
			return null;
		}

		/// <summary>Creates the view of pane and shows it; an editor shown there becomes a contained editor.</summary>
		public virtual void LoadPaneView(Pane pane) {
			// The view is created once; later calls keep the existing one.
			if (pane.View != null)
				return;
			IPaneView view = NewPaneView(pane);
			if (view == null)
				return;
			Editor e = view as Editor;
			if (e != null) {
				e.ParentEditor = this;
				// TopLevel is cleared before EnsureInit, so BuildStatusBar and BuildMenu skip this
				// view and it gets no status bar or menu strip of its own.
				e.TopLevel = false;
				e.EnsureInit();
			}
			pane.View = view;
		}

		/// <summary>The panes of the editor's dock.</summary>
		internal IEnumerable<Pane> Panes {
			get {
				PaneDockHost dock = PaneDock as PaneDockHost;
				// Docks of any other kind have no panes to list.
				return dock == null ? Enumerable.Empty<Pane>() : dock.Panes;
			}
		}

		/// <summary>The view of the pane named name, or null.</summary>
		public IPaneView FindPaneView(string name) {
			Pane p = PaneDock == null ? null : PaneDock.FindPane(name);
			return p == null ? null : p.View;
		}

		/// <summary>Closes the pane showing this editor, or the editor; false when refused.</summary>
		public virtual bool PerformClose() {
			if (Pane != null)
				return Pane.PerformClose();
			Close();
			return IsDisposed;
		}

		/// <summary>Focuses the editor's main control.</summary>
		public virtual void SelectPrimary() {
			// The first control of the body counts as the primary control; without a selectable
			// one the form takes the focus.
			Control c = EditorBody != null && EditorBody.Controls.Count > 0 ? EditorBody.Controls[0] : null;
			if (c != null && c.CanSelect)
				c.Select();
			else
				Focus();
		}

		#endregion
		#region UI update

		/// <summary>Updates the title and the commands of the tool strips.</summary>
		public void UpdateUI() {
			// Workers, disposed editors and editors with updates disabled are skipped; a posted
			// update may arrive after closing.
			if (DisableUIUpdates > 0 || IsDisposed || IsWorker)
				return;
			UpdateTitle();
			UpdateLocalUI();
		}

		/// <summary>Updates this editor's tool strips.</summary>
		protected virtual void UpdateLocalUI() {
			foreach (CustomToolStrip strip in mToolStrips.Values)
				if (strip.Visible)
					strip.UpdateUI();
		}

		/// <summary>Updates the UI when the application is idle.</summary>
		protected override void OnActivated(EventArgs e) {
			base.OnActivated(e);
			// This runs on every activation, so commands reflect changes made while another window
			// was active.
			UpdateUI();
		}

		#endregion
		#region Background workers

		/// <summary>Runs worker, to be stopped by <see cref="AbortBackgroundWorkers"/> when the editor closes.</summary>
		protected void StartBackgroundWorker(BackgroundWorker worker) {
			mWorkers.Add(worker);
			// Finished workers remove themselves; the list holds only running ones.
			worker.RunWorkerCompleted += delegate { mWorkers.Remove(worker); };
			worker.RunWorkerAsync();
		}

		/// <summary>Asks the running workers to stop.</summary>
		protected void AbortBackgroundWorkers() {
			// Only workers that support cancellation are asked to stop. The list is cleared either
			// way, so others run on untracked.
			foreach (BackgroundWorker w in mWorkers.ToArray())
				if (w.WorkerSupportsCancellation)
					w.CancelAsync();
			mWorkers.Clear();
		}

		#endregion
		#region Commands (IResponder)

		/// <summary>The responder that commands reach first: the responder of the focused control inside the editor, else the editor.</summary>
		public virtual IResponder GetFirstResponder() {
			Control c = FocusedControl(this);
			// When the focused control has no responder, the editor answers itself.
			return (c == null ? null : CommandRouter.FindResponder(c)) ?? this;
		}

		/// <summary>The innermost active control inside container, or null.</summary>
		internal static Control FocusedControl(ContainerControl container) {
			Control c = container.ActiveControl;
			ContainerControl inner;
			// Descends through nested containers to the control that really has the focus, such as
			// a text box inside a user control.
			while ((inner = c as ContainerControl) != null && inner.ActiveControl != null)
				c = inner.ActiveControl;
			return c;
		}

		/// <summary>The responder after this one: the control holding an editor shown in a pane, else the main window.</summary>
		public virtual IResponder GetNextResponder() {
			// An editor hosted in a pane passes commands to the control holding it. A contained
			// editor passes them to the main window. The main window ends the chain with null.
			if (!TopLevel && MdiParent == null && Parent != null)
				return CommandRouter.FindResponder(Parent);
			return ParentEditor == null ? null : RootEditor;
		}

		/// <summary>Answers the file and edit commands of a document.</summary>
		public virtual bool OnCommand(CommandContext cc) {
			if (cc.Command is FileSaveCommand)
				return OnFileSaveCommand(cc);
			if (cc.Command is FileCloseCommand)
				return OnFileCloseCommand(cc);
			if (cc.Command is FileReloadCommand)
				return OnFileReloadCommand(cc);
			if (cc.Command is EditPropertiesCommand)
				return OnFilePropertiesCommand(cc);
			if (cc.Command is EditUndoCommand)
				return OnEditUndoCommand(cc);
			if (cc.Command is EditRedoCommand)
				return OnEditRedoCommand(cc);
			if (cc.Command is ViewToggleShowInfoBarCommand)
				return OnViewToggleShowInfoBarCommand(cc);
			if (cc.Command is EditCutCommand || cc.Command is EditCopyCommand || cc.Command is EditPasteCommand
				|| cc.Command is EditDeleteCommand || cc.Command is EditSelectAllCommand)
				return OnTextBoxCommand(cc);
			// False hands the command on to the next responder.
			return false;
		}

		/// <summary>The text box that has the focus in this editor, or null.</summary>
		TextBoxBase FocusedTextBox {
			get { return FocusedControl(this) as TextBoxBase; }
		}

		/// <summary>Cut, copy, paste, delete and select all in the focused text box.</summary>
		bool OnTextBoxCommand(CommandContext cc) {
			TextBoxBase tb = FocusedTextBox;
			// Without a focused text box the command goes on to the next responder.
			if (tb == null)
				return false;
			bool selection = tb.SelectionLength > 0;
			// During updates only the enabled state is set; returning true claims the command for
			// this editor.
			if (cc.InUpdate) {
				if (cc.Command is EditCutCommand || cc.Command is EditDeleteCommand)
					cc.Enabled = selection && !tb.ReadOnly;
				else if (cc.Command is EditCopyCommand)
					cc.Enabled = selection;
				else if (cc.Command is EditPasteCommand)
					cc.Enabled = !tb.ReadOnly && Clipboard.ContainsText();
				return true;
			}
			if (cc.Command is EditCutCommand)
				tb.Cut();
			else if (cc.Command is EditCopyCommand)
				tb.Copy();
			else if (cc.Command is EditPasteCommand)
				tb.Paste();
			else if (cc.Command is EditDeleteCommand)
				tb.SelectedText = "";
			else
				tb.SelectAll();
			return true;
		}

		/// <summary>Saves the document.</summary>
		protected virtual bool OnFileSaveCommand(CommandContext cc) {
			if (cc.InUpdate) {
				cc.Enabled = EnableSaveCommand();
				return true;
			}
			if (!Save())
				cc.Aborted = true;
			return true;
		}

		/// <summary>Closes the editor.</summary>
		protected virtual bool OnFileCloseCommand(CommandContext cc) {
			if (cc.InUpdate) {
				cc.Enabled = true;
				return true;
			}
			if (!PerformClose())
				cc.Aborted = true;
			return true;
		}

		/// <summary>Takes the document as just read again (editors read it before calling this): saved state, empty undo stack.</summary>
		protected virtual bool OnFileReloadCommand(CommandContext cc) {
			if (cc.InUpdate) {
				cc.Enabled = CurrentUrl != null;
				return true;
			}
			OpenTime = CurrentUrl.TryGetLastWriteTime();
			Modified = 0;
			OperationManager.Clear();
			UpdateUI();
			return true;
		}

		/// <summary>Shows the properties of the document file.</summary>
		protected virtual bool OnFilePropertiesCommand(CommandContext cc) {
			if (cc.InUpdate) {
				cc.Enabled = CurrentUrl != null && CurrentUrl.DoesFileExist();
				return true;
			}
			FileInfo fi = new FileInfo(CurrentUrl.ToFileSystemPath());
			// N0 groups the size with the culture's separators, for example "12,345 bytes".
			UA.ConfirmOK(string.Format("{0}\n\nSize: {1:N0} bytes\nModified: {2}\nRead-only: {3}", fi.FullName, fi.Length, fi.LastWriteTime, fi.IsReadOnly));
			return true;
		}

		/// <summary>Undoes the last operation.</summary>
		protected virtual bool OnEditUndoCommand(CommandContext cc) {
			if (cc.InUpdate) {
				cc.Enabled = mOperationManager.CanUndo;
				return true;
			}
			mOperationManager.Undo();
			return true;
		}

		/// <summary>Redoes the last undone operation.</summary>
		protected virtual bool OnEditRedoCommand(CommandContext cc) {
			if (cc.InUpdate) {
				cc.Enabled = mOperationManager.CanRedo;
				return true;
			}
			mOperationManager.Redo();
			return true;
		}

		/// <summary>Shows or hides the info bar.</summary>
		protected bool OnViewToggleShowInfoBarCommand(CommandContext cc) {
			// Without an enabled info bar the command is not answered here.
			if (InfoBar == null || !EnableInfoBar)
				return false;
			if (cc.InUpdate) {
				cc.Enabled = true;
				cc.Checked = InfoBar.Visible;
				return true;
			}
			InfoBar.Visible = !InfoBar.Visible;
			return true;
		}

		#endregion
		#region Closing

		/// <summary>Asks to save a changed document; cancels closing when the user cancels or saving fails.</summary>
		protected override void OnFormClosing(FormClosingEventArgs e) {
			WithinClosing++;
			try {
				// A closing already cancelled by another handler is not asked about, and workers
				// never ask.
				if (!e.Cancel && !IsWorker) {
					DialogResult r = SaveBeforeClose();
					// No closes without saving; a failed save keeps the window open.
					if (r == DialogResult.Cancel || (r == DialogResult.Yes && !Save()))
						e.Cancel = true;
				}
				// Contained editors are closed only once this editor agreed to close; MDI
				// containers skip this step.
				if (!e.Cancel && !IsMdiContainer && !CloseAllContainedEditors())
					e.Cancel = true;
				Aborted = e.Cancel;
				// The base runs after the decision, so FormClosing handlers see the final Cancel
				// value.
				base.OnFormClosing(e);
			} finally {
				WithinClosing--;
			}
		}

		/// <summary>Stores the settings, stops the workers and lets go of the termbases.</summary>
		protected override void OnFormClosed(FormClosedEventArgs e) {
			// Only editors whose window was built store settings; workers and editors never
			// initialized leave the stored values alone.
			if (!IsWorker && mInitialized)
				SaveSettings();
			AbortBackgroundWorkers();
			// The controller is unregistered before it is disposed, so the main window never
			// routes commands to a disposed controller.
			if (mTermbaseAdminController is IResponderController && RootEditor is MdiEditor)
				((MdiEditor)RootEditor).ResponderControllers.Remove((IResponderController)mTermbaseAdminController);
			if (mTermbaseAdminController is IDisposable)
				((IDisposable)mTermbaseAdminController).Dispose();
			if (mNotifyIcon != null) {
				// Disposing removes the icon from the notification area when the window closes.
				mNotifyIcon.Dispose();
				mNotifyIcon = null;
			}
			base.OnFormClosed(e);
		}

		/// <summary>Builds the window if nobody did.</summary>
		protected override void OnLoad(EventArgs e) {
			EnsureInit();
			base.OnLoad(e);
		}

		#endregion
	}
}
