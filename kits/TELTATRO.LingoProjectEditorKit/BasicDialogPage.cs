/*
 * Shows a project's name, location, source and target languages and log files on a dialog page.
 * The constructor fills the language boxes and builds the log grid. OnUpdateUI rebuilds the grid
 * whenever the number of rows no longer matches the project's log count. Double-clicking a log row
 * opens that log through the command router, using the Url kept in the cell's Tag. The Open Folder
 * button sends the location text as a folder Url, and the hidden Change Languages button routes a
 * language-change command to the owning editor.
 */
using TELTATRO.LingoProjectKit;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.LingoMdiEditorApi;
using TELTATRO.XmlKit;

namespace TELTATRO.LingoProjectEditorKit
{
    public partial class BasicDialogPage : Dialog
    {
        #region Properties

        private LingoProject mProject;

        public LingoProjectEditor Editor
        {
            get
            {
                // The 'as' cast gives null when the editor found for Caller is not a
                // LingoProjectEditor.
                Editor editor = CommandRouter.FindEditor(Caller);
                return editor as LingoProjectEditor;
            }
        }

        public LingoProject Project
        {
            get { return mProject; }
        }

        #endregion

        #region Constructors

        public BasicDialogPage() : this(null)
        { 
        }

        public BasicDialogPage(LingoProject p)
        {
            mProject = p;

            // The designer creates the text boxes and grid, so this must run before any of them is
            // touched below.
            InitializeComponent();

            // With no project the boxes show the plain placeholders "Source" and "Target";
            // otherwise each language code is turned into its full name.
            mSourceLanguage.Text = p == null ? "Source" : XmlLanguageManager.Shared.GetFullName(Project.SourceLanguage);
            mTargetLanguage.Text = p == null ? "Target" : XmlLanguageManager.Shared.GetFullName(Project.Language);

            mLogs.CellDoubleClick += new DataGridViewCellEventHandler(mLogs_CellDoubleClick);
            InitializeDataGridView();
        }

        void InitializeDataGridView()
        {
            mLogs.Dock = DockStyle.None;
            mLogs.ShowEditingIcon = false;
            try
            {
                // Layout stays suspended while columns and rows are rebuilt. The finally block
                // resumes it even if loading throws.
                mLogs.SuspendLayout();

                // Columns must exist before LoadData, because LoadData looks up each cell by the
                // column name "Log".
                LoadColumns();

                LoadData();
            }
            finally
            {
                mLogs.ResumeLayout();
            }
        }

        void LoadData()
        {
            mLogs.Rows.Clear();

            DataGridViewRow row;
            DataGridViewCell cell;
            foreach (Url url in Project.LogFiles)
            {
                // Rows.Add() returns the index of the new empty row, which is used to fetch that
                // row.
                row = mLogs.Rows[mLogs.Rows.Add()];
                cell = row.Cells["Log"];
                cell.Value = url.Name;
                // The Url is kept in the Tag so the double-click handler can pass it on without
                // parsing the displayed name.
                cell.Tag = url;
            }
        }

        void LoadColumns()
        {
            mLogs.Columns.Clear();

            DataGridViewTextBoxColumn col = mLogs.AddStandardTextColumn("Log", "Log Name");
            col.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        }

        #endregion
        #region OnXXX

        protected override void OnAcceptInput(EventArgs e)
        {
            base.OnAcceptInput(e);
        }

        protected override bool OnControlClicked(Control c)
        {
            if (c == mOpen)
            {
                var url = new Url(sync_prop_location.Text);
                // The location text is wrapped as a Url flagged as a known folder before being
                // sent.
                url.KnownFolder = true;
                UA.TrySendFile("default", url);
                // Returning true here means the base handler never sees clicks on this button.
                return true;
            }
            else if (c == mChangeLanguages)
            {
                return CommandRouter.TryInvoke(Editor, this, new ProjectChangeLanguagesCommand());
            }

            return base.OnControlClicked(c);
        }

        protected override void OnDialogInit(EventArgs e)
        {
            base.OnDialogInit(e);
        }

        protected override void OnDialogVisible(EventArgs e)
        {
            base.OnDialogVisible(e);
        }

        public override void OnFileSystemChangedOutside(FileSystemEventArgs e)
        {
            base.OnFileSystemChangedOutside(e);
        }

        protected override void OnUpdateUI(Control c)
        {
            // Only counts are compared. For example, 3 log files against 2 rows triggers a full
            // rebuild, but renaming a log without changing the count does not.
            if (Project.LogFiles.Count != mLogs.RowCount)
                InitializeDataGridView();

            base.OnUpdateUI(c);
        }

        protected override void OnValidateInput(CancelEventArgs e)
        {
            base.OnValidateInput(e);
        }

        #endregion // OnXXX

        private void mLogs_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header cells report index -1, so clicks on headers, or on indexes outside the grid,
            // are ignored.
            if (e.ColumnIndex < 0 || e.RowIndex < 0 ||
                e.ColumnIndex >= mLogs.ColumnCount || e.RowIndex >= mLogs.RowCount)
                return;

            DataGridViewCell cell = mLogs[e.ColumnIndex, e.RowIndex];
            CommandRouter.TryInvoke(FindCallerEditor(), this, new FileOpenThisFileCommand(cell.Tag as IUrl));
        }
    }
}
