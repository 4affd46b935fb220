/*
 * An abstract editor that shows a translation memory database as a grid of rows, one page at a
 * time. OnOpened builds a connection and a database wrapper for the URL, and Init fixes the page
 * size and may take a language pair from the open project. LoadNodes queries the wrapper with the
 * stored search filter, the language pair, the page offset and the page size, then binds the rows
 * and records the full match count that drives paging. OnCommand sends toolbar commands to
 * handlers that change the filter, language pair or page, or that add, delete or clear rows.
 * Handlers that reload a page first ask the user to save or discard pending changes. Find searches
 * page after page, wrapping around to the start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Text;
using System.Reflection;
using System.Windows.Forms;
using System.Web.Hosting;
using System.Xml;
using System.Windows;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.XmlKit;
using TELTATRO.XmlTextKit;
using TELTATRO.LingoControlsKit;
using TELTATRO.LingoMdiEditorApi;
using TELTATRO.LingoProjectKit;
using TELTATRO.TextUtilitiesKit;
using TELTATRO.LexiconKit;
using TELTATRO.MsPowerPointInteropKit;
using TELTATRO.MsWordInteropKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.LingoMachineTranslationKit;
using TELTATRO.LingoTermbaseKit;
using TELTATRO.LingoTranslationMemoryInterfaceKit;
using TELTATRO.LingoDatabaseEditorKit;

namespace TELTATRO.LingoEditorKit
{
    /// <summary>
    /// Paging state lives here: CurrentPage, RowsPerPage and Count. Each query derives its offset
    /// from CurrentPage and RowsPerPage. Subclasses supply the XML markup that new rows are built
    /// from.
    /// </summary>
    public abstract class LingoDatabaseEditor : LingoEditor
    {
        /// <summary>
        /// Holds the same pane that CreatePaneView returns, typed so that language codes can be
        /// written to it. It is null until the base class calls CreatePaneView.
        /// </summary>
        LingoDatabaseEditorPaneView mLingoDatabaseEditorPaneView;

        protected abstract string CreateNewItemSource();
        protected abstract IDatabaseWrapper CreateDatabaseWrapper();

        /// <summary>
        /// A null value means no pair is chosen yet. In that case LoadNodes adopts the first pair
        /// the database reports, or searches with no language codes if there is none.
        /// </summary>
        protected LanguagePair LanguagePairFilter { get; set; }

        /// <summary>
        /// Holds the full number of rows that match the last search, as the wrapper reports it, not
        /// the number of rows on the current page. PageCount is computed from it.
        /// </summary>
        protected override int Count { get; set; }

        public override string TypeLabel { get { return "Database Editor"; } }
        public override string RegistryRoot { get { return "LingoDatabaseEditor"; } }

        /// <summary>
        /// These read from the pane view, which LoadNodes, LoadLanguagePairs and the language pair
        /// command keep in step with LanguagePairFilter.
        /// </summary>
        public override string SourceLanguage
        {
            get
            {
                return PaneView.SourceLanguage;
            }
        }

        public override string TargetLanguage
        {
            get
            {
                return PaneView.TargetLanguage;
            }
        }

        public LingoDatabaseEditor()
            : base(null)
        {
        }

        /// <summary>
        /// The wrapper is disposed only on explicit disposal, not on the finalizer path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                if (DatabaseWrapper != null)
                    DatabaseWrapper.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// For example, an open URL named "memory.db" with unsaved changes gives the title
        /// "memory*".
        /// </summary>
        public override string ComputeTitle()
        {
            if (this.CurrentUrl == null)
                return base.ComputeTitle();

            string title = this.CurrentUrl.NameWithoutExtension;
            if (this.Modified != 0)
                title += "*";
            return title;
        }

        /// <summary>
        /// Each page holds 1000 rows. The project's language pair is used only when a project is
        /// open; otherwise the filter stays null for LoadNodes to resolve.
        /// </summary>
        public override void Init()
        {
            base.Init();
            RowsPerPage = 1000;
            var project = RootEditor.GetCurrentProject();
            if (project != null)
                LanguagePairFilter = GetLanguagesFromProject(project);
        }

        protected override BaseLingoEditorPaneView CreatePaneView()
        {
            mLingoDatabaseEditorPaneView = new LingoDatabaseEditorPaneView();
            return mLingoDatabaseEditorPaneView;
        }

        protected override void PostInitCapabilities()
        {
        }

        /// <summary>
        /// Reads the source and target codes from proj by reflection: it looks up the
        /// "SourceLanguage" and "Language" properties of the LingoProject type and invokes their
        /// getters on proj. So proj must be an instance of that type or a type derived from it.
        /// </summary>
        LanguagePair GetLanguagesFromProject(IProject proj)
        {
            string tmProjClassName = "LingoProject";
            string lingoProjAssemName = "TELTATRO.LingoProjectKit";
            string sourceLangPropName = "SourceLanguage";
            string targetLangPropName = "Language";

            // LingoProjectKit is built into the assembly that holds LingoProject.
            Assembly lingoProjAssem = typeof(LingoProject).Assembly;
            // The composed name is "TELTATRO.LingoProjectKit.LingoProject", resolved in the
            // assembly that defines LingoProject.
            Type tmProjType = lingoProjAssem.GetType(String.Format("{0}.{1}", lingoProjAssemName, tmProjClassName));

            PropertyInfo sourceLangProp = tmProjType.GetProperty(sourceLangPropName);
            PropertyInfo targetLangProp = tmProjType.GetProperty(targetLangPropName);

            MethodInfo sourceLangGetter = sourceLangProp.GetGetMethod();
            MethodInfo targetLangGetter = targetLangProp.GetGetMethod();

            // The getters take no parameters, hence the empty argument arrays. Their results are
            // cast to string.
            string sourceCode = (String)sourceLangGetter.Invoke(proj, new object[] { });
            string targetCode = (String)targetLangGetter.Invoke(proj, new object[] { });

            return new LanguagePair(sourceCode,targetCode);
        }

        /// <summary>
        /// The rows for the current page are bound first, and then the page's offset is passed on
        /// to the segment table.
        /// </summary>
        protected override void LoadData()
        {
            LoadNodes();
            (SegmentTable as LingoTMPaneView).Offset = Offset;
        }

        /// <summary>
        /// Reloads the current page. Count and the rows are cleared before the wrapper check, so a
        /// wrapper of another kind leaves an empty table with a zero count.
        /// </summary>
        protected override void LoadNodes()
        {
            if (DatabaseWrapper != null)
            {
                Count = 0;
                SegmentTable.TranslationUnits.Clear();

                // The filter was stored by the search filter command. It defaults to "*".
                var filter = Registry.GetString("Filter", "*");

                var dwrapper = DatabaseWrapper as ILingoTranslationMemoryDatabaseWrapper;
                if (dwrapper == null)
                    return;

                // Three cases follow: an explicit pair, the first pair the database reports, or no
                // pair at all, which searches with null language codes.
                if (LanguagePairFilter != null)
                {
                    SegmentTable.BindTUs(dwrapper.Search(filter,
                                                         LanguagePairFilter.SourceLanguage.Code,
                                                         LanguagePairFilter.TargetLanguage.Code,
                                                          Offset,
                                                         RowsPerPage).TranslationUnits.ToList());
                    // LastFullCount holds the full match count because OnOpened turned on
                    // ComputeFullCount.
                    Count = dwrapper.LastFullCount;
                }
                else
                {
                    // The adopted pair is then written to the pane view, so SourceLanguage and
                    // TargetLanguage report it.
                    if (dwrapper.GetLanguagePairs().Count() > 0)
                        LanguagePairFilter = dwrapper.GetLanguagePairs().FirstOrDefault();

                    if (LanguagePairFilter != null)
                    {
                        SegmentTable.BindTUs(dwrapper.Search(filter,
                                                             LanguagePairFilter.SourceLanguage.Code,
                                                             LanguagePairFilter.TargetLanguage.Code,
                                                              Offset,
                                                             RowsPerPage).TranslationUnits.ToList());
                        Count = dwrapper.LastFullCount;

                        mLingoDatabaseEditorPaneView.SourceLanguage = LanguagePairFilter.SourceLanguage.Code;
                        mLingoDatabaseEditorPaneView.TargetLanguage = LanguagePairFilter.TargetLanguage.Code;
                    }
                    else
                    {
                        SegmentTable.BindTUs(dwrapper.Search(filter,
                                                             null,
                                                             null,
                                                              Offset,
                                                             RowsPerPage).TranslationUnits.ToList());
                        Count = dwrapper.LastFullCount;
                    }
                }
                // An empty result shows a "(no results found)" note in place of the grid.
                if (Count == 0)
                    this.SetEmptyNote("(no results found)");
                else
                    this.ResetEmptyNote();
                this.UpdateUI();
            }
        }

        /// <summary>
        /// During the update pass this enables the command, fills the dropdown on request and shows
        /// the current pair. On execution, Cancel or a failed save aborts and leaves the filter as
        /// it was. Otherwise the new pair is applied, the page returns to the first one, and the
        /// page reloads.
        /// </summary>
        protected virtual bool OnToolsChooseLanguagePairCommand(CommandContext cc)
        {
            if (cc.InUpdate)
            {
                cc.Enabled = SegmentTable.TranslationUnits != null;
                if (cc.LoadNewItems)
                {
                    var list = new DialogItemList();
                    LoadLanguagePairs(list);
                    cc.Items = list;
                }

                var pair = this.LanguagePairFilter;
                cc.Value = pair;
                return true;
            }

            // The argument is the pair chosen in the dropdown, one of the values that
            // LoadLanguagePairs placed there.
            var newPair = cc.Argument as LanguagePair;
            if (Modified != 0)
            {
                var sb = new StringBuilder();
                sb.AppendLine("You need to save or discard changes before changing the language filter.");
                sb.AppendLine("Select 'Yes' to save changes to database and reload with the new filter.");
                sb.AppendLine("Select 'No' to discard changes and reload with the new filter");
                UA.Format(sb.ToString());
                var dr = UA.ConfirmYesNoCancel();
                if (dr == DialogResult.Cancel)
                {
                    cc.Aborted = true;
                    return true;
                }
                if (dr == DialogResult.Yes && !Save())
                {
                    cc.Aborted = true;
                    return true;
                }
            }
            LanguagePairFilter = newPair;
            // Resetting the page makes Offset zero, so a page number from the old pair can't
            // exceed the new pair's page count.
            CurrentPage = 0;
            mLingoDatabaseEditorPaneView.SourceLanguage = LanguagePairFilter.SourceLanguage.Code;
            mLingoDatabaseEditorPaneView.TargetLanguage = LanguagePairFilter.TargetLanguage.Code;
            LoadData();
            SelectPrimary();

            // The toolbars are refreshed so the paging buttons and the page count reflect the
            // reloaded results.
            foreach (CustomToolStrip strip in ToolStrips.Values)
                strip.UpdateUI();

            return true;
        }

        /// <summary>
        /// Union adds the current filter even when the database doesn't report it, for example when
        /// it came from the project, and drops it if it is already present. Only that branch sorts,
        /// by source and then by target language.
        /// </summary>
        protected virtual void LoadLanguagePairs(DialogItemList list)
        {
            list.Clear();

            var dwrapper = DatabaseWrapper as ILingoTranslationMemoryDatabaseWrapper;
            if (dwrapper == null)
                return;

            IEnumerable<DialogItem> languages;

            if (LanguagePairFilter != null)
            {
                
                var temp = dwrapper.GetLanguagePairs().Union(new LanguagePair[] { LanguagePairFilter });
                
                languages = temp.OrderBy(p => p.SourceLanguage).ThenBy(p => p.TargetLanguage).Select(p => new DialogItem(p, p.ToString()));
            }
            else
                languages = dwrapper.GetLanguagePairs().Select(p => new DialogItem(p, p.ToString()));
            list.AddRange(languages);

            if (LanguagePairFilter != null)
            {
                mLingoDatabaseEditorPaneView.SourceLanguage = LanguagePairFilter.SourceLanguage.Code;
                mLingoDatabaseEditorPaneView.TargetLanguage = LanguagePairFilter.TargetLanguage.Code;
            }
            
        }

        /// <summary>
        /// During the update pass the dropdown lists recently used filters from the "SearchFilters"
        /// registry list, and the value shown is the stored filter, defaulting to "*". On
        /// execution, "No" discards edits by clearing Modified before the reload.
        /// </summary>
        protected virtual bool OnViewSearchFilterCommand(CommandContext cc)
        {
            if (cc.InUpdate)
            {
                cc.Enabled = SegmentTable.TranslationUnits != null;
                if (cc.LoadNewItems)
                {
                    var list = new DialogItemList();
                    cc.Items = list;

                    using (var sublist = new Registry(Registry, "SearchFilters"))
                    {
                        var lines = sublist.GetStringList();
                        foreach (string line in lines)
                            list.Add(new DialogItem(line));
                    }
                }
                cc.Value = Registry.GetString("Filter", "*");
                if (cc.Value == null)
                    cc.Value = "*";
                return true;
            }
            var filter = cc.Argument as string;

            if (OperationManager.Owner.Modified != 0)
            {
                var sb = new StringBuilder();
                sb.AppendLine("You need to save or discard changes before changing the filter.");
                sb.AppendLine("Select 'Yes' to save changes to database and reload with the new filter.");
                sb.AppendLine("Select 'No' to discard changes and reload with the new filter");
                UA.Format(sb.ToString());
                var dr = UA.ConfirmYesNoCancel();
                if (dr == DialogResult.Cancel)
                {
                    cc.Aborted = true;
                    return true;
                }
                else
                    if (dr == DialogResult.Yes)
                    {
                        if (!Save())
                        {
                            cc.Aborted = true;
                            return true;
                        }
                    }
                    else
                        if (dr == DialogResult.No)
                            Modified = 0;
            }

            // The new filter is stored before the reload, because LoadNodes reads it from the
            // registry.
            Registry.Set("Filter", filter);

            var itemList = new DialogItemList();

            if (itemList.FindItemWithValue(filter) == null)
            {
                // Keeps a most-recent-first list of at most 10 filters. For example, with [a, b,
                // c], choosing b gives [b, a, c], and a new filter d gives [d, a, b, c].
                var favList = new Registry(Registry, "SearchFilters");
                try
                {
                    var lines = favList.GetStringList();
                    lines.Remove(filter);
                    lines.Insert(0, filter);
                    lines.TrimToCount(10);
                    favList.SetList(lines);
                }
                finally
                {
                    if (favList != null)
                        favList.Dispose();
                }
            }

            // GoToPage(0) returns to the first page of the new results, reloads it and selects its
            // first row.
            LoadData();
            SelectPrimary();
            GoToPage(0);

            foreach (CustomToolStrip strip in ToolStrips.Values)
                strip.UpdateUI();

            return true;
        }

        /// <summary>
        /// The subclass markup is parsed into an XML fragment, and its first node becomes the new
        /// unit. The insert runs as an operation, so it counts as an unsaved change.
        /// </summary>
        protected virtual bool OnEditNewCommand(CommandContext cc)
        {
            if (cc.InUpdate)
            {
                cc.Enabled = SegmentTable.TranslationUnits != null;
                return true;
            }
            var operation = StartOperation(cc.Command.OperationName);
            TranslationUnit tu = new TranslationUnit();
            XmlDocument doc = new XmlDocument();
            XmlDocumentFragment frag = doc.CreateDocumentFragment();
            frag.InnerXml = CreateNewItemSource();
            tu = new TranslationUnit(frag.FirstChild);
            // The index is one-based across the whole database and follows the last row on the
            // page. For example, on the second page (Offset 1000) with 1000 rows shown, the index
            // is 1000 + 1 + 1000 = 2001.
            tu.Index = SegmentTable.TranslationUnits.Count + 1 + Offset;
            operation.AddChange(new InsertLingoDatabaseEditorChange(tu));
            operation.Run();
            // With no pair chosen, the pair is taken from the unit's first two entries, so the
            // markup must contain at least two language entries.
            if (LanguagePairFilter == null)
                LanguagePairFilter = new LanguagePair(tu[0].Language, tu[1].Language);

            ResetEmptyNote();
            SegmentTable.Height = (double)this.Height;
            
            return true;
        }

        protected virtual bool OnEditDeleteRowCommand(CommandContext cc)
        {
            if (cc.InUpdate)
            {
                cc.Enabled = SegmentTable.TranslationUnits != null;
                return true;
            }
            // When no rows are selected, nothing happens and no operation is started.
            if (SegmentTable.SelectedRows.Count != 0)
            {
                var operation = StartOperation(cc.Command.OperationName);
                operation.AddChange(new RemoveLingoDatabaseEditorChange());
                operation.Run();
            }
            return true;
        }

        /// <summary>
        /// Sets the "Translation" of each selected row to an empty string. Index - 1 turns the
        /// unit's one-based index into the row argument. The operation runs and DisableOps is set
        /// back to 0 even if the loop throws.
        /// </summary>
        protected override bool OnEditClearTargetSegmentCommand(CommandContext cc)
        {
            if (cc.InUpdate)
            {
                cc.Enabled = CanSelect && PaneView.Visible;
                return true;
            }
            var operation = StartOperation(cc.OperationName);

            SegmentTable.DisableOps++;
            try
            {
                foreach (TranslationUnit segment in SegmentTable.SelectedRows.OfType<TranslationUnit>())
                {
                    SegmentTable.RunSetOperation(segment.Index - 1, "Translation", TokenizedString.Empty, this);
                }
            }
            finally
            {
                operation.Run();
                SegmentTable.DisableOps = 0;
            }

            return true;
        }

        /// <summary>
        /// Command types are tested in order. Any command not matched here goes to the base editor.
        /// </summary>
        public override bool OnCommand(CommandContext cc)
        {
            if (cc.Command is ToolsChooseLanguagePairCommand)
                return OnToolsChooseLanguagePairCommand(cc);

            if (cc.Command is ViewSearchFilterCommand)
                return OnViewSearchFilterCommand(cc);
            
            if (cc.Command is EditNewCommand)
                return OnEditNewCommand(cc);

            if (cc.Command is EditDeleteRowCommand)
                return OnEditDeleteRowCommand(cc);


            if (cc.Command is NavigateFirstPageCommand)
                    return OnNavigateFirstPageCommand(cc);

            if (cc.Command is NavigateLastPageCommand)
                    return OnNavigateLastPageCommand(cc);

            if (cc.Command is NavigatePageCountCommand)
                    return OnNavigatePageCountCommand(cc);

            if (cc.Command is NavigatePageIndexCommand)
                    return OnNavigatePageIndexCommand(cc);

            if (cc.Command is NavigateNextPageCommand)
                    return OnNavigateNextPageCommand(cc);

            if (cc.Command is NavigatePreviousPageCommand)
                    return OnNavigatePreviousPageCommand(cc);
            

            return base.OnCommand(cc);
        }

        /// <summary>
        /// Picks an editor class from the URL. "x.litdb" or "x.litdb3" gives a termbase editor. A
        /// URL whose text starts with "lingo", or a ".db" file, gives a translation memory editor,
        /// and so does ".lidb" when OpenAs is empty. Anything else returns null.
        /// </summary>
        public static Editor CreateEditor(IUrl url)
        {
            if (url.HasExtensionIn("litdb;litdb3"))
            {
                return new LingoTermbaseDatabaseEditor();
            }
            if (string.IsNullOrEmpty(url.OpenAs) && url.HasExtensionIn("litdb"))
            {
                return new LingoTermbaseDatabaseEditor();
            }
            if (url.ToString().StartsWith("lingo") || url.HasExtensionIn("db"))
                return new LingoTranslationMemoryDatabaseEditor();

            if (string.IsNullOrEmpty(url.OpenAs) && url.HasExtensionIn("lidb"))
                return new LingoTranslationMemoryDatabaseEditor();

            return null;
        }

        protected override void OnOpened()
        {
            try
            {
                TranslationMemoryConnection connection;
                // Local files get the Lite connection class; other URLs get the standard one.
                if (CurrentUrl.IsLocalFile)
                    connection = new LingoTranslationMemoryConnectionLite(CurrentUrl, false);
                else
                    connection = new LingoTranslationMemoryConnection(CurrentUrl, false);

                connection.TryConnect(ExecContext);

                DatabaseWrapper = (connection.DatabaseWrapper as ILingoTranslationMemoryDatabaseWrapper);

                DatabaseWrapper.ExecContext = ExecContext;
                // A full count is requested so that LastFullCount is set after each search; paging
                // depends on it.
                DatabaseWrapper.ComputeFullCount = true;
                DatabaseWrapper.Connect();
            }
            catch (ApplicationException ae)
            {
                // Only ApplicationException is caught and shown. The editor still finishes
                // opening, possibly without a connected wrapper, while other exceptions propagate.
                UA.ConfirmOK(ae.Message);
            }

            SmallImage = SmallTypeImage = ApplicationResources.Shared.ExternalImageManager.GetSmallImageForExtension(CurrentUrl);

            base.OnOpened();
        }

        protected override void BuildAcceleratorTable()
        {
            base.BuildAcceleratorTable();
            // Enter is bound to moving down a row.
            this.AddAccelerator(new EditMoveDownCommand(), Keys.Enter);
        }

        /// <summary>
        /// The toolbar holds, in order: the type label when no menu strip is in use, the info bar
        /// toggle, new and delete, the search filter, the language pair, the four paging buttons,
        /// and the page index and count.
        /// </summary>
        protected override void BuildStandardToolStripItems(ToolStrip strip)
        {
            if (!this.CanUseMenuStrip)
                if (this.TypeLabel != null)
                    Command.AddLabelTo(strip, this.TypeLabel);
            if (this.EnableInfoBar)
                new ViewToggleShowInfoBarCommand().AddTo(this, strip);
            new EditNewCommand().AddTo(this, strip);
            new EditDeleteRowCommand().AddTo(this, strip);
            Command.AddSeparatorTo(strip);

            Command.AddLabelTo(strip, "Search:");
            new ViewSearchFilterCommand().AddTo(this, strip);

            Command.AddSeparatorTo(strip);
            Command.AddLabelTo(strip, "Language:");
            new ToolsChooseLanguagePairCommand().AddTo(this, strip);

            Command.AddSeparatorTo(strip);
            new NavigateFirstPageCommand().AddTo(this, strip);
            new NavigatePreviousPageCommand().AddTo(this, strip);
            new NavigateNextPageCommand().AddTo(this, strip);
            new NavigateLastPageCommand().AddTo(this, strip);

            Command.AddSeparatorTo(strip);

            new NavigatePageIndexCommand().AddTo(this, strip);
            new NavigatePageCountCommand().AddTo(this, strip);
        }

        /// <summary>
        /// Set to 1000 in Init. It must not be zero, because PageCount divides by it and decimal
        /// division by zero throws.
        /// </summary>
        public int RowsPerPage { get; protected set; }

        /// <summary>
        /// Zero-based index of the first row on the current page. For example, page 2 with 1000
        /// rows per page gives 2000.
        /// </summary>
        public int Offset
        {
            get
            {
                return CurrentPage * RowsPerPage;
            }
        }

        /// <summary>
        /// Decimal division keeps the fraction for the ceiling. For example, 2500 rows give 3
        /// pages, and 0 rows give 0 pages.
        /// </summary>
        public int PageCount
        {
            get
            {
                int count = (int)Math.Ceiling((decimal)Count / (decimal)RowsPerPage);
                return count;
            }
        }

        /// <summary>
        /// A zero-based page number. Callers of GoToPage keep it within range.
        /// </summary>
        public int CurrentPage { get; protected set; }
        /// <summary>
        /// Both are null when no search across pages is in progress. Find sets both on its first
        /// call and clears them when a search wraps all the way around.
        /// </summary>
        private int? StartingFindPage { get; set; }
        private int? CurrentFindPage { get; set; }

        protected bool OnNavigateFirstPageCommand(CommandContext cc)
        {
            if (cc.InUpdate)
            {
                // Enabled only when the pane is visible and the first page isn't the current one.
                cc.Enabled = PaneView.Visible ? CurrentPage > 0 : false;
                return true;
            }
            if (!ShouldNavigateAfterCheckChanges())
            {
                cc.Aborted = true;
                return true;
            }
            GoToPage(0);
            return true;
        }

        protected bool OnNavigateLastPageCommand(CommandContext cc)
        {
            if (cc.InUpdate)
            {
                // Enabled whenever there is more than one page, even when the last page is already
                // shown.
                cc.Enabled = PaneView.Visible ? PageCount > 1 : false;
                return true;
            }
            if (!ShouldNavigateAfterCheckChanges())
            {
                cc.Aborted = true;
                return true;
            }
            GoToPage(PageCount - 1);
            return true;
        }

        /// <summary>
        /// The control is one-based, with a range of 1 to PageCount. An argument of 0, which is
        /// also the default for an unreadable value, or one beyond PageCount marks the command
        /// failed. For example, entering 3 loads CurrentPage 2. The save prompt comes before this
        /// check.
        /// </summary>
        protected bool OnNavigatePageIndexCommand(CommandContext cc)
        {

            if (cc.InUpdate)
            {
                var numericUpDown = cc.Sender as INumericUpDown;
                cc.Enabled = PaneView.Visible ? PageCount > 0 : false;
                if (numericUpDown != null)
                {
                    if (cc.Enabled)
                    {
                        if (PageCount > 0)
                            cc.Value = CurrentPage + 1;
                        numericUpDown.Minimum = 1;
                        numericUpDown.Maximum = PageCount;
                    }
                    else
                    {
                        numericUpDown.Minimum = 0;
                        numericUpDown.Maximum = 0;
                    }
                }
                return true;
            }
            if (!ShouldNavigateAfterCheckChanges())
            {
                cc.Aborted = true;
                return true;
            }
            int newpage = Value.GetIntValue(cc.Argument, 0);
            if (newpage == 0 || newpage > PageCount)
            {
                cc.Failed = true;
                return true;
            }

            GoToPage(newpage - 1);

            return true;
        }

        /// <summary>
        /// Background work is stopped before the page changes so it doesn't run against rows that
        /// are about to be replaced. The first row of the new page is then selected.
        /// </summary>
        protected virtual void GoToPage(int p)
        {
            AbortBackgroundWorkers();
            CurrentPage = p;
            LoadData();
            UpdateUI();
            SegmentTable.SetSelectedItem(0);
        }

        /// <summary>
        /// Searches the current page first. On a miss it steps to the next page modulo PageCount
        /// until it is back at the start page, which isn't searched again. For example, with 4
        /// pages and a start on page 2, it visits pages 3, 0 and 1. A canceled save prompt returns
        /// with the state kept, so the next call retries the same page.
        /// </summary>
        public override FindSelection Find(FindAndReplaceContext fc)
        {
            if (!StartingFindPage.HasValue)
            {
                StartingFindPage = CurrentPage;
                CurrentFindPage = CurrentPage;
            }

            FindSelection fs = FindNextInCurrentPage(fc);
            if (fs != null)
                return CurrentFindSelection;

            if (PageCount == 0)
            {
                StartingFindPage = null;
                CurrentFindPage = null;
                return CurrentFindSelection;
            }
            CurrentFindPage = (CurrentFindPage.Value + 1) % PageCount;
            while (CurrentFindPage != StartingFindPage)
            {
                if (!ShouldNavigateAfterCheckChanges())
                    return CurrentFindSelection;
                
                GoToPage(CurrentFindPage.Value);
                // The grid position is cleared after each page change so the search starts at the
                // top of the newly loaded page.
                CurrentFindGrid = null;
                fs = FindNextInCurrentPage(fc);
                if (fs != null)
                    return CurrentFindSelection;

                CurrentFindPage = (CurrentFindPage + 1) % PageCount;
            }

            // After a full wrap the state is reset, so the next Find starts from whatever page is
            // current, which is now the last page visited.
            StartingFindPage = null;
            CurrentFindPage = null;

            return CurrentFindSelection;
        }

        /// <summary>
        /// Has only an update pass. It shows captions such as "of 3" and does nothing when run.
        /// </summary>
        protected bool OnNavigatePageCountCommand(CommandContext cc)
        {
            if (cc.InUpdate)
            {
                cc.Enabled = PaneView.Visible;
                cc.Caption = string.Format("of {0}", PageCount);
            }
            return true;
        }

        protected bool OnNavigatePreviousPageCommand(CommandContext cc)
        {
            if (cc.InUpdate)
            {
                cc.Enabled = PaneView.Visible ? CurrentPage > 0 : false;
                return true;
            }
            if (!ShouldNavigateAfterCheckChanges())
            {
                cc.Aborted = true;
                return true;
            }
            GoToPage(CurrentPage - 1);
            return true;
        }

        protected bool OnNavigateNextPageCommand(CommandContext cc)
        {
            if (cc.InUpdate)
            {
                // With PageCount 0 the condition is CurrentPage < -1, so the button stays
                // disabled.
                cc.Enabled = PaneView.Visible ? CurrentPage < PageCount - 1 : false;
                return true;
            }
            if (!ShouldNavigateAfterCheckChanges())
            {
                cc.Aborted = true;
                return true;
            }
            GoToPage(CurrentPage + 1);
            return true;
        }

        /// <summary>
        /// Returns true when navigation may go ahead. Cancel or a failed save returns false. "No"
        /// clears Modified, so the pending edits are dropped when the page reloads.
        /// </summary>
        private bool ShouldNavigateAfterCheckChanges()
        {
            if (OperationManager.Owner.Modified != 0)
            {
                var sb = new StringBuilder();
                sb.AppendLine("You need to save or discard changes before navigating away from the current page.");
                sb.AppendLine("Select 'Yes' to save changes to database and proceed to the page.");
                sb.AppendLine("Select 'No' to discard changes and proceed to the page.");
                UA.Format(sb.ToString());
                var dr = UA.ConfirmYesNoCancel();
                if (dr == DialogResult.Cancel)
                {
                    return false;
                }
                else
                    if (dr == DialogResult.Yes)
                    {
                        if (!Save())
                        {
                            return false;
                        }
                    }
                    else
                        if (dr == DialogResult.No)
                            Modified = 0;
            }
            return true;
        }
    }
}
