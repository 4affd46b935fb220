/*
 * Hosts Align projects in an MDI editor shell: it opens one project at a time, builds the menus,
 * toolbars and start page, routes commands, and creates or upgrades translation memory databases.
 * Opening a project file saves and closes whatever is open, locks and loads a new AlignProject,
 * hooks its root file system watcher, records it as recent and shows the file map; CloseProject
 * undoes these steps. Registry, variable, file property and search lookups forward to the current
 * Project and yield null when none is open. Command handlers set enablement when asked during an
 * InUpdate pass and otherwise carry out the action. The translation memory handlers keep a shared
 * registry list of connection strings with the newest first.
 */
using System;
using System.Drawing;
using TELTATRO.CoreKit;
using TELTATRO.CommonInterfacesKit;
using TELTATRO.FilePackageKit;
using TELTATRO.XmlKit;
using TELTATRO.XmlTextKit;
using TELTATRO.AppKit;
using TELTATRO.HelpViewerKit;
using TELTATRO.SqlKit;
using TELTATRO.LingoProjectKit;
using TELTATRO.LingoTranslationMemoryInterfaceKit;
using TELTATRO.LingoMdiEditorApi;
using TELTATRO.AlignProjectKit;
using TELTATRO.AlignFileMapKit;
using TELTATRO.AlignFileEditorKit;
using TELTATRO.AlignMdiEditorApi;
using System.Windows.Forms;
using System.Xml;
using System.Text.RegularExpressions;

namespace TELTATRO.AlignMdiEditorKit {
    /// <summary>
    /// Implements the property, variable and file-search provider interfaces mostly by forwarding
    /// to the open project, so it answers with null or does nothing while no project is loaded.
    /// </summary>
    public class AlignMdiEditor: MdiEditor, IFilePropertyProvider, IVariableProvider, IVariableSource, IFileSearchProvider {

        // ====================== project (non-gui-related) section ========================
        public Registry GetProjectRegistry () { // entry point for the align project book and otherstuff dialog
            if (Project == null) {
                return null;
            }
            return Project.GetProjectRegistry ();
        }

        /// <summary>
        /// Recent files live under a key inside the project's own registry, so each project keeps
        /// its own list and there is none while no project is open.
        /// </summary>
        protected override Registry GetRecentFilesRegistry () {
            if (Project == null) {
                return null;
            }
            return new Registry (GetProjectRegistry (), "RecentFiles");
        }

        /// <summary>
        /// Like the recent files key, the open-documents list is kept per project under the project
        /// registry.
        /// </summary>
        protected override Registry GetOpenDocumentsRegistry () {
            if (Project == null) {
                return null;
            }
            return new Registry (GetProjectRegistry (), "OpenDocuments");
        }

        public override string OpenPackageExtensionList { // entry point for the Open Package dialog.
            get {
                return LingoProject.OpenPackageExtensionList;
            }
        }
        /// <summary>
        /// Packages the project's Source, Target and Data folders into one file with the Lingo
        /// package extension, leaving out any file matching *.fluser.
        /// </summary>
        protected override void InitFilePackageController (IFilePackageCreator p) {
            p.SourceUrl = Project.SourceUrl;
            p.PackageFileType = "Lingo Project Package";
            p.PackageExtension = LingoProject.PackageExtension;
            p.RootFolders.Add ("Source");
            p.RootFolders.Add ("Target");
            p.RootFolders.Add ("Data");
            p.ExcludeFilesPattern = "*.fluser";
        }

        protected override void InitFileUnpackerController (IFilePackageUnpacker p) {
            // Turns the Lingo project extension list into wildcard patterns, so unpacking looks
            // for a project file by extension.
            p.ProjectPattern = Url.ExtensionListToPatternList (LingoProject.ExtensionList); // which files to look for
        }

        // ======================= gui related section =============================
        protected AlignProject Project { get; set; }   // GetProject(), SetProject() in 1.0
        public override string RegistryRoot {   // Start here to see how settings are stored.
            get { 
                return "AlignMdiEditor";
            }
        }

        /// <summary>
        /// The Supports flags set here are read later by the menu builders, for example
        /// SupportsBackupsFolder being false keeps the backup items out of the File and View menus,
        /// and SupportsFind being true adds the find pane to the Edit menu.
        /// </summary>
        public AlignMdiEditor ()    // constructor, we can initialize settings here.
        {
            Win32Identifier = "b3-is-torbetra-align";
            SupportsTranslationMemory = true;
            SupportsTermbase = false;
            SupportsPackaging = true;
            SupportsBackupsFolder = false;
            SupportsSourceControl = true;
            SupportsFind = true;
            SupportsFindInFiles = true;

            // Adds a file map controller that receives commands routed through this editor.
            ResponderControllers.Add(new FileMapController(this));

            TestFolders = new StringList ();
            TestFolders.Add ("R:/TELTATRO/Source.Net/Applications/App.Catapult/TestFolder");
            TestFolderPattern = "*.test";
            // Test files are matched by the Align project extensions, turned into wildcard
            // patterns.
            TestFilePattern = Url.ExtensionListToPatternList(AlignProject.ExtensionList);
            this.Icon = ApplicationResources.Shared.GetSharedIcon (typeof (TELTATRO.AlignMdiEditorApi.Resources), "Application.Icon");
            CanUseRibbons = true;
        }

        /// <summary>
        /// Loads the help manual only when the resource file exists; without it HelpViewer is left
        /// unset. This happens before base.Init, so the help viewer is already set when the base
        /// initialisation runs.
        /// </summary>
        public override void Init ()    // what to do when the project is initializing
        {
            HelpSystem hs;

            IUrl hurl = new Url ("resources:Align.mchelpf/Manual.mchelp");
            if (hurl.DoesFileExist ()) {
                hs = new HelpSystem ();
                hs.Load (hurl);
                hs.GetFeedbackSettings (); // test only
                HelpViewer = hs;
            }
            base.Init ();
        }

        /// <summary>
        /// Always refuses, so this editor never allows a file to be replaced.
        /// </summary>
        protected override bool AllowReplaceFile (IUrl url) {
            return false;
        }

        #region MdiEditor_Menus

        protected override void BuildFileMenuItems (ToolStripMenuItem menu) {
            //----- NEW -----
            new FileAlignProjectCommand ().AddTo (this, menu);

            Command.AddSeparatorTo (menu);

            //----- OPEN -----
            new FileOpenCommand ().AddTo (this, menu);

            // The test folders menu is built only in builds whose release status is not Deploy.
            if (GlobalVariables.ReleaseStatus != ReleaseStatus.Deploy) {
                BuildMainTestFoldersMenu (menu);
            }
            new ToolsComputeStatisticsCommand ().AddTo (this, menu);

            Command.AddSeparatorTo (menu);

            //----- CLOSE -----
            new FileCloseCommand ().AddTo (this, menu);
            new FileCloseProjectCommand ().AddTo (this, menu);

            Command.AddSeparatorTo (menu);

            //----- SAVE -----
            new FileSaveCommand ().AddTo (this, menu);
            new FileSaveAllCommand ().AddTo (this, menu);
            // False from the constructor, so the backups item is skipped unless the flag is
            // changed.
            if (SupportsBackupsFolder) {
                new MenuBackupsCommand ().AddTo (this, menu);
            }

            Command.AddSeparatorTo (menu);

            //----- RECENT FILES -----
            ToolStripMenuItem rm = new MenuRecentFilesCommand ().AddMenuTo (this, menu) as ToolStripMenuItem;
            // Each recent submenu gets its manage command first, then a separator, then the list
            // items for the recent entries.
            new ToolsManageRecentFilesCommand ().AddTo (this, rm);
            Command.AddSeparatorTo (rm);
            new FileOpenRecentFileCommand ().AddTo (this, rm);

            //----- RECENT PROJECTS -----
            ToolStripMenuItem rp = new MenuRecentProjectsCommand ().AddMenuTo (this, menu) as ToolStripMenuItem;
            new ToolsManageRecentProjectsCommand ().AddTo (this, rp);
            Command.AddSeparatorTo (rp);
            new FileOpenRecentProjectCommand ().AddTo (this, rp);

            Command.AddSeparatorTo (menu);

            //----- EXIT -----
            new FileExitCommand ().AddTo (this, menu);

        }

        protected override void BuildViewMenuItems (ToolStripMenuItem menu) {

            BuildToolbarsMenu (menu);

            Command.AddSeparatorTo (menu);

            new ViewOpenFileMapCommand ().AddTo (this, menu);

            if (SupportsBackupsFolder) {
                new ViewOpenBackupsFolderPaneCommand ().AddTo (this, menu);
            }

            Command.AddSeparatorTo (menu);

            new ViewOpenStartPageCommand ().AddTo (this, menu);

            Command.AddSeparatorTo (menu);

            new ViewToggleShowInfoBarCommand ().AddTo (this, menu);

            new ViewToggleShowStatusBarCommand ().AddTo (this, menu);
        }

        protected override void BuildToolsMenuItems (ToolStripMenuItem menu) {
            new ToolsOptionsCommand ().AddTo (this, menu);
        }

        /// <summary>
        /// Adds a top-level translation memory menu holding the upload commands and the provider,
        /// local and server database and update commands; the update command is added as a submenu
        /// through AddMenuTo.
        /// </summary>
        protected virtual void BuildTranslationMemoryMenu (MenuStrip mainmenu) {
            ToolStripMenuItem menu = new MenuTranslationMemoryCommand ().AddTo (this, mainmenu) as ToolStripMenuItem;

            new ToolsUploadStringsCommand ().AddTo (this, menu);
            new ToolsUploadAllStringsCommand ().AddTo (this, menu);

            Command.AddSeparatorTo (menu);
            new ToolsPickProviderCommand ().AddTo (this, menu);
            new ToolsCreateLocalTranslationMemoryCommand ().AddTo (this, menu);
            new ToolsInstallServerTranslationMemoryCommand ().AddTo (this, menu);
            new ToolsUpdateDatabaseCommand ().AddMenuTo (this, menu);
        }

        /// <summary>
        /// The translation memory menu is built between Edit and View.
        /// </summary>
        protected override void BuildMainMenu (MenuStrip menu) {
            BuildFileMenu (menu);
            BuildEditMenu (menu);
            BuildTranslationMemoryMenu (menu);
            BuildViewMenu (menu);
            BuildToolsMenu (menu);
            BuildWindowMenu (menu);
            BuildDebugMenu (menu);
            BuildHelpMenu (menu);
        }

        /// <summary>
        /// Undo and redo are always present; the find pane item and its separator are added only
        /// when SupportsFind is set.
        /// </summary>
        protected override void BuildEditMenuItems (ToolStripMenuItem menu) {
            new EditUndoCommand ().AddTo (this, menu);
            new EditRedoCommand ().AddTo (this, menu);
            if (SupportsFind) {
                Command.AddSeparatorTo (menu);
                new ToolsFindAndReplacePaneCommand ().AddTo (this, menu);
            }
        }

        /// <summary>
        /// The close-all and window list items appear only in MDI mode, while the pane docking and
        /// layout items are added in both modes.
        /// </summary>
        protected override void BuildWindowMenuItems (ToolStripMenuItem menu) {
            if (IsMdiEditor) {
                new WindowCloseAllCommand ().AddTo (this, menu);
                new WindowCloseAllExceptThisOneCommand ().AddTo (this, menu);
                Command.AddSeparatorTo (menu);
            }
            new PaneToggleDockableCommand ().AddTo (this, menu);
            new PaneToggleAutoHideCommand ().AddTo (this, menu);
            new PaneToggleFloatingCommand ().AddTo (this, menu);

            Command.AddSeparatorTo (menu);

            ToolStripMenuItem item = new MenuPaneLayoutCommand ().AddTo (this, menu) as ToolStripMenuItem;
            BuildWindowLayoutMenuItems (item);

            if (IsMdiEditor) {
                Command.AddSeparatorTo (menu);

                new WindowActivateCommand ().AddTo (this, menu);
                new WindowManageCommand ().AddTo (this, menu);
            }
        }

        #endregion  // MdiEditor_Menus
        #region handling the project

        /// <summary>
        /// Returns true with nothing to do when no project is open. If saving the dirty editors
        /// does not succeed it returns false and leaves everything open, so callers can stop a
        /// close or exit.
        /// </summary>
        override public bool CloseCurrentProject () {
            if (Project == null) {
                return true;
            }
            if (!SaveDirtyContainedEditors ()) {
                return false;
            }
            CloseAllContainedEditors (null);
            CloseProject ();
            return true;
        }

        /// <summary>
        /// Releases the project in this order: stop watching its folders, dispose it, clear
        /// CurrentUrl, then close the file map pane if it still shows a project. DetachFromRfs must
        /// run while Project is still set, because it reaches the watcher through Project.RootRfs.
        /// </summary>
        protected override void CloseProject () {

            if (Project == null) {
                return;
            }

            DetachFromRfs (); // let go of directories.

            if (Project != null) {
                Project.Dispose ();
                Project = null;
            }
            CurrentUrl = null;

            // The file map pane is found by its pane name and closed only when it is an
            // AlignFileMapEditor with a project attached.
            AlignFileMapEditor fme = FindPaneView ("FileMapPane") as AlignFileMapEditor;    // close the mdi used by the map.
            if (fme != null && fme.Project != null) {
                fme.PerformClose ();
            }
            base.CloseProject ();
        }

        override public IProject GetCurrentProject () {
            if (Project == null) {
                return null;
            }
            return Project;
        }

        /// <summary>
        /// Shows only Align project files in the open dialog and returns to the previous directory
        /// after the dialog closes.
        /// </summary>
        protected override void InitOpenFileDialog (OpenFileDialog dlg) {
            dlg.Filter = "";

            Dialog.AddFilterExtensionList (dlg, "Align Projects", AlignProject.ExtensionList);

            dlg.FilterIndex = 0; // set defaults?
            dlg.RestoreDirectory = true;
        }

        /// <summary>
        /// Chooses the editor by extension: a project file gets a file map editor, a segment file
        /// gets an AlignFileEditor bound to the current Project, and any other file goes to the
        /// base class.
        /// </summary>
        protected override Editor NewContainedEditor (IUrl url) {
            if (url.HasExtensionIn (AlignProject.ExtensionList)) {
                return new AlignFileMapEditor ();
            } else if (url.HasExtensionIn (AlignSegmentFile.ExtensionList)) {
                return new AlignFileEditor (Project);
            } else {
                return base.NewContainedEditor (url);
            }

        }

        protected override void OnAfterRootEditorLaunched () {
            base.OnAfterRootEditorLaunched ();
            // GetCommandLineArgs includes the program path at index 0, so a length below 2 means
            // no arguments were passed. The start page is shown only then and only when no
            // start-up URL is set.
            if (Environment.GetCommandLineArgs ().Length < 2 && this.StartUpUrl == null) {  // if there are no command line args, show the start page
                ViewOpenStartPageCommand cmd = new ViewOpenStartPageCommand ();
                CommandRouter.TryInvoke (this, this, cmd); // try to show the startpage
            }
        }

        /// <summary>
        /// Handles project files here and passes every other file to the base class. Reopening the
        /// project that is already current returns true with no other effect.
        /// </summary>
        public override bool OpenContainedEditor (IUrl url) {
            // open project file?
            if (url.HasExtensionIn (AlignProject.ExtensionList)) { // this is an align project:

                if (url.Equals (CurrentUrl)) { // project already opened
                    return true;
                }
                if (!SaveDirtyContainedEditors ()) { // save whatever is open, return false if that fails.
                    return false;
                }
                CloseAllContainedEditors (null);
                // The previous project is closed before the lock is tried, so a failed lock or
                // load leaves no project open.
                CloseProject (); // release the previously opened project, if any

                // A false result from LockProject is reported to the user as the project being
                // open in another application.
                if (!LockProject (url)) {
                    UA.Format ("The project {0} is already open in another application.", url.ToUIString ());
                    UA.ReportException ();
                    return false;
                }

                // The project is assigned only after Load succeeds, so a load exception leaves
                // Project null.
                try {
                    AlignProject newProject = new AlignProject ();
                    newProject.Load (url);
                    newProject.ExecContext = this.ExecContext;
                    Project = newProject;
                } catch (Exception e) {
                    UA.ReportException (e.Message);
                    return true;
                }

                // success
                AttachToRfs ();

                // After AttachToRfs has started watching the new project's folders, the URL is
                // added to the recent projects and becomes CurrentUrl, and the file map is opened
                // through the command router.
                AddRecentProject(url);
                CurrentUrl = url;

                CommandRouter.TryInvoke (this, this, new ViewOpenFileMapCommand ());
                OnOpened ();

                Url completeUrl = new Url (url);
                completeUrl.Tag = this.Project; // attach the project to the url for later use?
                return true; // project opened, done.
            }

            return base.OpenContainedEditor (url); // All other file types
        }

        /// <summary>
        /// Subscribes to outside file system changes and file set events, then starts watching the
        /// project base folder. The two disable counters are lowered only while above zero, which
        /// matches the increments made in DetachFromRfs. Example: after one detach both counters
        /// are 1, and the next attach brings both back to 0.
        /// </summary>
        protected void AttachToRfs () {
            Project.RootRfs.FileSystemChangedOutside += OnFileSystemChangedOutside;
            Project.RootRfs.FileSetEvent += base.OnFileSetEvent1;
            Project.RootRfs.StartWatchingRoot (Project.BaseUrl, true);
            if (Project.RootRfs.DisableFileSetEvents > 0) {
                Project.RootRfs.DisableFileSetEvents--;
            }
            if (Project.RootRfs.DisableWatching > 0) {
                Project.RootRfs.DisableWatching--;
            }
        }

        /// <summary>
        /// Mirror of AttachToRfs: raises both disable counters first so no events fire during
        /// teardown, then unsubscribes and stops watching the base folder.
        /// </summary>
        protected void DetachFromRfs () {
            Project.RootRfs.DisableFileSetEvents++;
            Project.RootRfs.DisableWatching++;
            Project.RootRfs.FileSystemChangedOutside -= OnFileSystemChangedOutside;
            Project.RootRfs.FileSetEvent -= base.OnFileSetEvent1;

            Project.RootRfs.StopWatchingRoot (Project.BaseUrl);
        }

        #endregion // project handling

        #region IPropertyProvider

        /// <summary>
        /// Forwards to the project's inherited property lookup; null when no project is open.
        /// </summary>
        public object LookupInheritedFileProperty (IUrl file, string prop) {
            if (Project == null) {
                return null;
            }
            return Project.LookupInheritedFileProperty (file, prop);
        }
        #endregion

        #region IFileSearchProvider
        /// <summary>
        /// The project base folder is the default root for file searches.
        /// </summary>
        public IUrl GetSearchRoot () {
            if (Project == null) {
                return null;
            }
            return Project.BaseUrl;
        }

        /// <summary>
        /// An explicit baseFolder wins over the project root, and a null pattern list is passed on
        /// to CollectFiles unchanged.
        /// </summary>
        public UrlList CollectSearchFiles (string patterns = null, IUrl baseFolder = null, FileTreeOperation fileOp = FileTreeOperation.Collect) {
            IUrl root = baseFolder ?? GetSearchRoot ();
            return FileSystem.Shared.CollectFiles (root, patterns, fileOp);
        }

        #region old_gui_stuff

        /// <summary>
        /// Searches one file only when a project is open, the file is not under the project's
        /// source folder, and the project's Evaluator accepts it. The search runs in a worker
        /// editor created for that URL, which is disposed as soon as the search ends.
        /// </summary>
        public override void FindInFile (Url url, FindAndReplaceContext context) { 
            if (Project == null) {
                return;
            }

            if (Project.SourceFolder.IsPrefixOf (url)) { // don't search in the source folder
                return;
            }
            if (!Project.Evaluator (url)) { // don't search in  ignored documents
                return;
            }

            using (Editor ed = CreateWorkerEditor (url)) {
                ed.FindInFile (url, context);
            }
        }

        /// <summary>
        /// Ignores controlString and always searches segment files, using their extensions as
        /// wildcard patterns.
        /// </summary>
        public override string GetFindFilePatterns (string controlString) {
            return Url.ExtensionListToPatternList (AlignSegmentFile.ExtensionList);
        }

        /// <summary>
        /// Resets the pattern list to a single Segments entry.
        /// </summary>
        public override void LoadFindFileFilters (Dialog dlg, ComboBox patterns) {
            dlg.ClearList (patterns);
            dlg.AddList (patterns, "segments", "Segments");
        }
        #endregion

        #endregion

        #region IVariableProvider
        /// <summary>
        /// Splits the long variable name into its set and name parts, then opens the file that
        /// holds that set through the normal file-open command.
        /// </summary>
        public void EditVariableSet (string longname) { // called only from dialogs.
            if (Project == null) {
                return;
            }
            // get the current set
            String name, set;
            VariableFormatter.SplitLongVariable (longname, out set, out name);

            IUrl setFile = Project.GetVariableSetUrl (set);
            FileOpenThisFileCommand cmd = new FileOpenThisFileCommand ();
            cmd.DefaultArgument = setFile;
            CommandRouter.TryInvoke (this, this, cmd);
        }

        /// <summary>
        /// Forwards the long variable name to the project; null when no project is open.
        /// </summary>
        public string GetVariableValue (string longname) {
            if (Project == null) {
                return null;
            }
            return Project.GetVariableValue (longname);
        }

        /// <summary>
        /// Always reports failure and returns no value.
        /// </summary>
        public string PickVariable (string current, object refw, out bool success) {
            success = false;
            return null;
        }

        /// <summary>
        /// Always returns null for any set and name.
        /// </summary>
        public string LookupVariable (string set, string name) {
            return null;
        }
        #endregion

        #region StartPage

        /// <summary>
        /// The start page lists the recent projects, not the recent files.
        /// </summary>
        protected override UrlList GetStartPageUrls () {
            return GetRecentProjects ();
        }

        /// <summary>
        /// Loads the StartPage editor by kit and type name, titles the pane, and fills in the
        /// recent list title, the download URL and the task links. The bug report task is added
        /// only in builds that are not Deploy.
        /// </summary>
        protected override IPaneView NewStartPaneView (Pane pane) { // Start here to find where the Start Page is.
            pane.Title = "Start Page";
            Editor e = Editor.LoadEditorFrom ("TELTATRO.StartPageKit", "StartPage");
            IStartPage startPage = e as IStartPage;

            // Reuses the start page command's image as the editor's small icon.
            e.SmallTypeImage = new ViewOpenStartPageCommand ().Image;

            startPage.StartPageView.RecentListControl.Text = "Recent Projects";
            startPage.StartPageView.DownloadUrl = TELTATRO.AppKit.Application.Shared.StartPageUrl;

            ControlCell task;
            task = startPage.StartPageView.AddTask (new FileAlignProjectCommand ());
            task.Text = "Create a New Project";
            task.ToolTipText = "Start the Create New Project Wizard";

            task = startPage.StartPageView.AddTask (new HelpContentsCommand ());
            task.Text = "Browse the Help System";
            task.ToolTipText = "Open the Help System TOC Pane";

            task = startPage.StartPageView.AddTask (new HelpSearchCommand ());
            task.Text = "Search the Help System";
            task.ToolTipText = "Open the Help System Search Pane";

            task = startPage.StartPageView.AddTask (new HelpGotoUserForumsCommand ());
            task.Text = "Visit the Help Community";
            task.ToolTipText = "Point the web browser to the TorbeTra Help Community";

            if (GlobalVariables.ReleaseStatus != ReleaseStatus.Deploy) {
                Command cmd = new DebugReportBugCommand ();
                task = startPage.StartPageView.AddTask (cmd);
                task.Text = "*** " + cmd.MenuTitle + " ***";
                task.ToolTipText = new DebugReportBugCommand ().ToolTipText;
                task.ForeColor = Color.DarkRed;
            }

            // The recent list is loaded last, after all tasks are in place.
            startPage.StartPageView.LoadRecentList (GetStartPageUrls ());

            return e;
        }

        #endregion

        #region Editor_ToolStrips

        /// <summary>
        /// The toolbar repeats the main File and Edit actions: start page, new project, file map,
        /// save and save all, then undo and redo.
        /// </summary>
        protected override void BuildStandardToolStripItems (ToolStrip strip) {
            new ViewOpenStartPageCommand ().AddTo (this, strip);
            Command.AddSeparatorTo (strip);

            new FileAlignProjectCommand ().AddTo (this, strip);
            
            new ViewOpenFileMapCommand ().AddTo (this, strip);

            new FileSaveCommand ().AddTo (this, strip);
            new FileSaveAllCommand ().AddTo (this, strip);

            Command.AddSeparatorTo (strip);

            new EditUndoCommand ().AddTo (this, strip);
            new EditRedoCommand ().AddTo (this, strip);
        }

        #endregion

        #region commands

        /// <summary>
        /// Only calls the base implementation.
        /// </summary>
        protected override void BuildToolStrips1 () {

            base.BuildToolStrips1 ();   // standard stuff
        }

        /// <summary>
        /// Each known command type goes to its own handler, and anything else falls through to the
        /// base class. Type checks are made with is, so a subclass of a listed command is also
        /// caught here.
        /// </summary>
        public override bool OnCommand (CommandContext cc) {

            if (cc.Command is ToolsComputeStatisticsCommand) {
                return OnToolsComputeStatisticsCommand (cc);
            }
            if (cc.Command is FileAlignProjectCommand) {
                return OnFileAlignProjectCommand (cc);
            }
            if (cc.Command is ProjectPropertiesCommand) {
                return OnProjectPropertiesCommand (cc);
            }

            // new commands:

            if (cc.Command is ToolsPickProviderCommand) {
                return OnToolsPickProviderCommand (cc);
            }

            if (cc.Command is ToolsInstallServerTranslationMemoryCommand) {
                return OnToolsInstallServerTranslationMemoryCommand (cc);
            }

            if (cc.Command is ToolsCreateLocalTranslationMemoryCommand) {
                return OnToolsCreateLocalTranslationMemoryCommand (cc);
            }

            if (cc.Command is ToolsUpdateDatabaseCommand) {
                return OnToolsUpdateDatabaseCommand (cc);
            }

            return base.OnCommand (cc);
        }

        /// <summary>
        /// During update the command is always enabled. Otherwise it shows the provider dialog
        /// seeded with the project's TM controller, or null without a project. On OK the chosen
        /// controller is stored and the project saved at once; with no project open the choice is
        /// not kept.
        /// </summary>
        protected bool OnToolsPickProviderCommand (CommandContext cc) {
            if (cc.InUpdate) {
                cc.Enabled = true;
                return true;
            }

            using (CurrentProviderDialog dlg = new CurrentProviderDialog ()) {
                dlg.TranslationMemory = Project == null ? null : Project.ProjectTMController;
                dlg.SetAlignButtonVisibility ();
                DialogResult result = dlg.Run (this);
                if (result == DialogResult.Cancel) {
                    cc.Aborted = true;
                    return true;
                }
                if (Project != null) {
                    Project.ProjectTMController = dlg.TranslationMemory;
                    Project.Save ();
                }
            }

            return true;
        }

        /// <summary>
        /// Runs in two stages: a background probe for SQL Server, then a dialog and database
        /// install. When neither SQL Server Express nor SQL Server is found, it offers the Express
        /// download instead. A successful install adds the new connection to the front of the
        /// shared provider list.
        /// </summary>
        protected bool OnToolsInstallServerTranslationMemoryCommand (CommandContext cc) {
            if (cc.InUpdate) {
                cc.Enabled = true;
                return true;
            }

            bool isSqlAvailable = true;
            string databaseName = null;

            // The background job writes isSqlAvailable and databaseName, which are only read after
            // Run has returned.
            using (ThreadProgressDialog dlg = new ThreadProgressDialog ()) {
                dlg.AssureLocalizedStrings ();
                dlg.AbortBackgroundThreadOnCancel = true;
                dlg.EnableWhileBackgroundThreadRunningTimer = false;
                dlg.BackgroundJob += (object sender, EventArgs e) => {
                    if (!SqlHelpers.IsSqlServerExpressAvailable () && !SqlHelpers.IsSqlServerAvailable ()) {
                        isSqlAvailable = false;
                        return;
                    }
                    databaseName = SqlHelpers.DetermineLocalServerName ();
                };

                DialogResult result = dlg.Run (null);
                // Any result other than OK ends the command quietly, without setting Aborted.
                if (result != DialogResult.OK) {
                    return true;
                }
            }
            if (!isSqlAvailable) {
                UA.PromptForSQLServerExpressDownload ();
                return true;
            }
            using (NewServerTranslationMemoryDialog dlg = new NewServerTranslationMemoryDialog ()) {
                dlg.Text = "New Local Translation Memory Database";
                dlg.DatabaseName = "LingoServer";
                // The name found by the probe is used as the default server name.
                dlg.ServerName = databaseName;
                // The sender control is the dialog owner when there is one; otherwise this editor
                // is.
                Control c = cc.Sender as Control;
                if (c == null) {
                    c = this;
                }
                DialogResult result = dlg.Run (c);
                if (result == DialogResult.Cancel) {
                    cc.Aborted = true;
                    return true;
                }
                string servername = dlg.ServerName, placeName = dlg.DatabaseName;
                IUrl conn;
                // Installer settings come straight from the dialog, and a null DatabaseLocation is
                // passed through.
                using (DatabaseInstaller di = new DatabaseInstaller ()) {
                    di.ExecContext = this.ExecContext;
                    di.ServerName = servername;
                    di.DatabaseName = placeName;
                    di.DatabaseLocation = null;
                    di.TrustedAuthentication = dlg.TrustedAuthentication;
                    di.Username = dlg.Username;
                    di.Password = dlg.Password;
                    if (!RunInstaller (c, di)) {
                        cc.Aborted = true;
                        return true;
                    }
                    conn = di.ConnectionUrl;
                }
                UpdateTranslationMemoryHistory (conn.ToString ());
                return true;
            }
        }

        /// <summary>
        /// The dialog starts from the provider list already stored in the registry. An argument
        /// whose text contains "Add" switches the dialog to add mode, titled with that argument
        /// text. In add mode the entered name is used directly as the connection URL and nothing is
        /// installed; otherwise a lite database is created.
        /// </summary>
        protected bool OnToolsCreateLocalTranslationMemoryCommand (CommandContext cc) {
            if (cc.InUpdate) {
                cc.Enabled = true;
                return true;
            }

            IUrl conn;
            StringList urlsFromRegistry = Registry.SharedTorbeTra.GetProtectedStringList (GlobalVariables.TranslationMemoryProvidersKey);
            using (NewLiteDatabaseDialog dlg = new NewLiteDatabaseDialog (urlsFromRegistry)) {
                dlg.Text = (cc.Argument != null && (cc.Argument.ToString ().Contains ("Add"))) ? cc.Argument.ToString () : "New Local Translation Memory Database";
                dlg.IsAdd = cc.Argument != null && cc.Argument.ToString ().Contains ("Add");
                dlg.DatabaseName = "LingoLocal";
                Control c = cc.Sender as Control;
                if (c == null) {
                    c = this;
                }
                DialogResult result = dlg.Run (c);
                if (result == DialogResult.Cancel) {
                    cc.Aborted = true;
                    return true;
                }
                // The name entered in the dialog serves as the database name for a new install and
                // as the URL in add mode.
                string dbName = dlg.DatabaseName;
                if (!dlg.IsAdd) {
                    using (DatabaseInstallerLite dli = new DatabaseInstallerLite ()) {
                        dli.ExecContext = this.ExecContext;
                        dli.DatabaseName = dbName;
                        if (!RunInstaller (c, dli)) {
                            cc.Aborted = true;
                            return true;
                        }
                        conn = dli.ConnectionUrl;
                    }
                } else {
                    conn = new Url (dbName);
                }
            }
            // Reached only after a successful install or an add, and puts the connection first in
            // the shared provider history.
            UpdateTranslationMemoryHistory (conn.ToString ());
            return true;
        }

        /// <summary>
        /// Copies one translation memory into another through a temporary TMX file: an export from
        /// oldTM followed by an import into newTM, each run in its own progress dialog. Returns
        /// false as soon as either dialog does not end with OK or reports an abort, so a failed
        /// export skips the import. The temporary file is not deleted here.
        /// </summary>
        private bool TransferData (Control ctrl, ITranslationMemoryConnection oldTM, ITranslationMemoryConnection newTM) {

            IUrl exportUrl = Url.GenerateTemporary (TMXFile.Extension);
            LingoTranslationMemoryController oldController = new LingoTranslationMemoryController ();
            oldController.TMConnections.Add (oldTM);

            TMXExportController exportController = new TMXExportController (oldController, oldTM.ConnectionUrl, exportUrl);
            exportController.IsDBUpdate = true;
            using (TMXThreadProgressDialog exportDialog = new TMXThreadProgressDialog ()) {
                exportDialog.Controller = exportController;
                DialogResult result = exportDialog.Run (ctrl);
                if (result != DialogResult.OK) {
                    return false;
                }
                if (exportDialog.Aborted || exportDialog.UserAborted) {
                    return false;
                }
            }
            LingoTranslationMemoryController newController = new LingoTranslationMemoryController ();
            newController.TMConnections.Add (newTM);
            TMXImportController importController = new TMXImportController (exportUrl, newTM.ConnectionUrl, newController);
            using (TMXThreadProgressDialog importDialog = new TMXThreadProgressDialog ()) {
                importDialog.Controller = importController;
                DialogResult result = importDialog.Run (ctrl);
                if (result != DialogResult.OK) {
                    return false;
                }
                if (importDialog.Aborted || importDialog.UserAborted) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Upgrades a translation memory database to the current program version by creating a
        /// database named after the version, copying the data into it, and swapping it into the
        /// provider list. During update, a null argument means the submenu of known memories is
        /// being filled.
        /// </summary>
        protected bool OnToolsUpdateDatabaseCommand (CommandContext cc) {
            if (cc.InUpdate) {
                if (cc.Argument == null) // the submenu of the server memories
                    return ListTranslationMemories (cc, true);
                // Only reached with a non-null argument, so the item is enabled.
                cc.Enabled = cc.Argument != null;
                return true;
            }
            // The argument may be a connection or a URL; a URL is wrapped in a new connection.
            ITranslationMemoryConnection oldTM = cc.Argument as ITranslationMemoryConnection ?? new LingoTranslationMemoryConnection ((IUrl)cc.Argument);
            // Splits a trailing _V plus digits suffix from the database name. The lazy base group
            // still takes everything up to the last such suffix. Example: "TM_Main_V3" gives base
            // "TM_Main" and oldVersion "V3". A name without the suffix, such as "LingoServer",
            // does not match and is kept whole.
            Regex regx = new Regex (@"(?<base>.*?)_(?<oldVersion>V[\d]+)$");
            string baseName = oldTM.DatabaseName;
            Match m = regx.Match (baseName);
            // An empty base group, as in "_V2", leaves the whole name as the base.
            if (m.Success == true && String.IsNullOrEmpty (m.Groups["base"].Value) == false) {
                baseName = m.Groups["base"].Value;
                // When the suffix already equals the current program version, an exception is
                // thrown and no database is created.
                if (m.Groups["oldVersion"].Value.Equals (GlobalVariables.ProgramVersion) == true) {
                    throw new ApplicationException ();
                }
            }
            // Appends the program version to the base name. Example: base "TM_Main" with
            // ProgramVersion "V5" gives "TM_Main_V5".
            string newCatalot = string.Format ("{0}_{1}", baseName, GlobalVariables.ProgramVersion);
            using (DatabaseInstaller di = new DatabaseInstaller ()) {
                di.ExecContext = this.ExecContext;
                di.ServerName = oldTM.ServerName;
                di.DatabaseName = newCatalot;
                di.DatabaseLocation = null;
                string oldUsername = oldTM.Username;
                string oldPassword = oldTM.Password;
                // An old connection without a user name leads to trusted authentication; otherwise
                // the old credentials are copied to the new database.
                if (string.IsNullOrEmpty (oldUsername)) {
                    di.TrustedAuthentication = true;
                } else {
                    di.Username = oldUsername;
                    di.Password = oldPassword;
                }

                Control c = cc.Sender as Control;
                if (c == null) {
                    // With no control sender, the first responder of the active editor owns the
                    // dialogs.
                    c = this.FindActiveEditor ().GetFirstResponder () as Control;
                }
                if (!RunInstaller (c, di)) {
                    // A failed install drops the database under the new name, so a half-created
                    // database does not stay on the server.
                    LingoTranslationMemoryDatabaseWrapper.Drop (di.ConnectionUrl.ToString (), di.DatabaseName);
                    cc.Aborted = true;
                    return true;
                }
                // The new connection points at the just-installed database.
                LingoTranslationMemoryConnection newTM = new LingoTranslationMemoryConnection (di.ConnectionUrl, false);

                if (!TransferData (c, oldTM, newTM)) {
                    cc.Aborted = true;
                    return true;
                }
                // update registry!
                StringList connections = Registry.SharedTorbeTra.GetProtectedStringList (GlobalVariables.TranslationMemoryProvidersKey);
                // Removes every entry for the old connection and puts the new one first, so the
                // upgraded database replaces the old one in the provider list.
                connections.RemoveAll (oldTM.ConnectionUrl.ToString ());
                connections.Insert (0, newTM.ConnectionUrl.ToString ());
                Registry.SharedTorbeTra.SetProtectedList (GlobalVariables.TranslationMemoryProvidersKey, connections);
            }
            return true;
        }

        /// <summary>
        /// Inserts the connection string at index 0 of the shared provider list and writes the list
        /// back, so the newest connection comes first. Existing entries are not removed here.
        /// </summary>
        private void UpdateTranslationMemoryHistory (string connString) {
            Registry reg = Registry.SharedTorbeTra;
            StringList urlsFromRegistry = reg.GetProtectedStringList (GlobalVariables.TranslationMemoryProvidersKey);
            urlsFromRegistry.Insert (0, connString);
            reg.SetProtectedList (GlobalVariables.TranslationMemoryProvidersKey, urlsFromRegistry);
        }

        /// <summary>
        /// Runs SetupDatabase on a background thread behind a progress dialog and returns true only
        /// when it finishes without an abort. RethrowExceptions makes background failures surface
        /// here instead of inside the dialog. An IOException is reported as a location problem, an
        /// exception with an inner SqlKitException as a permission problem on the server, and
        /// anything else with its own message.
        /// </summary>
        private bool RunInstaller (Control ctrl, DatabaseInstaller di) {
            try {
                using (ThreadProgressDialog dlg = new ThreadProgressDialog ()) {
                    dlg.AssureLocalizedStrings ();
                    dlg.EnableWhileBackgroundThreadRunningTimer = false;
                    dlg.ReportBackgroundThreadExceptions = false;
                    dlg.RethrowExceptions = true;
                    dlg.BackgroundJob += (object sender, EventArgs e) => {
                        di.SetupDatabase ();
                    };
                    dlg.Run (ctrl);
                    if (dlg.Aborted || dlg.UserAborted) {
                        return false;
                    }
                }
            } catch (System.IO.IOException ex) {
                UA.Format ("Lingo was unable to create database files at the location you specified, {0}." + Environment.NewLine + Environment.NewLine + ex.Message, di.DatabaseLocation);
                UA.ReportException ();
                return false;
            } catch (Exception ex) {
                Exception inner = ex.InnerException;
                if (ex.InnerException != null && inner is TELTATRO.SqlKit.SqlKitException) {
                    UA.Format ("Lingo was unable to create a translation memory database on the server you specified, {0}. Please check that the user has permission to create a new database." + Environment.NewLine + Environment.NewLine + ex.InnerException.Message, di.ServerName);
                } else {
                    UA.Format ("Lingo was unable to create a translation memory database on the server you specified, {0}." + Environment.NewLine + Environment.NewLine + ex.Message, di.ServerName);
                }
                UA.ReportException ();
                return false;
            }

            return true;
        }

        #endregion // commands...

        #region After_this_linethe_old_stuff_that_is_being_refactored
        /// <summary>
        /// Enabled only when a project is open and its TM controller has at least one connection.
        /// Any previous report is deleted, statistics are gathered in a progress dialog, and the
        /// report is saved as XHTML and opened as HTML. On Cancel nothing is saved, and any earlier
        /// report has already been deleted.
        /// </summary>
        protected virtual bool OnToolsComputeStatisticsCommand (CommandContext cc) {
            if (cc.InUpdate) {
                cc.Enabled = (Project != null) && (Project.ProjectTMController != null) && Project.ProjectTMController.TMConnections.Count > 0;
                return true;
            }

            Url reportUrl = Project.ReportUrl.ToUrl ();

            if (Project.HasReport) {
                FileSystem.Shared.DeleteFile (reportUrl);
            }

            GatherStatisticsController controller = new GatherStatisticsController (Project, Project.ProjectTMController);

            XmlDocument report;
            using (ThreadProgressDialog dlg = new ThreadProgressDialog ()) {
                dlg.Controller = controller;
                dlg.Name = "Gathering Statistics...";

                DialogResult result = dlg.Run (this);
                if (result == DialogResult.Cancel) {
                    return true;
                }
            }

            report = controller.Report;
            XmlDocumentWrapper.SaveAsXhtml (report, reportUrl);
            reportUrl.OpenAs = "html";
            OpenContainedEditor (reportUrl);

            return true;
        }

        /// <summary>
        /// Dirty editors must be saved first; if that fails the command is marked aborted and the
        /// wizard never opens.
        /// </summary>
        protected bool OnFileAlignProjectCommand (CommandContext cc) {

            if (cc.InUpdate) {
                cc.Enabled = true;
                cc.ToolTipText = "Create a new Lingo Align project";
                return true;
            }
            if (!this.SaveDirtyContainedEditors ()) {
                cc.Aborted = true;
                return true;
            }

            using (AlignControlsKit.NewAlignProjectWizardDialog dlg = new AlignControlsKit.NewAlignProjectWizardDialog ()) {
                dlg.Run (this);
            }
            return true;
        }

        /// <summary>
        /// Enabled only while a project is open. The project's source file is opened with the
        /// project attached as the URL tag, and the command is routed from the root editor.
        /// </summary>
        protected bool OnProjectPropertiesCommand (CommandContext cc) {
            if (cc.InUpdate) {
                cc.Enabled = Project != null;
                return true;
            }
            Url url = Project.SourceUrl.ToUrl ();
            url.Tag = Project; // set sub-editor to this project
            FileOpenThisFileCommand cmd = new FileOpenThisFileCommand (url);
            CommandRouter.TryInvoke (RootEditor, this, cmd);  // try to show in this editor if at all possible.
            return true;
        }
        #endregion
    } // AlignMdiEditor
} // AlignMdiEditorKit
