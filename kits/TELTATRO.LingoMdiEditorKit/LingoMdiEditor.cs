using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;

using TELTATRO.AppKit;
using TELTATRO.CommonInterfacesKit;
using TELTATRO.ControlsKit;
using TELTATRO.CoreKit;
using TELTATRO.CssKit;
using TELTATRO.FilePackageKit;
using TELTATRO.HelpViewerKit;
using TELTATRO.ImageViewerKit;
using TELTATRO.LexiconKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.LingoControlsKit;
using TELTATRO.LingoEditorKit;
using TELTATRO.LingoFileBrowserKit;
using TELTATRO.LingoMachineTranslationKit;
using TELTATRO.LingoMdiEditorApi;
using TELTATRO.LingoProjectEditorKit;
using TELTATRO.LingoProjectKit;
using TELTATRO.LingoTranslationMemoryInterfaceKit;
using TELTATRO.LogFileViewerKit;
using TELTATRO.StartPageKit;
using TELTATRO.XmlKit;
using TELTATRO.XmlTextApi;
using TELTATRO.CodeEditorKit;
using TELTATRO.AlignProjectKit;
using TELTATRO.SqlKit;
using TELTATRO.MoviePlayerKit;

namespace TELTATRO.LingoMdiEditorKit
{

	public
	partial
	class LingoMdiEditor
		:
		MdiEditor,
		IFilePropertyProvider,
		IVariableProvider,
		IVariableSource,
		IFileSearchProvider,
		IConditionTagProvider
	{
		/// <summary>
		/// Currently open project, or null when none is open. Almost every member checks it before
		/// use. Assign it through the Project property rather than directly so the termbase
		/// languages follow the project.
		/// </summary>
		private LingoProject mProject;

		#region "IFilePropertyProvider, IVariableProvider"

		/// <summary>
		/// With no project open this returns white. Otherwise the colour for the tag's long name
		/// comes from the project.
		/// </summary>
		public
		Color GetConditionTagBackgroundColor
			(
			string longname
			)
			{
			if ( Project == null ) return Color.White;
			return Project.GetConditionTagBackgroundColor( longname );
			}

		/// <summary>
		/// Reports every condition tag as enabled by default, whatever name is passed in.
		/// </summary>
		public
		bool GetConditionTagDefaultState
			(
			string longname
			)
			{
			return true;
			}

        /// <summary>
        /// This and the other condition-tag members below throw NotSupportedException, so a caller
        /// using this editor as an IConditionTagProvider gets an exception rather than an empty
        /// result.
        /// </summary>
        public StringList GetConditionTags()
        {
            throw new NotSupportedException();
        }

        public IUrl GetUserConditionTagExpressionsFile()
        {
            throw new NotSupportedException();
        }

        public StringList SelectConditionTags(StringList current, object refw, ref string action, out bool success)
        {
            success = false;
            throw new NotSupportedException();
        }

        public StringList SelectConditionTags(StringList current, object refw, out bool success)
        {
            success = false;
            throw new NotSupportedException();
        }

        public StringList GetAllConditionsForFile(IUrl u)
        {
            throw new NotSupportedException();
        }

        public StringList GetConditionsForFile(IUrl u)
        {
            throw new NotSupportedException();
        }

        public IUrl ConditionTagSetFolder
        {
            get { throw new NotSupportedException(); }
        }

        public UrlList CollectConditionTagSets()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Root of the per-project settings. The recent-files and open-documents keys below are
        /// built under it, and it is null when no project is open.
        /// </summary>
        public
		Registry GetProjectRegistry()
			{
			if ( Project == null ) return null;
			return Project.GetProjectRegistry();
			}

        /// <summary>
        /// Recent files live in a "RecentFiles" sub-key of the project registry, so each project
        /// has its own list. With no project, null is handed to the base code instead of a
        /// registry.
        /// </summary>
        protected
        override
		Registry GetRecentFilesRegistry()
			{
			if ( Project == null ) return null;
			return new Registry(GetProjectRegistry(), "RecentFiles");
			}

		/// <summary>
		/// The list of documents to reopen is kept per project in the same way, under an
		/// "OpenDocuments" sub-key.
		/// </summary>
		protected
		override
		Registry GetOpenDocumentsRegistry()
			{
			if ( Project == null ) return null;
			return new Registry(GetProjectRegistry(), "OpenDocuments");
			}

		#endregion
		#region "Property Management"

		/// <summary>
		/// The base pages are added first, so the Suggestions and Dictionaries pages follow them in
		/// the dialog. Both new pages point at the same context-help ID as the rest of the options
		/// dialog.
		/// </summary>
		protected
		override
		void LoadOptionsDialog
			(
			PropertiesDialog dialog
			)
			{
			base.LoadOptionsDialog( dialog );

			TranslationMemoryOptionsDialogPage suggestionPage = new TranslationMemoryOptionsDialogPage();
			suggestionPage.HelpSystemCSHID = "Options_Dialog";
			dialog.AddPage( suggestionPage, "Suggestions" );

			DictionaryDialogPage dictionaryPage = new DictionaryDialogPage();
			dictionaryPage.HelpSystemCSHID = "Options_Dialog";
			dialog.AddPage( dictionaryPage, "Dictionaries" );
			}

		#endregion
		#region "Document Management"

		public
		override
		string OpenPackageExtensionList
			{
			get
				{
				return LingoProject.OpenPackageExtensionList;
				}
			}

		/// <summary>
		/// Configures packaging of the open project. It reads Project.SourceUrl without a null
		/// check, so it relies on a project being open. The package gets Source, Target and Data as
		/// root folders, and files matching *.fluser are left out.
		/// </summary>
		protected
		override
		void InitFilePackageController
			(
			IFilePackageCreator p
			)
			{
			p.SourceUrl = Project.SourceUrl;

			p.PackageFileType = "Lingo Project Package";
			p.PackageExtension = LingoProject.PackageExtension;
			p.RootFolders.Add( "Source" );
			p.RootFolders.Add( "Target" );
			p.RootFolders.Add( "Data" );
			p.ExcludeFilesPattern = "*.fluser";
			}

		/// <summary>
		/// When a package is unpacked, the project file inside it is recognised by turning the
		/// project extension list into wildcard patterns.
		/// </summary>
		protected
		override
		void InitFileUnpackerController
			(
			IFilePackageUnpacker p
			)
			{
			p.ProjectPattern = Url.ExtensionListToPatternList( LingoProject.ExtensionList );
			}

		#endregion
		#region "Command Processing"

		/// <summary>
		/// The update pass enables the command only with a project open. On execution the concept
		/// map URL is marked "forceOpen" and routed to the root editor as an open-file command.
		/// </summary>
		protected
		bool OnViewOpenConceptEditorCommand
			(
			CommandContext cc
			)
			{
			if ( cc.InUpdate )
				{
				cc.Enabled = Project != null;
				return true;
				}

			Url u = Project.ConceptMapUrl.ToUrl();
			u.OpenAs = "forceOpen";

			FileOpenThisFileCommand cmd = new FileOpenThisFileCommand(u);
			CommandRouter.TryInvoke( RootEditor, this, cmd );
			return true;
			}

		/// <summary>
		/// The update pass shows the command as checked while a pane named "FileList" exists.
		/// Executing it focuses that pane if present. Otherwise it installs a new pane, loads its
		/// view (NewPaneView supplies the file browser for that name) and then focuses it.
		/// </summary>
		protected
		bool OnViewOpenFileListCommand
			(
			CommandContext cc
			)
			{
			Pane p = PaneDock.FindPane( "FileList" );

			if ( cc.InUpdate )
				{
				cc.Enabled = true;
				cc.Checked = p != null;
				return true;
				}

			if ( p != null )
				{
				p.BringPaneToFrontAndFocus();
				return true;
				}

			p = InstallProjectFileListPane( PaneDock );
			LoadPaneView( p );
			p.BringPaneToFrontAndFocus();

			return true;
			}

		/// <summary>
		/// Same pattern as the concept editor command, but it opens the project's index map URL
		/// with "forceOpen".
		/// </summary>
		protected
		bool OnViewOpenIndexEditorCommand
			(
			CommandContext cc
			)
			{
			if ( cc.InUpdate )
				{
				cc.Enabled = Project != null;
				return true;
				}

			Url u = Project.IndexMapUrl.ToUrl();
			u.OpenAs = "forceOpen";

			FileOpenThisFileCommand cmd = new FileOpenThisFileCommand(u);
			CommandRouter.TryInvoke( RootEditor, this, cmd );
			return true;
			}

		/// <summary>
		/// Routes by command type. The first matching type wins, and the handler's return value
		/// goes back to the router. Each handler is called twice per command, once with cc.InUpdate
		/// set to refresh the menu state and once to execute. Tool strip commands go straight to
		/// the base handler, and unmatched types fall through to base.OnCommand.
		/// </summary>
		public
		override
		bool OnCommand
			(
			CommandContext cc
			)
			{
			if ( cc.Command is FileNewProjectCommand )
				return OnFileNewProjectCommand( cc );

			if ( cc.Command is FileGettingStartedCommand )
				return OnFileGettingStartedCommand( cc );

			if ( cc.Command is FileExportProjectCommand )
				return OnFileExportProjectCommand( cc );

			if ( cc.Command is FileSendForReviewCommand )
				return OnFileSendForReviewCommand( cc );

			if ( cc.Command is ProjectRunDiffCommand )
				return OnProjectRunDiffCommand( cc );

			if ( cc.Command is EditDatabaseCommand )
				return OnEditDatabaseCommand( cc );

			if ( cc.Command is ViewOpenFileListCommand )
				return OnViewOpenFileListCommand( cc );

			if ( cc.Command is ViewOpenIndexEditorCommand )
				return OnViewOpenIndexEditorCommand( cc );

			if ( cc.Command is ViewOpenConceptEditorCommand )
				return OnViewOpenConceptEditorCommand( cc );

			if ( cc.Command is ViewOpenToolStripCommand )
				return base.OnViewOpenToolStripCommand( cc );

			if ( cc.Command is ProjectPropertiesCommand )
				return OnProjectPropertiesCommand( cc );

			if ( cc.Command is ToolsSuggestProjectStringsCommand )
				return OnToolsSuggestProjectStringsCommand( cc );

			if ( cc.Command is ToolsMTProjectStringsCommand )
				return OnToolsMTProjectStringsCommand( cc );

			if ( cc.Command is ToolsComputeStatisticsCommand )
				return OnToolsComputeStatisticsCommand( cc );

			if ( cc.Command is ProjectChangeLanguagesCommand )
				return OnProjectChangeLanguagesCommand( cc );

			if ( cc.Command is ToolsInstallServerTranslationMemoryCommand )
				return OnToolsInstallServerTranslationMemoryCommand( cc );

			if ( cc.Command is ToolsCreateLocalTranslationMemoryCommand )
				return OnToolsCreateLocalTranslationMemoryCommand( cc );

			if ( cc.Command is ToolsPickProviderCommand )
				return OnToolsPickProviderCommand( cc );

			if ( cc.Command is ToolsPickMTProviderCommand )
				return OnToolsPickMTProviderCommand( cc );

			if ( cc.Command is ToolsUpdateDatabaseCommand )
				return OnToolsUpdateDatabaseCommand( cc );

			if ( cc.Command is ToolsExportTMXCommand )
				return OnToolsExportTMXCommand( cc );

			if ( cc.Command is ToolsImportTMXCommand )
				return OnToolsImportTMXCommand( cc );

			if ( cc.Command is ToolsSegmentationRuleEditorCommand )
				return OnToolsSegmentationRuleEditorCommand( cc );

			if ( cc.Command is ToolsLaunchAlignCommand )
				return OnToolsLaunchAlignCommand( cc );

			if ( cc.Command is DebugFocusCommand )
				return OnDebugFocusCommand( cc );

			if ( cc.Command is NavigateMelneRelCommand )
				return OnNavigateMelneRelCommand( cc );

			return base.OnCommand( cc );
			}

		#endregion
		#region "Project management"

		/// <summary>
		/// Assigning the project that is already set does nothing. A new non-null project pushes
		/// its source and target languages to the termbase controller as the left and right
		/// languages. Assigning null leaves the termbase languages as they were.
		/// </summary>
		protected
		LingoProject Project
			{
			get
				{
				return mProject;
				}
			set
				{
				if ( mProject == value ) return;
				mProject = value;

				if ( TermbaseAdminController != null && mProject != null )
					{
					TermbaseAdminController.LeftLanguage = mProject.SourceLanguage;
					TermbaseAdminController.RightLanguage = mProject.Language;
					}
				}
			}

		public
		override
		string RegistryRoot
			{
			[DebuggerStepThrough]
			get { return "LingoMdiEditor"; }
			}

		/// <summary>
		/// Backups go to a "Backups" folder under the project's base URL, and fall back to the base
		/// location with no project open.
		/// </summary>
		public
		override
			IUrl BackupsFolder
			{
			get
				{
				if ( Project == null ) return base.BackupsFolder;
				return Project.BaseUrl.AddFolder( "Backups" );
				}
			}

		#endregion
		#region "Initialization"

		/// <summary>
		/// Sets the feature flags before any menu is built, because the builders below read them:
		/// SupportsTermbase and SupportsBackupsFolder decide whether their commands are added at
		/// all. The pane-view controller added to ResponderControllers takes part in command
		/// routing alongside this editor.
		/// </summary>
		public
		LingoMdiEditor()
			{
			Win32Identifier = "b3-is-contoso-lingo";

			SupportsTranslationMemory = true;
			SupportsTermbase = LingoProject.SupportsTermbase;
			SupportsPackaging = true;
			SupportsBackupsFolder = true;
			SupportsSourceControl = true;
			SupportsFind = true;
			SupportsFindInFiles = true;

			ResponderControllers.Add( new LingoEditorPaneViewController( this ) );
			CanUseRibbons = true;

			TestFolders = new StringList();
			TestFolders.Add( "R:/TELTATRO/Source.Net/Applications/App.Catapult/TestFolder" );
			TestFolderPattern = "*.test;*.flprj";
			TestFilePattern = "*.flprj;*.blprj";
			Icon = ApplicationResources.Shared.GetSharedIcon( typeof( TELTATRO.LingoMdiEditorApi.Resources ), "Application.Icon" );
			}

		/// <summary>
		/// The help system is built only when the manual resource exists; otherwise HelpViewer is
		/// left untouched. Either way, HelpViewer is settled before base.Init runs.
		/// </summary>
		public
		override
		void Init()
			{
			Url u = new Url( "resources:Lingo.mchelpf/Manual.mchelp" );
			if ( u.DoesFileExist() )
				{
				HelpSystem hs = new HelpSystem();
				hs.Load( u );
				hs.GetFeedbackSettings();
				HelpViewer = hs;
				}

			base.Init();
			}

		/// <summary>
		/// A file may be replaced only if the base rule allows it and its extension is in neither
		/// the fixed list nor the project's office document extension list.
		/// </summary>
		protected
		override
		bool AllowReplaceFile
			(
			IUrl url
			)
			{
			return base.AllowReplaceFile( url )
				&& !url.HasExtensionIn( "dita;ditatop;ditacon;ditatas;ditaref;htm;html;flmsp;flsnp;blmsp;blsnp;flpgl;blpgl" )
				&& !url.HasExtensionIn( LingoProject.OfficeDocumentExtensionList );
			}

		/// <summary>
		/// Commands added without keys use their own default shortcuts. The digit rows at the end
		/// give ten indexed retrieve shortcuts per key set.
		/// </summary>
		protected
		override
		void BuildAcceleratorTable()
			{
			base.BuildAcceleratorTable();

			AddAccelerator( new EditInsertTranslationCommand() );
			AddAccelerator( new EditInsertTranslationMoveDownCommand() );
			AddAccelerator( new EditInsertTranslationMoveUpCommand() );
			AddAccelerator( new EditInsertTranslationMoveNextCommand() );

			AddAccelerator( new EditMoveUpCommand(), Keys.Control | Keys.Up );
			AddAccelerator( new EditMoveDownCommand(), Keys.Control | Keys.Space | Keys.Back );

			AddAccelerator( new ViewTogglePreviewModeCommand() );
			AddAccelerator( new ToolsUploadAllStringsCommand() );
			AddAccelerator( new ToolsUploadStringsCommand() );

			AddAccelerator( new EditRetrieveTagCommand() );
			AddAccelerator( new EditRetrieveNumberCommand() );
			AddAccelerator( new TextInsertHardSpaceCommand(), Keys.Shift | Keys.Space );
			AddAccelerator( new TextInsertHardHyphenCommand(), Keys.Control | Keys.Shift | Keys.OemMinus );

			// The top-row digits map 1 to 9 onto indices 0 to 8, and 0 onto index 9, so the key
			// order on the keyboard matches list positions.
			AddRetrieveAccelerators( Keys.D1, 0 );
			AddRetrieveAccelerators( Keys.D2, 1 );
			AddRetrieveAccelerators( Keys.D3, 2 );
			AddRetrieveAccelerators( Keys.D4, 3 );
			AddRetrieveAccelerators( Keys.D5, 4 );
			AddRetrieveAccelerators( Keys.D6, 5 );
			AddRetrieveAccelerators( Keys.D7, 6 );
			AddRetrieveAccelerators( Keys.D8, 7 );
			AddRetrieveAccelerators( Keys.D9, 8 );
			AddRetrieveAccelerators( Keys.D0, 9 );

			// Most keyboards offer two sets of numbers to confuse and trip users
			AddRetrieveAccelerators( Keys.NumPad1, 0 );
			AddRetrieveAccelerators( Keys.NumPad2, 1 );
			AddRetrieveAccelerators( Keys.NumPad3, 2 );
			AddRetrieveAccelerators( Keys.NumPad4, 3 );
			AddRetrieveAccelerators( Keys.NumPad5, 4 );
			AddRetrieveAccelerators( Keys.NumPad6, 5 );
			AddRetrieveAccelerators( Keys.NumPad7, 6 );
			AddRetrieveAccelerators( Keys.NumPad8, 7 );
			AddRetrieveAccelerators( Keys.NumPad9, 8 );
			AddRetrieveAccelerators( Keys.NumPad0, 9 );
			}

		/// <summary>
		/// Registers two commands per digit that share the same index through DefaultArgument.
		/// Control plus the digit retrieves a suggestion, and Control plus Shift plus the digit
		/// retrieves a termbase term. For example, Keys.D3 with index 2 makes Ctrl+3 insert
		/// suggestion 2 and Ctrl+Shift+3 insert termbase term 2.
		/// </summary>
		private
		void AddRetrieveAccelerators
			(
			Keys numeric,
			int index
			)
			{
			Keys keys = numeric | Keys.Control;
			Command cmd;
			cmd = new EditRetrieveSuggestionCommand();
			cmd.DefaultArgument = index;
			AddAccelerator( cmd, keys );

			keys = numeric | Keys.Control | Keys.Shift;
			cmd = new EditRetrieveTermbaseTermCommand();
			cmd.DefaultArgument = index;
			AddAccelerator( cmd, keys );
			}

		/// <summary>
		/// Appends a separator and the insert-character submenu after the base Edit items.
		/// </summary>
		protected
		override
		void BuildEditMenuItems
			(
			ToolStripMenuItem menu
			)
			{
			base.BuildEditMenuItems( menu );

			Command.AddSeparatorTo( menu );

			new MenuInsertCharacterCommand().AddTo( this, menu );
			}

		/// <summary>
		/// The File menu is built in a fixed order of grouped commands. The test-folders entries
		/// appear only in builds whose release status is not EndUser, and the backups submenu only
		/// when SupportsBackupsFolder is set.
		/// </summary>
		protected
		override
		void BuildFileMenuItems
			(
			ToolStripMenuItem menu
			)
			{
			new FileGettingStartedCommand().AddTo( this, menu );
			new FileNewProjectCommand().AddTo( this, menu );

			new ProjectRunDiffCommand().AddTo( this, menu );

			Command.AddSeparatorTo( menu );

			new FileOpenCommand().AddTo( this, menu );

			if ( GlobalVariables.ReleaseStatus != ReleaseStatus.EndUser )
				BuildMainTestFoldersMenu( menu );

			Command.AddSeparatorTo( menu );

			new ProjectPropertiesCommand().AddTo( this, menu );
			new ToolsComputeStatisticsCommand().AddTo( this, menu );

			Command.AddSeparatorTo( menu );

			new FileCloseCommand().AddTo( this, menu );
			new FileCloseProjectCommand().AddTo( this, menu );

			Command.AddSeparatorTo( menu );

			new FileSaveCommand().AddTo( this, menu );
			new FileSaveAllCommand().AddTo( this, menu );

			Command.AddSeparatorTo( menu );

			new FileExportProjectCommand().AddTo( this, menu );
			new FileSendForReviewCommand().AddTo( this, menu );

			if ( SupportsBackupsFolder )
				new MenuBackupsCommand().AddTo( this, menu );

			Command.AddSeparatorTo( menu );
			new MenuSendToCommand().AddTo( this, menu );

			Command.AddSeparatorTo( menu );

			// AddMenuTo returns the created submenu. The manage command, a separator and the
			// open-recent command are therefore placed inside it, not in the File menu itself.
			var mru = new MenuRecentFilesCommand().AddMenuTo( this, menu );
			new ToolsManageRecentFilesCommand().AddTo( this, mru );
			Command.AddSeparatorTo( mru );
			new FileOpenRecentFileCommand().AddTo( this, mru );

			var mrp = new MenuRecentProjectsCommand().AddMenuTo( this, menu );
			new ToolsManageRecentProjectsCommand().AddTo( this, mrp );
			Command.AddSeparatorTo( mrp );
			new FileOpenRecentProjectCommand().AddTo( this, mrp );

			Command.AddSeparatorTo( menu );
			new FileExitCommand().AddTo( this, menu );
			}

		/// <summary>
		/// The termbase pane command is offered only when SupportsTermbase is set; the file list,
		/// index, concept and concordance pane commands are always listed.
		/// </summary>
		protected
		override
		void BuildViewMenuItems
			(
			ToolStripMenuItem menu
			)
			{
			BuildToolbarsMenu( menu );

			Command.AddSeparatorTo( menu );

			new ViewOpenFileListCommand().AddTo( this, menu );
			new ViewOpenIndexEditorCommand().AddTo( this, menu );
			new ViewOpenConceptEditorCommand().AddTo( this, menu );
			if ( SupportsTermbase )
				new ViewOpenTermbasePaneCommand().AddTo( this, menu );
			new ViewOpenConcordancePaneCommand().AddTo( this, menu );

			Command.AddSeparatorTo( menu );

			new ViewTogglePreviewModeCommand().AddTo( this, menu );

			Command.AddSeparatorTo( menu );

			new ViewOpenStartPageCommand().AddTo( this, menu );
			new ViewOpenOutputCommand().AddTo( this, menu );

			if ( SupportsBackupsFolder )
				new ViewOpenBackupsFolderPaneCommand().AddTo( this, menu );

			Command.AddSeparatorTo( menu );

			new ViewToggleShowInfoBarCommand().AddTo( this, menu );
			new ViewToggleShowStatusBarCommand().AddTo( this, menu );
			}

		/// <summary>
		/// The hyphenation and termbase groups each bring their own leading separator. A disabled
		/// feature therefore leaves no empty separator behind. The Align launcher belongs to the
		/// termbase group.
		/// </summary>
		protected
		override
		void BuildToolsMenuItems
			(
			ToolStripMenuItem menu
			)
			{
			new ToolsSpellCheckWhileTypingCommand().AddTo( this, menu );
			new ToolsSpellCheckIgnoredWordsDialogCommand().AddTo( this, menu );

			Command.AddSeparatorTo( menu );
			new ToolsSegmentationRuleEditorCommand().AddTo( this, menu );

			if ( SupportsHyphenation )
				{
				Command.AddSeparatorTo( menu );
				new ToolsHyphenatePaneCommand().AddTo( this, menu );
				new ToolsHyphenateEditRulesCommand().AddTo( this, menu );
				}

			if ( SupportsTermbase )
				{
				Command.AddSeparatorTo( menu );
				new ToolsManageTermbasesCommand().AddTo( this, menu );
				new ToolsLaunchAlignCommand().AddTo( this, menu );
				}

			Command.AddSeparatorTo( menu );
			new ToolsOptionsCommand().AddTo( this, menu );
			}

		/// <summary>
		/// Builds the Translation Memory top-level menu, which BuildMainMenu places between Edit
		/// and View. The create command becomes a submenu that holds the local and server database
		/// commands. It is virtual, so derived editors can supply a different menu.
		/// </summary>
		protected
		virtual
		void BuildTranslationMemoryMenu
			(
			MenuStrip mainmenu
			)
			{
			ToolStripMenuItem menu = new MenuTranslationMemoryCommand().AddTo( this, mainmenu );

			new EditInsertTranslationMoveDownCommand().AddTo( this, menu );
			new EditInsertTranslationMoveNextCommand().AddTo( this, menu );
			new EditInsertTranslationMoveUpCommand().AddTo( this, menu );
			Command.AddSeparatorTo( menu );
			new ToolsUploadTermbaseTermCommand().AddTo( this, menu );
			new ToolsQuickAddTermbaseTermsCommand().AddTo( this, menu );
			Command.AddSeparatorTo( menu );
			new EditCopySourceCommand().AddTo( this, menu );
			new EditRetrieveTagCommand().AddTo( this, menu );
			new EditRetrieveNumberCommand().AddTo( this, menu );
			new EditSplitSegmentCommand().AddTo( this, menu );
			new EditJoinSegmentsCommand().AddTo( this, menu );
			Command.AddSeparatorTo( menu );

			new EditDatabaseCommand().AddMenuTo( this, menu );
			new ToolsUpdateDatabaseCommand().AddMenuTo( this, menu );
			ToolStripMenuItem create = new CreateTranslationMemoryCommand().AddMenuTo( this, menu );
			new ToolsCreateLocalTranslationMemoryCommand().AddTo( this, create );
			new ToolsInstallServerTranslationMemoryCommand().AddTo( this, create );
			new ToolsPickProviderCommand().AddTo( this, menu );
			new ToolsPickMTProviderCommand().AddTo( this, menu );

			Command.AddSeparatorTo( menu );
			new ToolsSuggestProjectStringsCommand().AddTo( this, menu );
			new ToolsMTProjectStringsCommand().AddTo( this, menu );
			new ToolsUploadStringsCommand().AddTo( this, menu );
			Command.AddSeparatorTo( menu );
			new ToolsImportTMXCommand().AddTo( this, menu );
			new ToolsExportTMXCommand().AddTo( this, menu );

			Command.AddSeparatorTo( menu );
			new FileCreateBundleCommand().AddTo( this, menu );
			new FileMergeBundleCommand().AddTo( this, menu );

			Command.AddSeparatorTo( menu );
			new NavigateMelneRelCommand().AddTo( this, menu );
			}

		/// <summary>
		/// The top-level menus appear in this order: File, Edit, Translation Memory, View, Tools,
		/// Window, Debug, Help.
		/// </summary>
		protected
		override
		void BuildMainMenu
			(
			MenuStrip menu
			)
			{
			BuildFileMenu( menu );
			BuildEditMenu( menu );

			BuildTranslationMemoryMenu( menu );

			BuildViewMenu( menu );

			BuildToolsMenu( menu );
			BuildWindowMenu( menu );
			BuildDebugMenu( menu );
			BuildHelpMenu( menu );
			}

		/// <summary>
		/// The focus command is placed before the base debug items and translate-selection after
		/// them, each group separated.
		/// </summary>
		protected
		override
		void BuildDebugMenuItems
			(
			ToolStripMenuItem menu
			)
			{
			new DebugFocusCommand().AddTo( this, menu );
			Command.AddSeparatorTo( menu );
			base.BuildDebugMenuItems( menu );
			Command.AddSeparatorTo( menu );
			new EditTranslateSelectionCommand().AddTo( this, menu );
			}

		#endregion
		#region "Editor management"

		/// <summary>
		/// Returns true at once with no project open. If the user cancels saving dirty editors it
		/// returns false and leaves everything open. Otherwise the editors are closed before the
		/// project itself.
		/// </summary>
		public
		override
		bool CloseCurrentProject()
			{
			if ( Project == null ) return true;
			if ( !SaveDirtyContainedEditors() ) return false;

			CloseAllContainedEditors();
			CloseProject();
			return true;
			}

		/// <summary>
		/// The base close runs first. Watching is detached while Project is still set, because
		/// DetachFromRfs dereferences it. Only then is the project disposed and cleared through the
		/// property. Clearing CurrentUrl matters: OpenContainedEditor treats a URL equal to
		/// CurrentUrl as already open, so reopening the same project afterwards would otherwise do
		/// nothing.
		/// </summary>
		protected
		override
		void CloseProject()
			{
			if ( Project == null ) return;

			base.CloseProject();

			DetachFromRfs();

			if ( Project != null )
				{
				Project.Dispose();
				Project = null;
				}

			CurrentUrl = null;
			}

		/// <summary>
		/// Captures the source URL before CloseProject sets Project to null, then reopens it
		/// through the open-recent-project command. It needs a project to be open.
		/// </summary>
		protected
		void ReloadProject()
			{
			IUrl u = Project.SourceUrl;
			CloseProject();
			FileOpenRecentProjectCommand cmd = new FileOpenRecentProjectCommand();
			cmd.DefaultArgument = u;
			CommandRouter.TryInvoke( this, this, cmd );
			}

		public
		override
		IProject GetCurrentProject()
			{
			if ( Project != null )
				return Project;
			return null;
			}

		/// <summary>
		/// The filter string is emptied before the project filter is added, so the project filter
		/// becomes entry 1 of the filter list.
		/// </summary>
		protected
		override
		void InitOpenFileDialog
			(
			OpenFileDialog dlg
			)
			{
			dlg.Filter = "";

			Dialog.AddFilterExtensionList( dlg, "Lingo Projects", LingoProject.ExtensionList );
			dlg.FilterIndex = 1; // we want Lingo Project to be the index filter
			dlg.RestoreDirectory = true;
			}

		/// <summary>
		/// Two URL kinds are handled before the base conversion. A URL that names one of the
		/// project's translation memory connections is reopened with OpenAs "lidb". A movie file
		/// not explicitly opened as text or xml starts in a separate MoviePlayer editor, and null
		/// is returned so nothing opens in this shell.
		/// </summary>
		protected
		override
		IUrl OpenConvertedUrl
			(
			IUrl url
			)
			{
			if ( Project != null && Project.ProjectTMController != null && Project.ProjectTMController.ContainsConnection( url ) )
				{
				Url u = url.ToUrl();
				u.OpenAs = "lidb";
				return u;
				}

			if ( url.HasExtensionIn( "mcmovie;mcmoviesys" ) && url.OpenAs != "text" && url.OpenAs != "xml" )
				{
				MoviePlayer p = new MoviePlayer();
				p.StartUpUrl = url;
				TELTATRO.AppKit.Application.Shared.RunEditor( p );
				return null;
				}

			return base.OpenConvertedUrl( url );
			}

		/// <summary>
		/// Picks the editor by trying factories in order and returning the first non-null result.
		/// Project files tagged with a LingoProject, or equal to the project's source URL, get a
		/// LingoProjectEditor. Then come the report viewer (html or the project report), the
		/// database editor (even without a project), then LingoEditor, the text editor, the image
		/// viewer, the plain code editor for "text", the log viewer, and finally base. Any file an
		/// earlier factory accepts never reaches a later one.
		/// </summary>
		protected
		override
		Editor NewContainedEditor
			(
			IUrl url
			)
			{
			if ( url.Tag is LingoProject && url.HasExtensionIn( LingoProject.Extension ) )
				return new LingoProjectEditor( Project );

			if ( Project != null && Project.SourceUrl.Equals( url ) )
				return new LingoProjectEditor( Project );

			Editor e;
			
			// The report viewer factory may decline. In that case the URL continues to the
			// database and document factories below.
			if ( url.OpenAs == "html" || (Project != null && Project.HasReport && Project.ReportUrl.Equals( url )) )
				{
				e = LingoReportViewer.CreateEditor( url, Project );
				if ( e != null ) return e;
				}

			e = LingoDatabaseEditor.CreateEditor( url );
			if ( e != null ) return e;

			// Without a project, only the report and database factories above are tried before
			// handing over to base.
			if ( Project == null )
				return base.NewContainedEditor( url );

			e = LingoEditor.CreateEditor( url, Project );
			if ( e != null ) return e;

			e = LingoTextEditor.CreateEditor( url, Project );
			if ( e != null ) return e;


			e = ImageViewer.CreateEditor( url );
			if ( e != null ) return e;

			// Only "text" URLs that LingoTextEditor declined get this far. They open in a plain
			// CodeEditor bound to the URL.
			if ( url.OpenAs == "text" )
				{
				CodeEditor c = new CodeEditor();
				c.CurrentUrl = url;
				if ( c != null ) return c;
				}

			e = LogFileViewer.CreateEditor( url );
			if ( e != null ) return e;

			return base.NewContainedEditor( url );
			}

		#endregion
		#region "Bootstrapping"

		protected
		override
		void OnAfterRootEditorLaunched()
			{
			// The base launch completes before any start page or wizard is shown.
			base.OnAfterRootEditorLaunched();

			// Display the start page and getting started wizard unless a file
			// ot exportUrl was specified
			if ( Environment.GetCommandLineArgs().Length < 2 && StartUpUrl == null )
				{
				ViewOpenStartPageCommand cmd = new ViewOpenStartPageCommand();
				CommandRouter.TryInvoke( this, this, cmd );

				// The show-once flag defaults to true, so the wizard runs until the setting has
				// been switched off.
				if ( Registry.SharedMadCap.GetBool( "UI/ShowOnce/StartUp/DisplayWizard",
				true ) ) // we have a pref not to show the startup wizard anymore
					{
					FileGettingStartedCommand cmd2 = new FileGettingStartedCommand();
					CommandRouter.TryInvoke( this, this, cmd2 );
					}
				}
			}

		#endregion
		#region "Opening Urls"

		/// <summary>
		/// Sorts incoming URLs in order. Special OpenAs modes, the project's own source and report
		/// URLs, project files already tagged with a project, and database files all go straight to
		/// base. Any other project-extension URL switches projects. Everything else is replaced by
		/// the project's target-language counterpart. The tagged-project test must come before the
		/// switching branch: the switching branch reopens the URL with Tag set, and that second
		/// call must reach base instead of switching again.
		/// </summary>
		public
		override
		bool OpenContainedEditor
			(
			IUrl url
			)
			{
			if ( url.OpenAs == "helptopic" )
				return base.OpenContainedEditor( url );

			if ( url.OpenAs == "html" )
				return base.OpenContainedEditor( url );

			if ( url.OpenAs == "text" )
				return base.OpenContainedEditor( url );

			if ( url.OpenAs == "fixxml" )
				return base.OpenContainedEditor( url );
			
			// Comparing against Project.SourceUrl lets the already-loaded project file open its
			// editor without reloading the project.
			if ( Project != null && Project.SourceUrl.Equals( url ) )
				return base.OpenContainedEditor( url );
			
			if ( Project != null && Project.ReportUrl.Equals( url ) )
				return base.OpenContainedEditor( url );

			if ( url.HasExtensionIn( LingoProject.ExtensionList ) && url.Tag is LingoProject )
				return base.OpenContainedEditor( url );

			if ( url.HasExtensionIn( "litdb;lidb;litdb3" ) )
				return base.OpenContainedEditor( url );

			if ( url.HasExtensionIn( "db" ) )
				return base.OpenContainedEditor( url );

			// Opening the project that is already current only returns true. Otherwise dirty
			// editors are saved (a cancel returns false), all editors and the current project are
			// closed, and the new file is locked.
			if ( url.HasExtensionIn( LingoProject.ExtensionList ) )
				{
				if ( url.Equals( CurrentUrl ) )
					return true;
				if ( !SaveDirtyContainedEditors() ) return false;
				CloseAllContainedEditors();
				CloseProject(); // release the previously opened project, if any
				// The previous project is already closed here. A failed lock therefore reports the
				// file name and leaves no project open, returning false.
				if ( !LockProject( url ) )
					{
					UA.Format( "The project {0} is already open in another application.", url.ToUIString() );
					UA.ReportException();
					return false;
					}

				// Failures inside this block report the error and return true without assigning
				// Project. The shell stays open with no project.
				try
					{
					LingoProject project = LingoProject.Create( url );

					// An exception saved during project creation is only reported; loading goes on
					// with the project object.
					if ( project.SavedException != null )
						UA.ReportException( project.SavedException.Message );

					project.ExecContext = ExecContext;
					// Older projects need a format upgrade. Office files block it in two ways. If
					// at least one source file is not an office document, the user may accept that
					// office files will be excluded. If every source file is an office document,
					// the upgrade is refused. For example, 3 docx among 10 source files gives 3 <
					// 10, so the user is asked. Two source files that are both docx gives 2 < 2,
					// which is false, so the project is refused.
					if ( project.NeedsFormatUpdate )
						{
						bool isOfficeDocProject = false;
						if ( project.SourceProjectFiles.Where( file => file.HasExtensionIn( "doc;docx;rtf;pptx" ) ).Count() > 0
							|| FileSystem.Shared.CollectFiles( project.TargetFolder, "*.doc;*.docx;*.rtf;*.ppt;*.pptx", FileTreeOperation.DirectoryAndFile ).Count() > 0 )
							{
							if ( project.SourceProjectFiles.Where( file => file.HasExtensionIn( "doc;docx;rtf;pptx" ) ).Count() < project.SourceProjectFiles.Count )
								{
								if ( UA.ConfirmYesNo( "Significant changes have been made to the handling of Office files in "
								+ TELTATRO.AppKit.Application.Shared.Title + ", therefore it is recommended to complete the project before upgrading. Otherwise, Word and PowerPoint (pptx) files in the upgraded project will be excluded from translation (but will be present in the exported project). Do you still wish to upgrade?", TELTATRO.AppKit.Application.Shared.Title ) )
									isOfficeDocProject = true;
								else
									return true;
								}
							else
								{
								UA.ConfirmOK( "Significant changes have been made to the handling of Office files in "
								+ TELTATRO.AppKit.Application.Shared.Title + ", therefore projects from an older version containing Word and/or PowerPoint files cannot be upgraded. ", TELTATRO.AppKit.Application.Shared.Title );
								return true;
								}
							}

						// The upgrade dialog runs only after the compact database check passes.
						// Cancelling the dialog, or failing the check, reports that the project
						// was not updated.
						if ( UA.CheckMandatorySQLServerCompactAvailability() )
							{
							using ( UpgradeProjectFormatDialog d = new UpgradeProjectFormatDialog( project.ProjectTMController ) )
								{
								d.Project = project;
								DialogResult dr = d.Run( this );
								if ( dr == DialogResult.Cancel )
									{
									UA.ReportException( "Did not update the Lingo project for use with this version.", "Project Update Failure" );
									return true;
									}
								}

							// When the user accepted the office warning, office documents listed
							// among the target files, and those found on disk in the target
							// folder, are removed from the project's file list.
							if ( isOfficeDocProject )
								{
								project.RemoveFilesFromList( project.TargetProjectFiles.Where( file => file.HasExtensionIn( LingoProject.OfficeDocumentExtensionList ) ).ToList<IUrl>());
								List<IUrl> outputOfficeFiles = new List<IUrl>();
								foreach ( Url officeFile in FileSystem.Shared.CollectFiles( project.TargetFolder, "*.doc;*.docx;*.rtf;*.ppt;*.pptx", FileTreeOperation.DirectoryAndFile ).ToList<Url>() )
									outputOfficeFiles.Add( officeFile );
								project.RemoveFilesFromList( outputOfficeFiles );
								}
							}
						else
							{
							UA.ReportException( "Did not update the Lingo project for use with this version.", "Project Update Failure" );
							return true;
							}
						}
					// Project is assigned only after the upgrade path has finished. Every early
					// return above therefore leaves Project null.
					Project = project;
					}
				catch ( Exception e )
					{
					UA.ReportException( e.Message );
					return true;
					}

				// The project is loaded. File-system watching starts, the URL is recorded as
				// recent and current, and OnOpened runs. Then the URL is opened again with Tag set
				// to the project, so the tagged-project branch above and NewContainedEditor open
				// the project editor.
				AttachToRfs();

				AddRecentProject( url );
				CurrentUrl = url;
				OnOpened();

				var u = new Url( url );
				u.Tag = Project;
				base.OpenContainedEditor( u );
				return true;
				}

			// With no project open, non-project files open as given. With a project open they are
			// mapped to their target copy first.
			if ( Project == null )
				return base.OpenContainedEditor( url );

			return base.OpenContainedEditor( Project.GetTargetUrl( url ) );
			}

		/// <summary>
		/// Checks the selection only on the execute pass. A "fixxml" URL opens its editor directly.
		/// An XML file is first parsed; an XmlException is reported with the file name and the
		/// parser message, the command is marked aborted, and true is returned so base never opens
		/// the broken file.
		/// </summary>
		protected
		override
		bool OnViewOpenSelectionCommand
			(
			CommandContext cc
			)
			{
			if ( !cc.InUpdate )
				{
				var u = cc.Argument as Url;
				if ( u != null && u.OpenAs == "fixxml" )
					{
					OpenEditorForUrl( u );
					return true;
					}

				if ( XmlDocumentWrapper.IsXmlFile( u ) )
					{
					try
						{
						new XDocument().Load( u );
						}
					catch ( XmlException ex )
						{
						if ( !cc.InUpdate )
							{
							UA.Format( "{0} contains invalid XML and cannot be opened.\n\n{1}", u.Name, ex.Message );
							UA.ReportException();
							cc.Aborted = true;
							}
						return true; // Need to eat the event at this point
						}
					}
				}
			return base.OnViewOpenSelectionCommand( cc );
			}

		#endregion
		#region "File System integration"

		/// <summary>
		/// Reverses DetachFromRfs. It subscribes both handlers and starts watching the project's
		/// base URL. Then it decrements the two suppression counters only when they are above zero,
		/// undoing the increment Detach made without going negative.
		/// </summary>
		protected
		void AttachToRfs()
			{
			Project.RootRfs.FileSystemChangedOutside += OnFileSystemChangedOutside;
			Project.RootRfs.FileSetEvent += OnFileSetEvent1;
			Project.RootRfs.StartWatchingRoot( Project.BaseUrl, true );
			if ( Project.RootRfs.DisableFileSetEvents > 0) Project.RootRfs.DisableFileSetEvents--;
			if ( Project.RootRfs.DisableWatching > 0) Project.RootRfs.DisableWatching--; 
			}

		/// <summary>
		/// Raises both suppression counters before the handlers are removed and watching stops, so
		/// events during teardown are held back. It must run while Project is still set.
		/// </summary>
		protected
		void DetachFromRfs()
			{
			Project.RootRfs.DisableFileSetEvents++;
			Project.RootRfs.DisableWatching++;
			Project.RootRfs.FileSystemChangedOutside -= OnFileSystemChangedOutside;
			Project.RootRfs.FileSetEvent -= OnFileSetEvent1;
			Project.RootRfs.StopWatchingRoot( Project.BaseUrl );
			}

		#endregion
		#region "Log entry handling"

		/// <summary>
		/// A log entry whose file is missing falls back to the base handling. "Segmenter" entries
		/// start a bug report for the file instead of opening it. Entries from "Project Copier" and
		/// every other subsystem open the file as plain text.
		/// </summary>
		public
		override
		void OpenLogEntry
			(
			LogEntry e
			)
			{
			var u = new Url( e.File );

			if ( u == null || !u.DoesFileExist() )
				{
				base.OpenLogEntry( e );
				return;
				}

			switch ( e.Subsystem )
				{
				case "Project Copier":
					u.OpenAs = "text";
					break;

				case "Segmenter":
					CommandRouter.TryInvoke( this, this, new DebugReportBugCommand( u ) );
					return;

				default:
					u.OpenAs = "text";
					break;
				}
			base.Open( u );
			}


		#endregion
		#region "Views"

		/// <summary>
		/// Every layout gets the base panes plus the file list pane on the left.
		/// </summary>
		protected
		override
		void AddDefaultPanes
			(
			IPaneDock podDock
			)
			{
			base.AddDefaultPanes( podDock );
			InstallProjectFileListPane( podDock );
			}

		/// <summary>
		/// Only the pane named "FileList" gets the project file browser; all other names go to
		/// base.
		/// </summary>
		protected
		override
		IPaneView NewPaneView
			(
			Pane pane
			)
			{
			if ( pane.Name == "FileList" )
				return NewFileListPaneView( pane );

			return base.NewPaneView( pane );
			}

		/// <summary>
		/// Sets the title and the icon of the open-file-list command, then creates a
		/// LingoFileBrowser for the current project, which may be null when no project is open.
		/// </summary>
		protected
		IPaneView NewFileListPaneView
			(
			Pane pane
			)
			{
			pane.Title = "File List";
			pane.Image = new ViewOpenFileListCommand().Image;
			ILingoProjectTool v = null;

			if ( v == null )
				v = new LingoFileBrowser( Project );
			else
				v.Open( Project );

			return v as IPaneView;
			}

		/// <summary>
		/// The pane name must match the "FileList" string that NewPaneView and the FindPane calls
		/// look for. It docks on the left at 320 pixels wide.
		/// </summary>
		protected
		Pane InstallProjectFileListPane
			(
			IPaneDock podDock
			)
			{
			const string paneName = "FileList";

			Pane p = new Pane();
			p.Name = paneName;
			p.PaneStyle = PaneStyle.Default;
			p.Dock = DockStyle.Left;
			p.Width = 320;
			return podDock.InstallPane( p );
			}

		/// <summary>
		/// Panes named "Dictionary" are left without a view; every other pane is loaded by base.
		/// </summary>
		public
		override
		void LoadPaneView
			(
			Pane pane
			)
			{
			if ( pane.Name != "Dictionary" )
				base.LoadPaneView( pane );
			}

		#endregion
		#region "File Properties"

		/// <summary>
		/// Inherited properties are resolved by the project; with none open the answer is null.
		/// </summary>
		public
		object LookupInheritedFileProperty
			(
			IUrl file,
			string prop
			)
			{
			if ( Project == null ) return null;
			return Project.LookupInheritedFileProperty( file, prop );
			}

		/// <summary>
		/// Sends the change only to the first contained LingoEditor whose current URL matches the
		/// file. If no editor matches, nothing is changed and base is not called.
		/// </summary>
		public
		override
		void SetFileProperty
			(
			IUrl file,
			PropertyPath path,
			object val
			)
			{
			foreach ( Editor ed in ContainedEditors )
				{
				if ( ed is LingoEditor && (ed as LingoEditor).CurrentUrl == file )
					{
					ed.SetFileProperty( file, path, val );
					break;
					}
				}
			}

		#endregion
		#region "IFileSelector"

		/// <summary>
		/// Searches are rooted at the project's base URL, or at null when no project is open.
		/// </summary>
		public
		IUrl GetSearchRoot()
			{
			if ( Project == null ) return null;
			return Project.BaseUrl;
			}

		/// <summary>
		/// Works from the project's own file list, not from a disk scan, and needs an open project.
		/// Files must match the patterns. Then DirectoryAndFile keeps any file below the root and
		/// DirectoryOnly keeps only files directly in it; other operations skip the location test.
		/// With root P, the file P/Target/a.htm passes DirectoryAndFile but fails DirectoryOnly,
		/// because its folder is P/Target.
		/// </summary>
		public
		UrlList CollectSearchFiles
			(
			string patterns = null,
			IUrl baseFolder = null,
			FileTreeOperation fileOp = FileTreeOperation.DirectoryAndFile
			)
			{
			IUrl root = baseFolder == null ? GetSearchRoot() : baseFolder;
			UrlList files = Project.CollectFiles();
			UrlList results = new UrlList();
			foreach ( var file in files )
				{
				if ( !file.DoesFileNameMatchWildCardPatterns( patterns ) )
					continue;

				if ( fileOp == FileTreeOperation.DirectoryAndFile )
					{
					if ( !root.IsPrefixOf( file ) )
						continue;
					}
				else if ( fileOp == FileTreeOperation.DirectoryOnly )
					{
					if ( !root.Equals( file.ToFolder() ) )
						continue;
					}

				results.Add( file.ToUrl() );
				}

			return results;
			}

		/// <summary>
		/// Files under the source folder are never searched, so only target copies are found. Files
		/// the project's evaluator rejects are skipped as well. Each remaining file is searched by
		/// a temporary worker editor that is disposed afterwards.
		/// </summary>
		public
		override
		void FindInFile
			(
			Url url,
			FindAndReplaceContext context
			)
			{
			if ( Project == null ) return;
			if ( Project.SourceFolder.IsPrefixOf( url ) )
				return;
			if ( !Project.Evaluator( url ) )
				return; // don't search for files we can't edit like Resources, etc.

			using ( Editor e = this.CreateWorkerEditor( url ) )
				{
				e.FindInFile( url, context );
				}
			}

		/// <summary>
		/// "translatables" gets its patterns from the project and needs one to be open.
		/// "pagelayouts" uses a fixed pair of patterns. Other keys, including "topics", come from
		/// base.
		/// </summary>
		public
		override
		string GetFindFilePatterns
			(
			string controlString
			)
			{
			switch ( controlString )
				{
				case "translatables":
					return Project.GetFindFilePatterns();

				case "pagelayouts":
					return "*.flpgl;*.blpgl";

				default:
					return base.GetFindFilePatterns( controlString );
				}
			}

		/// <summary>
		/// The keys added here are the control strings that GetFindFilePatterns later receives when
		/// the user picks an entry.
		/// </summary>
		public
		override
		void LoadFindFileFilters
			(
			Dialog dlg,
			ComboBox patterns
			)
			{
			dlg.AddList( patterns, "translatables", "Translation Candidates" );
			dlg.AddList( patterns, "topics", "Topics" );
			dlg.AddList( patterns, "pagelayouts", "Page Layouts" );
			}

		#endregion
		#region "IVariableProvider"

		/// <summary>
		/// Only the set part of the long name is used. The variable name is split off and dropped,
		/// and the set's file is opened through the open-file command.
		/// </summary>
		public
		void EditVariableSet
			(
			string longname
			)
			{
			if ( Project == null ) return;
			string set, name;
			VariableFormatter.SplitLongVariable( longname, out set, out name );
			IUrl setUrl = Project.GetVariableSetUrl( set );

			FileOpenThisFileCommand cmd = new FileOpenThisFileCommand();
			cmd.DefaultArgument = setUrl;
			CommandRouter.TryInvoke( this, this, cmd );
			}

		/// <summary>
		/// Variable values come from the project, and are null with no project open.
		/// </summary>
		public string GetVariableValue(string longname)
			{
			if ( Project == null ) return null;
			return Project.GetVariableValue(longname);
			}

		public string PickVariable(string current, object refw, out bool success)
			{
			throw new NotSupportedException();
			}

		public string LookupVariable(string set, string name)
			{
			throw new NotSupportedException();
			}

		#endregion
		#region "Start Page Management"

		/// <summary>
		/// The start page's recent list is the filtered recent-projects list below.
		/// </summary>
		protected
		override
		UrlList GetStartPageUrls()
			{
			return GetRecentProjects();
			}

		/// <summary>
		/// Align project files are removed from the base list, so they never appear among recent
		/// projects here.
		/// </summary>
		public
		override
		UrlList GetRecentProjects()
			{
			UrlList files = base.GetRecentProjects();
			files.RemoveFileWithExtensions( AlignProject.ExtensionList );
			return files;
			}

		/// <summary>
		/// Loads the start page editor by assembly and type name and casts it to IStartPage. The
		/// task links are added in display order; the bug-report link appears only in non-end-user
		/// builds, in dark red. The recent-projects list is filled after all tasks have been added.
		/// </summary>
		protected
		override
		IPaneView NewStartPaneView
			(
			Pane pane
			)
			{
			pane.Title = "Start Page";

			Editor child = LoadEditorFrom( "TELTATRO.StartPageKit", "StartPage" );
			IStartPage spc = (IStartPage)child;

			child.SmallTypeImage = new ViewOpenStartPageCommand().Image;

			spc.StartPageView.RecentListControl.Text = "Recent Projects";

			spc.StartPageView.DownloadUrl = TELTATRO.AppKit.Application.Shared.StartPageUrl;

			ControlCell cc;
			cc = spc.StartPageView.AddTask( new FileGettingStartedCommand() );
			cc.Text = "Launch the Getting Started Wizard";
			cc.ToolTipText = "Launch the Getting Started Wizard";

			cc = spc.StartPageView.AddTask( new FileNewProjectCommand() );
			cc.Text = "Create a New Project";
			cc.ToolTipText = "Start the Create New Project Wizard";

			cc = spc.StartPageView.AddTask( new HelpContentsCommand() );
			cc.Text = "Browse the Help System";
			cc.ToolTipText = "Open the Help System TOC Pane";

			cc = spc.StartPageView.AddTask( new HelpSearchCommand() );
			cc.Text = "Search the Help System";
			cc.ToolTipText = "Open the Help System Search Pane";

			cc = spc.StartPageView.AddTask( new HelpBrowseVideoTutorialsCommand() );
			cc.Text = "Browse Video Tutorials";
			cc.ToolTipText = "Browse available video tutorials";

			cc = spc.StartPageView.AddTask( new MenuPdfGuidesCommand() );
			cc.Text = "Browse PDF Guides";
			cc.ToolTipText = "Browse available PDF manuals";

			cc = spc.StartPageView.AddTask( new HelpGotoUserForumsCommand() );
			cc.Text = "Visit the Help Community";
			cc.ToolTipText = "Point the web browser to the Contoso Help Community";

			if (GlobalVariables.ReleaseStatus !=  ReleaseStatus.EndUser)
				{
				Command cmd = new DebugReportBugCommand();
				cc = spc.StartPageView.AddTask( cmd );
				cc.Text = "*** " + cmd.MenuTitle + " ***";
				cc.ToolTipText = new DebugReportBugCommand().ToolTipText;
				cc.ForeColor = Color.DarkRed;
				}

			spc.StartPageView.LoadRecentList( GetStartPageUrls() );

			return child;
			}

		#endregion
		#region "Toolstrip integration"

		protected
		override
		void BuildStandardToolStripItems
			(
			ToolStrip strip
			)
			{
			// File commands
			new ViewOpenStartPageCommand().AddTo( this, strip );

			Command.AddSeparatorTo( strip );
			new FileNewProjectCommand().AddTo( this, strip );
			new FileOpenCommand().AddTo( this, strip );
			new FileSaveCommand().AddTo( this, strip );
			new FileSaveAllCommand().AddTo( this, strip );
			new MenuSendToCommand().AddTo( this, strip );

			Command.AddSeparatorTo( strip );
			new ProjectPropertiesCommand().AddTo( this, strip );

			// Tools & Windows
			new ViewOpenFileListCommand().AddTo( this, strip );
			if ( SupportsTermbase )
				new ViewOpenTermbasePaneCommand().AddTo( this, strip );
			new ViewOpenConcordancePaneCommand().AddTo( this, strip );

			Command.AddSeparatorTo( strip );
			new EditCutCommand().AddTo( this, strip );
			new EditCopyCommand().AddTo( this, strip );
			new EditPasteCommand().AddTo( this, strip );
			new EditDeleteCommand().AddTo( this, strip );

			Command.AddSeparatorTo( strip );
			new EditUndoCommand().AddTo( this, strip );
			new EditRedoCommand().AddTo( this, strip );
			}

		/// <summary>
		/// Mirrors much of the Translation Memory menu. The tags and database buttons are
		/// drop-downs, and the create button's drop-down holds the local and server installation
		/// commands.
		/// </summary>
		protected
		void BuildTranslateToolStripItems
			(
			ToolStrip strip
			)
			{
			new EditInsertTranslationMoveDownCommand().AddTo( this, strip );
			new EditInsertTranslationMoveNextCommand().AddTo( this, strip );
			new EditInsertTranslationMoveUpCommand().AddTo( this, strip );
			Command.AddSeparatorTo( strip );
			new ToolsUploadTermbaseTermCommand().AddTo( this, strip );
			new ToolsQuickAddTermbaseTermsCommand().AddTo( this, strip );

			Command.AddSeparatorTo( strip );
			new EditCopySourceCommand().AddTo( this, strip );
			new EditRetrieveTagCommand().AddTo( this, strip );
			ToolStripDropDownButton tags = new MenuAvailableTagsCommand().GetDropDownButton( this );
			strip.Items.Add( tags );
			new EditRetrieveTagCommand().AddTo( this, tags );
			new EditRetrieveNumberCommand().AddTo( this, strip );
			new EditSplitSegmentCommand().AddTo( this, strip );
			new EditJoinSegmentsCommand().AddTo( this, strip );

			Command.AddSeparatorTo( strip );
			ToolStripDropDownButton database = new EditDatabaseCommand().GetDropDownButton( this );
			strip.Items.Add( database );
			ToolStripDropDownButton create = new CreateTranslationMemoryCommand().GetDropDownButton( this );
			strip.Items.Add( create );
			new ToolsCreateLocalTranslationMemoryCommand().AddTo( this, create.DropDown );
			new ToolsInstallServerTranslationMemoryCommand().AddTo( this, create.DropDown );
			new ToolsPickProviderCommand().AddTo( this, strip );

			Command.AddSeparatorTo( strip );
			new ToolsSuggestProjectStringsCommand().AddTo( this, strip );
			new ToolsUploadStringsCommand().AddTo( this, strip );

			Command.AddSeparatorTo( strip );
			new ToolsImportTMXCommand().AddTo( this, strip );
			new ToolsExportTMXCommand().AddTo( this, strip );

			Command.AddSeparatorTo( strip );
			new FileCreateBundleCommand().AddTo( this, strip );
			new FileMergeBundleCommand().AddTo( this, strip );

			Command.AddSeparatorTo( strip );
			new NavigateMelneRelCommand().AddTo( this, strip );
			}

		/// <summary>
		/// Creates the "Translate" strip docked at the top. It copies the preferred display style
		/// only when one is set, and routes item clicks to the shared ToolStrip_ItemClicked
		/// handler. Warnings 612 and 618 are the compiler's obsolete-member warnings; they are
		/// suppressed only around building the items.
		/// </summary>
		protected
		void BuildTranslateToolStrip( bool closeable = true )
			{
			CustomToolStrip translate = new CustomToolStrip();
			translate.Name = "Translate";
			translate.Text = "Translate";
			translate.TabIndex = 1;
			translate.Tag = this;
			translate.Stretch = true;
			translate.Closeable = closeable;
			DockTool( translate, DockStyle.Top );
			if ( PreferredItemDisplayStyleForStandardToolstrip != null )
				translate.PreferredItemDisplayStyle = PreferredItemDisplayStyleForStandardToolstrip.Value;
			translate.ItemClicked += ToolStrip_ItemClicked;
#pragma warning disable 612,618
			BuildTranslateToolStripItems( translate );
#pragma warning restore 612,618
			}

		/// <summary>
		/// The Translate strip is docked before the base strips are built.
		/// </summary>
		protected
		override
		void BuildToolStrips1()
			{
			BuildTranslateToolStrip( true );
			base.BuildToolStrips1();
			}

		#endregion
		#region "File Command implementations"

		/// <summary>
		/// The update pass disables the command without an exportable project and names the export
		/// target in the caption and tooltip. On execution it saves the shell (Cancel aborts, Yes
		/// saves and aborts if saving fails, No continues) and then the contained editors. It then
		/// runs the tag dialog, the untranslated warning and finally the export dialog, which does
		/// the export.
		/// </summary>
		protected
		bool OnFileExportProjectCommand
			(
			CommandContext cc
			)
			{
			if ( cc.InUpdate )
				{
				if ( Project == null || !Project.CanExport )
					cc.Enabled = false;
				else
					{
					cc.Enabled = true;
					cc.Caption = string.Format( "Export to {0}...", Project.ExportApplicationName );
					cc.ToolTipText = string.Format("Export translated files back to {0}", Project.ExportApplicationName);
					}
				return true;
				}

			if ( Modified != 0 )
				{
				DialogResult dr = SaveBeforeClose();

				if ( dr == DialogResult.Cancel )
					{
					cc.Aborted = true;
					return true;
					}

				if ( dr == DialogResult.Yes )
					{
					if ( !Save() )
						{
						cc.Aborted = true;
						return true;
						}
					}
				}

			if ( !SaveDirtyContainedEditors( true ) )
				{
				cc.Aborted = true;
				return true;
				}

			// Projects that use tag sets first show the tag dialog. On OK the tag updater runs in
			// a progress dialog, and anything but OK from that progress ends the command without
			// exporting. A result other than Cancel or OK from the tag dialog continues straight
			// to export.
			if ( Project.UsedTagSets.Count() > 0 )
				using ( PostExportFileTagDialog dlg = new PostExportFileTagDialog( Project ) )
					{
					DialogResult dr = dlg.Run( this );
					if ( dr == DialogResult.Cancel )
						{
						cc.Failed = true;
						return true;
						}
					else if ( dr == DialogResult.OK )
						{
						FileTagUpdaterController c = new FileTagUpdaterController( Project as IFileTagProvider, dlg.NewTagSettings );
						ThreadProgressDialog pdlg = new ThreadProgressDialog();
						try
							{
							pdlg.Controller = c;
							DialogResult prdr = pdlg.Run( this );
							if ( prdr != DialogResult.OK )
								return true;
							}
						finally
							{
							if ( pdlg != null ) pdlg.Dispose();
							}
						}
					}

			// Looks for any file still marked "untranslated" that has segments, and stops at the
			// first. A file reporting status "untranslated" and 12 segments sets the flag; an
			// untranslated file with 0 segments does not.
			var usedCombinedTopics = false;
			foreach ( var file in Project.CollectFiles() )
				{
				if ( Project.GetTranslationStatus( file ).Code == "untranslated" && Project.LookupSegmentCount( file ) > 0 )
					{
					usedCombinedTopics = true;
					break;
					}
				}

			// Open office frame editors delete their preview files before the export dialog runs.
			foreach ( Editor ed in ContainedEditors )
				{
				LingoOfficeFrameEditor o = ed as LingoOfficeFrameEditor;
				if ( o != null )
					o.DeletePreviewFiles();
				}

			// The warning appears only when such a file exists and the show-once setting, which
			// defaults to true, has not been switched off.
			if ( usedCombinedTopics == true && Registry.SharedMadCap.GetBool( "UI/ShowOnce/Warning/Export", true ) )
				{
				using ( ExportProjectWarningDialog d = new ExportProjectWarningDialog() )
					{
					DialogResult dr = d.Run( this );
					if ( dr == DialogResult.Cancel )
						{
						cc.Failed = true;
						return true;
						}
					}
				}

			using ( ExportProjectDialog d = new ExportProjectDialog() )
				{
				d.Project = Project;
				DialogResult dr = d.Run( this );
				if ( dr == DialogResult.Cancel )
					{
					cc.Failed = true;
					return true;
					}
				}

			return true;
			}

		/// <summary>
		/// Needs an open project. After saving dirty editors it collects the XHTML files under the
		/// target folder. An empty result is reported and the command fails before the wizard
		/// opens.
		/// </summary>
		protected
		bool OnFileSendForReviewCommand
			(
			CommandContext cc
			)
			{
			if ( cc.InUpdate )
				{
				cc.Enabled = Project != null;
				return true;
				}

			if ( !SaveDirtyContainedEditors() )
				{
				cc.Aborted = true;
				return true;
				}

			UrlList projectFiles = FileSystem.Shared.CollectFiles( Project.TargetFolder, Url.ExtensionListToPatternList( FileExtensions.XhtmlFile ), FileTreeOperation.DirectoryAndFile );

			if ( projectFiles.Count == 0 )
				{
				UA.ReportException( "The current project contains no HTML files." );
				cc.Failed = true;
				return true;
				}

			using ( SaveFilesForReviewWizardDialog d = new SaveFilesForReviewWizardDialog( Project ) )
				{
				d.ProjectFiles = projectFiles;
				DialogResult dr = d.Run( this );
				if ( dr == DialogResult.Cancel )
					{
					cc.Failed = true;
					return true;
					}
				}

			return true;
			}

		// Attempt to create a project from the selected files
		// Note that the source project may not be yet open
		protected
		bool OnFileNewProjectCommand
			(
			CommandContext cc
			)
			{
			if ( cc.InUpdate )
				{
				cc.Enabled = true;
				cc.ToolTipText = "Create a new Lingo project";
				return true;
				}

			// The wizard's choices are copied into locals so the wizard can be disposed before
			// packages are unpacked and the project is generated.
			string sourceLanguage, targetLanguage;
			string folder = string.Empty;
			string name = string.Empty;

			UrlList sources;
			IUrl url;
			IUrl oldProject = null;
			ITranslationMemoryController tmc = null;
			IMTController mtc = null;
			string oml = null;
			bool replaceVariables = false;
			bool useTM = false;
			bool useMT = false;
			IUrl varUrl = null;

			IUrl unpackLocation = null;

			try
				{
				using ( NewProjectWizardDialog d = new NewProjectWizardDialog() )
					{
					d.Caller = this;
					DialogResult dr = d.Run( this );
					if ( dr != DialogResult.OK )
						{
						// On cancel, a Temp_Unpack folder beside the first source file is recorded
						// so the finally block deletes it.
						if ( d.SourceFiles.Count > 0 && d.SourceFiles[0].ToFolder().AddFolder( "Temp_Unpack" ).DoesExist() )
							unpackLocation = d.SourceFiles[0].ToFolder().AddFolder( "Temp_Unpack" );
						cc.Aborted = true;
						return true;
						}

					sourceLanguage = d.SourceLanguage;
					targetLanguage = d.TargetLanguage;
					sources = d.SourceFiles;
					folder = d.Folder;
					name = d.Name;
					oml = d.OfficeMLFile;
					useTM = d.UseTranslationMemory;
					tmc = d.TranslationMemory;
					replaceVariables = d.ReplaceVariables;
					useMT = d.UseMT;
					mtc = d.MTController;

					if ( replaceVariables )
						{
						varUrl = d.FlareTargetFile;
						}
					}

				// Each package in the sources is replaced by the project file found in its
				// Temp_Unpack folder. Unpacking is skipped when that folder already exists. The
				// package itself is remembered so it can be copied into the new project.
				for ( int fileIndex = 0; fileIndex < sources.Count; fileIndex++ )
					{
					IUrl source = sources[ fileIndex ];
					if ( source.HasExtensionIn( CatapultProject.FlarePackageExtensionList ) )
						{
						// Unpack file, if 'Temp_Unpack' is not there
						if ( !source.ToFolder().AddFolder( "Temp_Unpack" ).DoesExist() )
							{
							FilePackageUnpacker unpacker = new FilePackageUnpacker();
							unpacker.SourceUrl = source;
							unpacker.TargetUrl = source.ToFolder().AddFolder( "Temp_Unpack" );
							unpacker.ExecContext = ExecContext;
							unpacker.Run();
							}

						oldProject = source;
						unpackLocation = source.ToFolder().AddFolder( "Temp_Unpack" );
						sources[ fileIndex ] = FileSystem.Shared.CollectFiles( unpackLocation, "*.flprj", FileTreeOperation.DirectoryOnly )[ 0 ];
						}
					}

				// The generate dialog builds the project. On OK the original package is copied
				// into the Source and Target folders of the new project folder. For folder "Work"
				// and name "Guide", that is Work/Guide.liprjf/Source and Work/Guide.liprjf/Target,
				// each holding the package under its own file name.
				using ( GenerateDialog d = new GenerateDialog( sourceLanguage, targetLanguage, sources, folder, name, oml, useTM, useMT ) )
					{
					d.ReplaceVariables = replaceVariables;
					if ( varUrl != null )
						d.FlareTargetFile = varUrl;
					d.MTController = mtc;
					d.TranslationMemory = tmc;
					DialogResult dr = d.Run( this );
					if ( dr != DialogResult.OK )
						{
						cc.Aborted = true;
						return true;
						}
					url = d.NewProjectUrl;

					if ( oldProject != null )
						{
						FileSystem.Shared.CopyFile( oldProject, new Url( folder ).AddFolder( name ).AddExtension( "liprjf" ).AddFolder( "Source" ).AddFile( oldProject.GetFileNameAndExtension() ) );
						FileSystem.Shared.CopyFile( oldProject, new Url( folder ).AddFolder( name ).AddExtension( "liprjf" ).AddFolder( "Target" ).AddFile( oldProject.GetFileNameAndExtension() ) );
						}
					}
				}
			finally
				{
				// Deletes the unpacked copy whether generation succeeded, was cancelled or threw.
				if ( unpackLocation != null )
					FileSystem.Shared.DeleteFolder( unpackLocation );
				}

			// Reached only after the generate dialog returned OK, which is the only path that
			// assigns url. The current project is closed and the new one opened.
			CloseProject();
			Open( url );
			return true;
			}

		protected
		bool OnFileGettingStartedCommand
			(
			CommandContext cc
			)
			{
			if ( cc.InUpdate )
				{
				cc.Enabled = true;
				return true;
				}

			// The getting-started wizard receives the same recent-projects list as the start page.
			var d = new GettingStartedWizardDialog( GetStartPageUrls() );
			using ( d ) d.Run( this );
			return true;
			}
		#endregion
		#region "Project Commands"

		/// <summary>
		/// Enabled whenever a project is open, but executing it throws NotSupportedException.
		/// </summary>
		protected
		virtual
		bool OnProjectChangeLanguagesCommand
			(
			CommandContext cc
			)
			{
			if ( cc.InUpdate )
				{
				cc.Enabled = Project != null;
				return true;
				}

			throw new NotSupportedException();
			}

		/// <summary>
		/// Enabled only when the project has at least one translation memory connection. An
		/// existing report is deleted first. The gathered report is saved as XHTML at the report
		/// URL and opened with OpenAs "html", which NewContainedEditor routes to the report viewer.
		/// It returns false only when an exception was reported.
		/// </summary>
		protected
		virtual
		bool OnToolsComputeStatisticsCommand
			(
			CommandContext cc
			)
			{
			if ( cc.InUpdate )
				{
				cc.Enabled = Project != null && Project.ProjectTMController != null
				&& Project.ProjectTMController.TMConnections.Count > 0;
				return true;
				}

			if ( !SaveDirtyContainedEditors() )
				{
				cc.Aborted = true;
				return true;
				}

			Url u = Project.ReportUrl.ToUrl();
			if ( Project.HasReport )
				FileSystem.Shared.DeleteFile( u, true );

			try
				{
				using ( GatherStatisticsProgressDialog d = new GatherStatisticsProgressDialog( Project, Project.ProjectTMController ) )
					{
					d.Name = "Gathering Statistics...";
					DialogResult dr = d.Run( this );
					if ( dr == DialogResult.Cancel || d.Aborted ) return true;

					XmlDocument report = d.Report;
					XmlDocumentWrapper.SaveAsXhtml( report, u );
					u.OpenAs = "html";
					OpenContainedEditor( u );
					return true;
					}
				}
			catch ( Exception ex )
				{
				UA.ReportException( "Failed to compute statistics for project.\n\n" + ex.Message );
				}
			return false;
			}

		/// <summary>
		/// Updates the project against a newer source. It saves and closes every editor and takes
		/// the first source project file as the reference. It clears read-only after confirmation
		/// and lets the user pick the newer file. A picked package is unpacked, and variable
		/// options are asked for when the file has a project extension. Then the diff runs, the
		/// project is reloaded and the counts are reported.
		/// </summary>
		protected
		bool OnProjectRunDiffCommand
			(
			CommandContext cc
			)
			{
			if ( cc.InUpdate )
				{
				cc.Enabled = Project != null && Project.CanDiff;
				return true;
				}

			if ( !SaveDirtyContainedEditors() )
				{
				cc.Aborted = true;
				return true;
				}

			CloseAllContainedEditors( this );

			IUrl updatedUrl = Project.SourceProjectFiles.First();
			IUrl aUrl = updatedUrl;

			// Check if source project files are read-only
			if ( FileSystem.Shared.IsReadOnly( aUrl ) )
				{
				bool ok = UA.ConfirmOKCancel( "The project is set to read-only on disk, possibly indicating that the project hasn't been checked out from source control. Do you want to make all read-only files writable and continue updating the project?" );
				if ( !ok ) return true;
				FileSystem.Shared.SetReadOnly( aUrl, false );
				}

			// force the pick to be for the flare package
			bool foundMatch = false;
			// When the reference file's folder holds a package file, the first one found becomes
			// the reference. The picker then filters on and suggests the package instead of the
			// project file.
			if ( FileSystem.Shared.CollectFiles( aUrl.ToFolder(), "*." + CatapultProject.FlarePackageExtensionList, FileTreeOperation.DirectoryOnly ).Count > 0 )
				{
				aUrl = FileSystem.Shared.CollectFiles( aUrl.ToFolder(), "*." + CatapultProject.FlarePackageExtensionList, FileTreeOperation.DirectoryOnly )[ 0 ];
				}

			// Repeats until the picked name equals the reference name or the user confirms a
			// different name. Answering No reopens the picker, and cancelling the picker ends the
			// command.
			while ( !foundMatch )
				{
				using ( OpenFileDialog dlg = new OpenFileDialog() )
					{
					Dialog.AddFilterExtension( dlg, "Newer version", aUrl.Extension );
					dlg.FilterIndex = 0;
					dlg.FileName = aUrl.Name;
					dlg.RestoreDirectory = true;
					dlg.Multiselect = false;

					Dialog.RestoreNamedFileDialog( dlg, "ProjectDiffPicker" );
					DialogResult dr = dlg.ShowDialog();
					Activate(); // gives the keyboard back to the active editor: Mono leaves that to a window manager
					Dialog.StoreNamedFileDialog( dlg, "ProjectDiffPicker" );

					if ( dr != DialogResult.OK ) return true;

					updatedUrl = new Url( dlg.FileName );
					}

				// check if the chosen file has the same Name as the project file we're diffing against
				foundMatch = updatedUrl.Name == aUrl.Name;

				if ( !foundMatch ) foundMatch = UA.ConfirmYesNo( string.Format( "The file you are updating against {0} doesn't have the same name as the original {1}. Are you sure this is the right one?", updatedUrl.Name, aUrl.Name ) );
				}

			IUrl unpackLocation = null;

			// A picked package is unpacked into Temp_Unpack under the project's base URL, and the
			// project file inside it is diffed instead.
			if ( updatedUrl.HasExtensionIn( CatapultProject.FlarePackageExtensionList ) )
				{
				unpackLocation = Project.BaseUrl.AddFolder( "Temp_Unpack" );

				FilePackageUnpacker unpacker = new FilePackageUnpacker();
				unpacker.SourceUrl = updatedUrl;
				unpacker.TargetUrl = unpackLocation;
				unpacker.ExecContext = ExecContext;
				unpacker.Run();
				updatedUrl = FileSystem.Shared.CollectFiles( unpackLocation, "*.flprj", FileTreeOperation.DirectoryOnly )[ 0 ];
				}

			IUrl variableOverrideFileUrl = null;
			bool replaceVariables = false;
			if ( updatedUrl.HasExtensionIn( CatapultProject.AllExtensionList ) ) // Choices for flpro files
				using ( VariableSubstitutionDialog vdlg = new VariableSubstitutionDialog( updatedUrl ) )
					{
					DialogResult dr = vdlg.ShowDialog();
					Activate(); // gives the keyboard back to the active editor: Mono leaves that to a window manager
					if ( dr != DialogResult.OK ) return true;

					replaceVariables = vdlg.ReplaceVariables;
					variableOverrideFileUrl = vdlg.ChosenOverrideFile;
					}

			try
				{
				// File-system events are suppressed while the diff rewrites project files. The
				// finally block restores the counter even on cancel or exception.
				DisableFileSystemEvents++;
				Project.ResetDiffs();
				using ( ProjectDiffProgressDialog d = new ProjectDiffProgressDialog( Project, updatedUrl, Project.ProjectTMController ) )
					{
					d.ReplaceVariables = replaceVariables;
					d.VariableOverrideSource = variableOverrideFileUrl;
					DialogResult dr = d.Run( this );
					if ( dr != DialogResult.OK ) return true;

					var sb = new StringBuilder();

					// Uses singular text only for a count of exactly 1. For example, 3 new files
					// gives "Found 3 new files.", 1 gives "Found 1 new file.", and 0 stays plural.
					var s = $"Found {d.NewFiles} new files.";
					if ( d.NewFiles == 1 ) s = "Found 1 new file.";
					var t = $"Found {d.DiffFiles} changed files.";
					if ( d.DiffFiles == 1 ) t = "Found 1 changed file.";
					var u = $"Found {d.NewIndexEntries} new index keywords.";
					if ( d.NewIndexEntries == 1 ) u = "Found 1 new index keyword.";
					var v = $"Found {d.NewConceptEntries} new concepts.";
					if ( d.NewConceptEntries == 1 ) v = "Found 1 new concept.";

					sb.AppendLine( s );
					sb.AppendLine( t );
					sb.AppendLine( u );
					sb.AppendLine( v );

					// The project is reloaded before the summary is shown, so the message appears
					// over the refreshed project.
					ReloadProject();
					UA.ConfirmOK( sb.ToString(), "Update Project Results" );

					}
				}
			finally
				{
				if ( unpackLocation != null )
					FileSystem.Shared.TryDeleteFolder( unpackLocation );

				DisableFileSystemEvents--;
				}

			return true;
			}

		/// <summary>
		/// Opens the project's source URL tagged with the project, which NewContainedEditor turns
		/// into the project editor.
		/// </summary>
		protected
		bool OnProjectPropertiesCommand
			(
			CommandContext cc
			)
			{
			if ( cc.InUpdate )
				{
				cc.Enabled = Project != null;
				return true;
				}

			Url u = Project.SourceUrl.ToUrl();
			u.Tag = Project;
			FileOpenThisFileCommand cmd = new FileOpenThisFileCommand( u );
			CommandRouter.TryInvoke( RootEditor, this, cmd );

			return true;
			}

		/// <summary>
		/// Asks for confirmation, saves dirty editors, then runs the topic update with its own
		/// confirmation enabled. Declining either step aborts the command.
		/// </summary>
		protected
		bool OnProjectUpdateTopicsCommand
			(
			CommandContext cc
			)
			{
			if ( cc.InUpdate )
				{
				cc.Enabled = Project != null && Project.SupportsKeywords;
				return true;
				}

			UA.Format(
				"Update topics with translated keywords and concept terms?" + Environment.NewLine +
				"(May take a while on large projects.)" );
			if ( !UA.ConfirmOKCancel() )
				{
				cc.Aborted = true;
				return true;
				}

			if ( !SaveDirtyContainedEditors() )
				{
				cc.Aborted = true;
				return true;
				}

			UpdateTopics( true );
			return true;
			}

		private
		void UpdateTopics
			(
			bool confirm
			)
			{
			using ( UpdateLinksProgressDialog d = new UpdateLinksProgressDialog() )
				{
				d.ShowConfirmation = confirm;
				d.Project = Project;
				d.Run( this );
				}
			}

		/// <summary>
		/// Enabled only with at least one translation memory connection. Every file under the
		/// target folder is checked out for modification first; cancelling that aborts. After the
		/// suggestion run, each contained editor and the file list pane get a reload command. A
		/// cancelled run skips the reload.
		/// </summary>
		protected
		bool OnToolsSuggestProjectStringsCommand
			(
			CommandContext cc
			)
			{
			if ( cc.InUpdate )
				{
				cc.Enabled = Project != null && Project.ProjectTMController != null
				&& Project.ProjectTMController.TMConnections.Count > 0;
				return true;
				}

			if ( !SaveDirtyContainedEditors() )
				{
				cc.Aborted = true;
				return true;
				}

			if ( Project.ProjectTMController == null )
				{
				cc.Aborted = true;
				UA.ReportException( "No Translation Memory is specified." );
				return true;
				}

			DialogAllResult allResult = TryCheckOut( FileSystem.CollectFiles( Project.TargetFolder, FileTreeOperation.DirectoryAndFile ), CheckOutAction.Modification );
			if ( allResult == DialogAllResult.Cancel )
				{
				cc.Aborted = true;
				return true;
				}

			using ( SuggestProjectProgressDialog pdlg = new SuggestProjectProgressDialog( Project ) )
				{
				pdlg.TranslationMemory = Project.ProjectTMController;
				DialogResult dr = pdlg.Run( this );
				if ( dr == DialogResult.Cancel )
					return true;
				}

			// Reload open files. They might have changed during the operation.
			foreach ( Editor pane in ContainedEditors )
				CommandRouter.TryInvoke( pane, this, new FileReloadCommand() );

			Pane p = PaneDock.FindPane( "FileList" );
			if ( p == null ) return true;
			CommandRouter.TryInvoke( p, this, new FileReloadCommand() );

			return true;
			}

		/// <summary>
		/// Follows the same steps as the suggestion command, using the project's machine
		/// translation controller instead of translation memory.
		/// </summary>
		protected
		bool OnToolsMTProjectStringsCommand
			(
			CommandContext cc
			)
			{
			if ( cc.InUpdate )
				{
				cc.Enabled = Project != null && Project.ProjectMTController != null;
				return true;
				}

			if ( !SaveDirtyContainedEditors() )
				{
				cc.Aborted = true;
				return true;
				}

			if ( Project.ProjectMTController == null )
				{
				cc.Aborted = true;
				UA.ReportException( "No Machine Translation provider is specified.");
				return true;
				}

			DialogAllResult allResult = TryCheckOut( FileSystem.CollectFiles( Project.TargetFolder, FileTreeOperation.DirectoryAndFile ), CheckOutAction.Modification );
			if ( allResult == DialogAllResult.Cancel )
				{
				cc.Aborted = true;
				return true;
				}

			using ( ProjectMTDialog pdlg = new ProjectMTDialog( Project ) )
				{
				pdlg.MTController = Project.ProjectMTController;
				DialogResult dr = pdlg.Run( this );
				if ( dr == DialogResult.Cancel )
					return true;
				}

			// Reload open files. They might have changed during the operation.
			foreach ( Editor pane in ContainedEditors )
				CommandRouter.TryInvoke( pane, this, new FileReloadCommand() );

			Pane p = PaneDock.FindPane( "FileList" );
			if ( p == null ) return true;
			CommandRouter.TryInvoke( p, this, new FileReloadCommand() );

			return true;
			}

		#endregion
		#region "Edit Command implementations"

		/// <summary>
		/// Stores the edited string as the "title" property of the sender's file. It then raises a
		/// synthetic Changed event for that file, so the outside-change handler reacts as if the
		/// file had been edited on disk. It needs an open project.
		/// </summary>
		protected
		bool OnEditTranslateTitleCommand
			(
			CommandContext cc
			)
			{
			if ( cc.InUpdate )
				{
				cc.Enabled = true;
				return true;
				}

			var sender = cc.Sender as Editor;
			if ( sender == null )
				{
				cc.Aborted = true;
				return true;
				}

			IUrl url = sender.CurrentUrl;
			var editedString = cc.Value as string;
			Project.SetFileProperty( url, "title", editedString );
			OnFileSystemChangedOutside( new FileSystemEventArgs( WatcherChangeTypes.Changed, url.ToFolder().ToFileSystemPath(), url.Name ) );

			return true;
			}

		#endregion
		#region "Tools Command implementations"

		/// <summary>
		/// Puts the connection string at the front of the protected providers list, keeping the
		/// list newest first.
		/// </summary>
		private
		void UpdateTranslationMemoryHistory
			(
			string connString
			)
			{
			Registry r = Registry.SharedMadCap;
			StringList a = r.GetProtectedStringList( GlobalVariables.TranslationMemoryProvidersKey );
			a.Insert( 0, connString ); 
			r.SetProtectedList( GlobalVariables.TranslationMemoryProvidersKey, a );
			}

		/// <summary>
		/// Stores the project's server name as the current connection, or "none" when it has none.
		/// Only a real name is added to the history.
		/// </summary>
		private
		void SetTranslationMemoryConnection()
			{
			if (Project.ProjectTMController != null)
				{
				var conn = (Project.ProjectTMController.ServerName ?? "none").ToString();
				Registry.SharedMadCap.SetProtected(GlobalVariables.TranslationMemoryConnectionKey, conn);
				if ( conn != "none" )
					{
					UpdateTranslationMemoryHistory( conn );
					}
				}
			}

		/// <summary>
		/// Runs SetupDatabase on a background thread with exceptions rethrown to this thread, so
		/// the catch blocks below see them. It returns true only if the job ends without an abort
		/// or exception. An IOException is reported with the database location. A SqlKitException
		/// wrapped as the inner exception adds a permission hint and shows the inner message.
		/// </summary>
		private
		bool RunInstaller(Control ctrl, DatabaseInstaller di)
			{
			
			try
				{
				using (var dlg = new ThreadProgressDialog())
					{
					dlg.AssureLocalizedStrings();
					dlg.EnableWhileBackgroundThreadRunningTimer = false;
					dlg.ReportBackgroundThreadExceptions = false;
					dlg.RethrowExceptions = true;
					dlg.BackgroundJob += (param0, param1) => di.SetupDatabase();
					dlg.Run(ctrl);
					if (dlg.Aborted || dlg.UserAborted) return false;
					}

				}
			catch ( IOException ioe )
				{
				UA.Format( "Lingo was unable to create database files at the location you specified, {0}."
					+ Environment.NewLine + Environment.NewLine
					+ ioe.Message, di.DatabaseLocation );
				UA.ReportException();
				return false;
				}
			catch ( Exception e )
				{
				Exception e2 = e.InnerException;

				if (e.InnerException != null && e2 is SqlKitException) // SqlException was buried under ThreadProgressException
					{
					UA.Format( "Lingo was unable to create a translation memory database on the server you specified, {0}."
						+ " Please check that the user has permission to create a new database."
						+ Environment.NewLine + Environment.NewLine
						+ e.InnerException.Message, di.ServerName );
					}
				else
					{
					UA.Format( "Lingo was unable to create a translation memory database on the server you specified, {0}."
						+ Environment.NewLine + Environment.NewLine
						+ e.Message, di.ServerName );
					}

				UA.ReportException();
				return false;
				}
			return true;
			}

		/// <summary>
		/// Copies a whole memory in two passes through a temporary TMX file. First it exports from
		/// a controller holding only the old connection, marked as a database update. Then it
		/// imports into a controller holding only the new connection. A non-OK result or an abort
		/// in either pass returns false.
		/// </summary>
		private
		bool TransferData(Control ctrl, ITranslationMemoryConnection oldTM, ITranslationMemoryConnection newTM)
			{
			IUrl u = Url.GenerateTemporary( TMXFile.Extension );
			var oldController = new LingoTranslationMemoryController();
			oldController.TMConnections.Add( oldTM );
			var exportController = new TMXExportController( oldController, oldTM.ConnectionUrl, u );
			exportController.IsDBUpdate = true;
			using ( TMXThreadProgressDialog tmxExport = new TMXThreadProgressDialog() )
				{
				tmxExport.Controller = exportController;
				DialogResult r1 = tmxExport.Run( ctrl );
				if ( r1 != DialogResult.OK )
					return false;
				if ( tmxExport.Aborted || tmxExport.UserAborted )
					return false;
				}

			var newController = new LingoTranslationMemoryController();
			newController.TMConnections.Add(newTM);

			var importController = new TMXImportController( u, newTM.ConnectionUrl, newController );
			using ( TMXThreadProgressDialog tmxImport = new TMXThreadProgressDialog() )
				{
				tmxImport.Controller = importController;
				DialogResult r2 = tmxImport.Run( ctrl );
				if ( r2 != DialogResult.OK )
					return false;
				if ( tmxImport.Aborted || tmxImport.UserAborted )
					return false;
				}
			return true;
			}

		/// <summary>
		/// Works without a project; the dialog then starts with no memory. The chosen controller is
		/// stored in the project, and the project is saved only when one is open.
		/// </summary>
		protected
		bool OnToolsPickProviderCommand
			(
			CommandContext cc
			)
			{
			if ( cc.InUpdate )
				{
				cc.Enabled = true;
				return true;
				}

			using ( CurrentProviderDialog d = new CurrentProviderDialog() )
				{
				d.TranslationMemory = Project == null ? null : Project.ProjectTMController;
				DialogResult dr = d.Run( this );
				if ( dr == DialogResult.Cancel )
					{
					cc.Aborted = true;
					return true;
					}
				if ( Project != null )
					{
					Project.ProjectTMController = d.TranslationMemory;
					Project.Save();
					}
				}
			return true;
			}

		/// <summary>
		/// Enabled only with a project and a machine translation controller. On OK the chosen
		/// controller replaces the project's.
		/// </summary>
		protected
		bool OnToolsPickMTProviderCommand
			(
			CommandContext cc
			)
			{
			if ( cc.InUpdate )
				{
				cc.Enabled = Project != null && Project.ProjectMTController != null;
				return true;
				}


			using ( MTProviderDialog d = new MTProviderDialog(Project.SourceLanguage, Project.Language, Project.ProjectMTController ) )
				{
				d.MTController = Project == null ? null : Project.ProjectMTController;
				DialogResult dr = d.Run( this );
				if ( dr == DialogResult.Cancel )
					{
					cc.Aborted = true;
					return true;
					}
				if ( Project != null )
					{
					Project.ProjectMTController = d.MTController;
					}
				}
			return true;
			}

		/// <summary>
		/// In the update pass a null argument means the submenu of server memories is being filled,
		/// which ListTranslationMemories handles. On execution the argument is a connection or a
		/// URL. The memory is copied into a new database named after the current program version,
		/// and the providers list is updated.
		/// </summary>
		protected
		bool OnToolsUpdateDatabaseCommand
			(
			CommandContext cc
			)
			{
			if ( cc.InUpdate )
				{
				if ( cc.Argument == null ) // the submenu of the server memories
					return ListTranslationMemories( cc, true );
				cc.Enabled = cc.Argument != null;
				return true;
				}

			var conn = cc.Argument as ITranslationMemoryConnection ?? new LingoTranslationMemoryConnection( (IUrl)cc.Argument );
			// A trailing "_V" plus digits is treated as a version suffix, and the lazy base stops
			// at the last one. With ProgramVersion "V13", "Mem_V12" becomes "Mem_V13", "Mem"
			// becomes "Mem_V13", and "a_V1_V2" becomes "a_V1_V13". A suffix equal to the current
			// version throws ApplicationException.
			var re = new Regex(@"(?<base>.*?)_(?<oldVersion>V[\d]+)$");
			string oldName = conn.DatabaseName;
			var m = re.Match(oldName);
			if (m.Success && !String.IsNullOrEmpty(m.Groups["base"].Value))
				{
				oldName = m.Groups["base"].Value;
				if ( m.Groups["oldVersion"].Value.Equals( GlobalVariables.ProgramVersion ) )
					throw new ApplicationException();
				}
			var newname = string.Format("{0}_{1}", oldName, GlobalVariables.ProgramVersion);

			using (var di = new DatabaseInstaller())
				{
				di.ExecContext = ExecContext;
				di.ServerName = conn.ServerName;
				di.DatabaseName = newname;
				di.DatabaseLocation = null;

				var username = conn.Username;
				var password = conn.Password;
				// An empty user name selects trusted authentication; otherwise the stored
				// credentials are passed on.
				if ( string.IsNullOrEmpty( username ) )
					{
					di.TrustedAuthentication = true;
					}
				else
					{
					di.Username = username;
					di.Password = password;
					}

				Control clr = cc.Sender as Control;
				// Progress dialogs need an owner. It is the sending control, or else the first
				// responder of the active editor.
				if ( clr == null )
					clr = FindActiveEditor().GetFirstResponder() as Control;

				// If installation fails, the partly created database is dropped before aborting.
				if (! RunInstaller(clr, di))
					{
					LingoTranslationMemoryDatabaseWrapper.Drop(di.ConnectionUrl.ToString(), di.DatabaseName);
					cc.Aborted = true;
					return true;
					}

				var newConn = new LingoTranslationMemoryConnection(di.ConnectionUrl);

				if (!TransferData(clr, conn, newConn))
					{
					cc.Aborted = true;
					return true;
					}

				// The old connection's entries are removed and the new connection is placed first,
				// so the list keeps one newest-first entry for this memory.
				StringList tmConnList = Registry.SharedMadCap.GetProtectedStringList( GlobalVariables.TranslationMemoryProvidersKey );
				tmConnList.RemoveAll( conn.ConnectionUrl.ToString() );
				tmConnList.Insert( 0, newConn.ConnectionUrl.ToString() );
				Registry.SharedMadCap.SetProtectedList(GlobalVariables.TranslationMemoryProvidersKey, tmConnList);
				}

			return true;
			}

		/// <summary>
		/// A background job first probes for a database server and the local server name. Any
		/// non-OK result from that probe ends the command quietly. With no server found, the user
		/// is prompted to download one. Otherwise the dialog suggests "LingoServer" on the detected
		/// server and installs it with the chosen credentials.
		/// </summary>
		protected
		bool OnToolsInstallServerTranslationMemoryCommand
			(
			CommandContext cc
			)
			{
			if ( cc.InUpdate )
				{
				cc.Enabled = true;
				return true;
				}

			bool isSqlAvailable = true;
			string databaseName = null;

			using (var pbd = new ThreadProgressDialog())
				{
				pbd.AssureLocalizedStrings();
				pbd.AbortBackgroundThreadOnCancel = true;
				pbd.EnableWhileBackgroundThreadRunningTimer = false;
				pbd.BackgroundJob += (param0, param1) =>
					{
					if (!SqlHelpers.IsSqlServerExpressAvailable() && !SqlHelpers.IsSqlServerAvailable())
						{
						isSqlAvailable = false;
						}
					else
						{
						databaseName = SqlHelpers.DetermineLocalServerName();
						}
					};

				// The lambda writes isSqlAvailable and databaseName on the background thread. They
				// are read only after Run returns.
				DialogResult result = pbd.Run(null);

				if (result != DialogResult.OK)
					{
					return true;
					}
				}

			if (!isSqlAvailable)
				{
				UA.PromptForSQLServerExpressDownload();
				return true;
				}

			IUrl url ;

			using (var di = new NewServerTranslationMemoryDialog())
				{
				di.DatabaseName = "LingoServer";
				di.ServerName = databaseName;

				Control clr = cc.Sender as Control;
				if ( clr == null )
					clr = this;

				var result = di.Run(clr);
				if (result == DialogResult.Cancel)
					{
					cc.Aborted = true;
					return true;
					}

				string serverName = di.ServerName;
				string newname = di.DatabaseName;


				using (var install = new DatabaseInstaller())
					{
					install.ExecContext = ExecContext;
					install.ServerName = serverName;
					install.DatabaseName = newname;
					install.DatabaseLocation = null;

					install.TrustedAuthentication = di.TrustedAuthentication;
					install.Username = di.Username;
					install.Password = di.Password;

					if (!RunInstaller(clr, install))
						{
						cc.Aborted = true;
						return true;
						}

					url = install.ConnectionUrl;
					}
				}

			// The new connection joins the history in every case. It is added to the project, and
			// the project saved, only when a project with a translation memory controller is open.
			UpdateTranslationMemoryHistory( url.ToString() );
			if (Project != null && Project.ProjectTMController != null)
				{
				Project.ProjectTMController.TMConnections.Add(new LingoTranslationMemoryConnection( url ));
				Project.Save();
				}
			return true;
			}

		/// <summary>
		/// An argument whose text contains "Add" switches the dialog to add mode and uses that text
		/// as its title. In add mode the entered name is taken as the URL of an existing database
		/// and nothing is installed. Otherwise a local database is created. Either way the URL
		/// joins the history and, with a project controller present, the project's connections.
		/// </summary>
		protected bool OnToolsCreateLocalTranslationMemoryCommand(CommandContext cc)
			{
			if (cc.InUpdate)
				{
				cc.Enabled = true;
				return true;
				}

			IUrl url;
			StringList tmList = Registry.SharedMadCap.GetProtectedStringList( GlobalVariables.TranslationMemoryProvidersKey );
			using (var di = new NewLiteDatabaseDialog(tmList))
				{
				di.Text = cc.Argument != null && cc.Argument.ToString().Contains( "Add" ) ? cc.Argument.ToString() 
					: "New Local Translation Memory Database";
				di.IsAdd = cc.Argument != null && cc.Argument.ToString().Contains("Add");
				di.DatabaseName = "LingoLocal";

				Control clr = cc.Sender as Control;
				if ( clr == null )
					clr = this;

				var result = di.Run(clr);
				if (result == DialogResult.Cancel)
					{
					cc.Aborted = true;
					return true;
					}

				string name = di.DatabaseName;
				if (!di.IsAdd)
					{
					using (var install = new DatabaseInstallerLite())
						{
						install.ExecContext = ExecContext;
						install.DatabaseName = name;

						if (!RunInstaller(clr, install))
							{
							cc.Aborted = true;
							return true;
							}

						url = install.ConnectionUrl;
						}
					}
				else
					{
					url = new Url(name);
					}
				}
			UpdateTranslationMemoryHistory(url.ToString());
			if ( Project != null && Project.ProjectTMController != null )
				{
				Project.ProjectTMController.TMConnections.Add(new LingoTranslationMemoryConnectionLite(url));
				Project.Save();
				}
			return true;
			}

		/// <summary>
		/// Imports into the project's memory, or into none when no project is open. After a
		/// non-cancelled import a reload command is routed with BaseUrl as its argument.
		/// </summary>
		protected
		bool OnToolsImportTMXCommand
			(
			CommandContext cc
			)
			{
			if ( cc.InUpdate )
				{
				cc.Enabled = true;
				return true;
				}

			using ( TMXImportDialog d = new TMXImportDialog( Project == null ? null : Project.ProjectTMController ) )
				{
				DialogResult dr = d.Run( this );
				if ( dr == DialogResult.Cancel )
					{
					cc.Aborted = true;
					return true;
					}
				}

			CommandRouter.TryInvoke( this, this, new FileReloadCommand(), BaseUrl );
			return true;
			}

		/// <summary>
		/// The export itself happens inside the dialog; cancelling marks the command aborted.
		/// </summary>
		protected
		bool OnToolsExportTMXCommand
			(
			CommandContext cc
			)
			{
			if ( cc.InUpdate )
				{
				cc.Enabled = true;
				return true;
				}

			using ( TMXExportDialog d = new TMXExportDialog( Project == null ? null : Project.ProjectTMController ) )
				{
				DialogResult dr = d.Run( this );
				if ( dr == DialogResult.Cancel )
					{
					cc.Aborted = true;
					return true;
					}
				var n = d.TMXFile;
				}
			return true;
			}

		/// <summary>
		/// Runs the segmentation rule editor as a modal dialog; the result does not change what the
		/// command returns.
		/// </summary>
		protected
		bool OnToolsSegmentationRuleEditorCommand
			(
			CommandContext cc
			)
			{
			if ( cc.InUpdate )
				{
				cc.Enabled = true;
				return true;
				}

			using ( SRXEditorDialog d = new SRXEditorDialog() )
				{
				DialogResult dr = d.Run( this );

				if ( dr == DialogResult.Cancel )
					{
					return true;
					}
				}

			return true;
			}

		/// <summary>
		/// Starts Align as a separate process from the application folder and returns without
		/// waiting for it.
		/// </summary>
		protected
		bool OnToolsLaunchAlignCommand
			(
			CommandContext cc
			)
			{
			if ( cc.InUpdate )
				{
				cc.Enabled = true;
				return true;
				}

			Process.Start( new Url( "app:Align.exe" ).ToFileSystemPath() );
			return true;
			}

		#endregion
		#region "Debug command implementations"

		/// <summary>
		/// Shows the type and Name of the focused control, or a note when none has focus.
		/// </summary>
		protected
		bool OnDebugFocusCommand
			(
			CommandContext cc
			)
			{
			if ( cc.InUpdate )
				{
				cc.Enabled = true;
				return true;
				}

			Control focused = Win32Wrapper.NearestFocusedControl;
			UA.ConfirmOK( focused == null ? "No control has the focus." : focused.GetType().FullName + " \"" + focused.Name + "\"", "Focus" );
			return true;
			}

		#endregion
		#region "Navigate command implementations"

		/// <summary>
		/// Opens a fixed web page through Process.Start, which passes it to the system's default
		/// handler.
		/// </summary>
		protected
		virtual
		bool OnNavigateMelneRelCommand
			(
			CommandContext cc
			)
			{
			if ( cc.InUpdate )
				{
				cc.Enabled = true;
				return true;
				}

			System.Diagnostics.Process.Start( "http://www.contoso.example/services/translation/" );
			return true;
			}

		#endregion
		}
}
