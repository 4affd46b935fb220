/*
 * Edits one TBX language-set XML node, held in Root: its language, its localized definition and
 * its term entries ("tig" children), which appear as grid rows. Each row's Tag points to its tig
 * node. OnDialogInit builds a default langSet when none was supplied, fills the grid columns and
 * pick lists from the termbase data context, then LoadData copies the node into the controls.
 * Selecting another row first writes the side-panel fields and row cells back into the previous
 * term's node. The Loading counter suppresses that save and load while code adds or removes rows.
 * On OK, input is validated and OnAcceptInput writes everything back into Root.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Xml.XPath;

#endregion

using TELTATRO.AppKit;
using TELTATRO.ControlsKit;
using TELTATRO.CoreKit;
using TELTATRO.LingoTermbaseKit.GeneratedDatabaseModel;
using TELTATRO.XmlKit;

namespace TELTATRO.LingoTermbaseKit
{
    public class EditLanguageSetDialog : Dialog
    {
        #region Properties

        /// <summary>
        /// Only the setter is public. OnDialogInit reads the data context through LingoTermbase, so
        /// this must be set to a Termbase instance before the dialog initializes; otherwise the
        /// "as" cast yields null and DataContext throws NullReferenceException.
        /// </summary>
        public ITermbase Termbase
        {
            private get;
            set;
        }

        private Termbase LingoTermbase
        {
            get { return Termbase as Termbase; }
        }

        /// <summary>
        /// Greater than zero while code is adding, removing or reloading rows, so grid selection
        /// events are ignored then. It is a counter rather than a flag so nested sections, such as
        /// LoadData calling AddRow, stay suppressed until the outermost one ends.
        /// </summary>
        protected int Loading
        {
            get;
            set;
        }

        private LingoTermbaseDataContextLite DataContext
        {
            get
            {
                return LingoTermbase.TermbaseDataContext;
            }
        }

        private CustomDataGridView GridView
        {
            get { return mTigs; }
            set { mTigs = value; }
        }

        private int mCurrentTermIndex;
        /// <summary>
        /// The getter clamps the stored index into the current row range and writes it back. With 3
        /// rows and a stored 3 it returns 2. With an empty grid a stored 0 becomes -1, which
        /// callers test for.
        /// </summary>
        private int CurrentTermIndex
        {
            get
            {
                if (mCurrentTermIndex < 0)
                {
                    mCurrentTermIndex = 0;
                }
                else if (mCurrentTermIndex >= TermCount)
                {
                    mCurrentTermIndex = TermCount - 1;
                }
                return mCurrentTermIndex;
            }
            // Goes through the clamped getter, so an out-of-range value snaps to a valid row. The
            // setter selects that row and makes its tagged tig node the current term.
            set
            {
                mCurrentTermIndex = value;
                GridView.Rows[CurrentTermIndex].Selected = true;
                CurrentTermNode = GridView.Rows[CurrentTermIndex].Tag as XmlNode;
            }
        }

        public XmlNode Root
        {
            get;
            set;
        }

        private int TermCount
        {
            get
            {
                return GridView.RowCount;
            }
        }

        private XmlNode CurrentTermNode
        {
            get;
            set;
        }

        /// <summary>
        /// Static, so the counter is shared by every dialog instance in the process. It is
        /// pre-incremented to build ids "newtid1", "newtid2" and so on, which keeps new term ids
        /// distinct across dialogs.
        /// </summary>
        public static int NewTermsAdded
        {
            get;
            set;
        }

        #endregion

        #region Constructors

        public EditLanguageSetDialog()
        {
            InitializeComponent();

            // Pins the top panel's minimum height to its designed height before it is wrapped in
            // the splitter.
            mTop.MinimumSize = new Size(0, mTop.Height);
            WrapInVerticalSplitter(mLeft, mRight);
            WrapInHorizontalSplitter(mTop, mTigs);

            HelpSystemCSHID = "Language_Set_Dialog";
        }

        #endregion

        #region Control Event Handling

        protected override void OnSelectedIndexChanged(Control c)
        {
            if (c == mLanguages)
            {
                // A language change is written to Root as soon as it is picked, not only on OK.
                XmlLanguage lang = XmlLanguageManager.Shared[GetControlString(mLanguages)];
                Root.SetTbxLanguage(lang);
                return;
            }

            if (c == mTigs)
            {
                // Selection changes caused by code inside a Loading section must not save or
                // reload the side panel.
                if (Loading > 0)
                {
                    return;
                }

                if (mTigs.SelectedRows.Count > 0)
                {
                    // SaveTig runs before the index moves, so the edits land in the previously
                    // selected term. Only then does LoadTig show the newly selected term's fields.
                    SaveTig();
                    CurrentTermIndex = mTigs.SelectedRows[0].Index;
                    LoadTig();
                }
                return;
            }

            base.OnSelectedIndexChanged(c);
        }

        private void LoadTig()
        {
            // With no current term the side-panel controls keep whatever they already show.
            if (CurrentTermNode == null)
            {
                return;
            }

            SetControl(mSource, CurrentTermNode.GetTbxSource());
            SetControl(mContext, CurrentTermNode.GetTbxContext());
            SetControl(mProjects, CurrentTermNode.GetTbxProject());
            SetControl(mCustomers, CurrentTermNode.GetTbxCustomer());
            SetControl(mGeography, CurrentTermNode.GetTbxGeography());
        }

        private void SaveTig()
        {
            // CurrentTermIndex returns -1 on an empty grid, so this guard also covers a grid whose
            // rows were all removed.
            if (CurrentTermNode == null || GridView.RowCount == 0 || CurrentTermIndex < 0)
            {
                return;
            }

            CurrentTermNode.SetTbxSource(GetControlString(mSource));
            CurrentTermNode.SetTbxContext(GetControlString(mContext));
            CurrentTermNode.SetTbxProject(GetControlString(mProjects));
            CurrentTermNode.SetTbxCustomer(GetControlString(mCustomers));
            CurrentTermNode.SetTbxGeography(GetControlString(mGeography));

            DataGridViewRow row = GridView.Rows[CurrentTermIndex];
            SaveTig(row);
        }

        /// <summary>
        /// Copies one row's cells into its tagged tig node. The phrase is trimmed, and a blank
        /// phrase skips the entire row, so its gender, usage and other cells are not saved either.
        /// A fresh term therefore keeps its empty term text until a phrase is typed.
        /// </summary>
        private void SaveTig(DataGridViewRow row)
        {
            XmlNode tig = row.Tag as XmlNode;
            string phrase = GetCell<string>(row.Cells["Phrase"]);
            if (phrase != null) phrase = phrase.Trim();
            if (string.IsNullOrEmpty(phrase))
            {
                return;
            }

            tig.SetTbxTermText(phrase);
            tig.SetTbxGender(GetCell<string>(row.Cells["Gender"]));
            tig.SetTbxUsage(GetCell<string>(row.Cells["Usage"]));
            tig.SetTbxPartOfSpeech(GetCell<string>(row.Cells["PartOfSpeech"]));
            tig.SetTbxLocation(GetCell<string>(row.Cells["Location"]));
            tig.SetTbxTermType(GetCell<string>(row.Cells["TermType"]));
        }

        /// <summary>
        /// Every offending term is collected into one message, and false is returned so validation
        /// can cancel. The match ignores case, and an empty context always passes.
        /// </summary>
        private bool ValidateContextsContainTerms()
        {
            StringBuilder sb = new StringBuilder("Context sentences must contain their term.");
            sb.AppendLine();
            sb.AppendLine("The following terms don't appear in their context sentences:");
            int problemCount = 0;
            // The current term is checked against the unsaved on-screen values, the phrase from
            // its grid cell and the context from the text box, because they may not have reached
            // its node yet.
            var phrase = CurrentTermIndex < 0 ? string.Empty : GetCell<string>(mTigs.Rows[CurrentTermIndex].Cells["Phrase"]);
            var context = GetControlString(mContext);
            if (!string.IsNullOrEmpty(context) && !context.ContainsIgnoreCase(phrase))
            {
                problemCount++;
                sb.AppendFormat("\"{0}\" not in \"{1}\"", phrase, context);
                sb.AppendLine();
            }
            // The current node is excluded because its context was just checked from the text box.
            // All other tig children are checked against the context and term text stored in their
            // nodes.
            var list = Root.ChildNodes.Cast<XmlNode>().Where(tig => tig != CurrentTermNode && tig.Name == "tig")
                         .Select(tig => new {tig, context = tig.GetTbxContext()})
                         .Select(c => new {c, phrase = c.tig.GetTbxTermText()})
                         .Where(c => !string.IsNullOrEmpty(c.c.context) && !c.c.context.ContainsIgnoreCase(c.phrase))
                         .Select(c => new {c.c.context, c.phrase}); 
            foreach (var tig in list)
            {
                problemCount++;
                sb.AppendFormat("\"{0}\" not in \"{1}\"", tig.phrase, tig.context);
                sb.AppendLine();
            }
            if (problemCount > 0)
            {
                UA.ReportException(sb.ToString());
                return false;
            }
            return true;
        }

        protected override bool OnControlClicked(Control c)
        {
            if (c == mAdd)
            {
                MakeFreshTerm();
                return true;
            }

            if (c == mRemove)
            {
                // OnUpdateUI enables Remove only when a row is selected and at least two rows
                // exist, so SelectedRows[0] is present and one row always remains.
                XmlNode node = mTigs.SelectedRows[0].Tag as XmlNode;
                // Ids starting with "new" were created in this dialog, so the node is simply
                // detached. Other nodes stay in the tree and are passed to MarkForDeletion.
                if (node.GetID().StartsWith("new"))
                {
                    node.ParentNode.RemoveChild(node);
                }
                else 
                { 
                    node.MarkForDeletion();
                }
                try
                {
                    // Removing the selected row changes the selection. Loading keeps that change
                    // from calling SaveTig on the removed term. Reassigning the index then clamps
                    // it to a surviving row and reloads the side panel.
                    Loading++;
                    GridView.RemoveSelectedRows();
                    CurrentTermIndex = mCurrentTermIndex;
                    LoadTig();
                }
                finally
                {
                    Loading--;
                }
                return true;
            }

            if (c == GridView)
                return true;

            return base.OnControlClicked(c);
        }

        protected override void OnDialogInit(EventArgs e)
        {
            base.OnDialogInit(e);
            // Without a supplied node, a langSet holding one empty tig is created, with an id
            // taken from NewTermsAdded.
            if (Root == null)
            {
                Root = new XmlNodeCreator
                (
                    string.Format("<langSet>"
                    + "<tig id=\"newtid{0}\">"
                    + "<term/>"
                    + "</tig>"
                    + "</langSet>", ++NewTermsAdded)
                ).Node;
            }
            // Without a shared registry, none of the columns, pick lists or data are loaded.
            if (Registry.Shared == null)
            {
                return;
            }

            LoadColumns();

            ClearList(mProjects);
            ClearList(mCustomers);
            ClearList(mSource);
            ClearList(mGeography);

            // The Source and Geography lists offer the distinct non-empty values already used by
            // terms, while Projects and Customers come from their own tables.
            var projsWithSources = from t in DataContext.Terms
                                   where t.Source != null && t.Source != string.Empty
                                   select t.Source;

            var projsWithGeography = from t in DataContext.Terms
                                     where t.Geography != null && t.Geography != string.Empty
                                     select t.Geography;

            InitPickList(mProjects, DataContext.Projects, p => p.Name, p => p.Name);
            InitPickList(mCustomers, DataContext.Customers, p => p.Name, p => p.Name);
            InitPickList(mSource, projsWithSources.Distinct(), s => s, s => s);
            InitPickList(mGeography, projsWithGeography.Distinct(), s => s, s => s);

            // LoadData runs after LoadColumns because LoadNode addresses cells by the column names
            // LoadColumns creates.
            LoadData();
        }

        protected override void OnDialogVisible(EventArgs e)
        {
            base.OnDialogVisible(e);
        }

        protected override void OnUpdateUI(Control c)
        {
            // At least two rows are required, so the last term can never be removed.
            mRemove.Enabled = mTigs.SelectedRows.Count > 0 && mTigs.RowCount > 1;
            
            base.OnUpdateUI(c);
        }

        protected override void OnValidateInput(CancelEventArgs e)
        {
            // The language is checked first. If it is missing, the context check does not run and
            // no second error is shown.
            if (!ValidateNonEmpty(mLanguages, "Language"))
            {
                e.Cancel = true;
                return;
            }
            if (!ValidateContextsContainTerms())
            {
                e.Cancel = true;
                return;
            }
            base.OnValidateInput(e);
        }

        protected override void OnAcceptInput(EventArgs e)
        {
            Root.SetTbxDefinition(GetControlString(mDefinition));
            var lang = GetControl(mLanguages);
            // If the control returns text rather than an XmlLanguage, it is resolved to the first
            // language whose Code equals the text or whose Language name starts with it. It
            // becomes null when nothing matches.
            if (lang is string)
            {
                lang = (from XmlLanguage xl in XmlLanguageManager.Shared 
                        select new { xl, sl = lang as string }).Where(c => c.xl.Code == c.sl || c.xl.Language.StartsWith(c.sl)).Select(c => c.xl).FirstOrDefault();
            }
            Root.SetTbxLanguage(lang as XmlLanguage);
            // The current row is saved together with its side-panel fields. The loop saves the
            // remaining rows from their cells only and skips the current index so that row is not
            // written twice.
            SaveTig();  // for the one that's probably on the screen, row index should be available
            foreach (DataGridViewRow row in mTigs.Rows)
            {
                if (row.Index != CurrentTermIndex)
                {
                    SaveTig(row);
                }
            }

            base.OnAcceptInput(e);
        }

        #endregion

        /// <summary>
        /// These handlers only write to the console. Attaching any DataError handler also stops
        /// DataGridView from showing its default error dialog.
        /// </summary>
        private void OnDoubleClick(object sender, EventArgs e) { Console.WriteLine(sender.ToString()); Console.WriteLine(e.ToString()); }
        private void OnDataError(object sender, EventArgs e) { Console.WriteLine(sender.ToString()); Console.WriteLine(e.ToString()); }

        /// <summary>
        /// Clears the column's items, adds a blank choice first, then adds one DialogItem per
        /// option sorted by code. The cells show the item's Label and store its Value.
        /// </summary>
        private void InitComboBoxColumn<T, TKey>(DataGridViewComboBoxColumn column, IEnumerable<T> options, Func<T, TKey> code, Func<T, string> label)
            where T : class
        {
            column.Items.Clear();
            column.Items.Add(new DialogItem(string.Empty, string.Empty));
            column.DisplayMember = "Label";
            column.ValueMember = "Value";
            IEnumerable<DialogItem> list
                = from item in options.AsQueryable().OrderBy(code)
                  select new DialogItem(code(item), label(item));
            foreach (var item in list)
            {
                column.Items.Add(item);
            }
        }

        /// <summary>
        /// Fills a combo box with a blank entry followed by the options sorted by code, then
        /// selects the blank entry.
        /// </summary>
        private void InitPickList<T, TKey>(ComboBox c, IEnumerable<T> table, Func<T, TKey> code, Func<T, string> label)
            where T : class
        {
            AddList(c, string.Empty);
            IEnumerable<DialogItem> list
                = from item in table.AsQueryable().OrderBy(code)
                  select new DialogItem(code(item), label(item));
            AddList(c, list.ToArray(), false);
            c.SelectedIndex = 0;
        }

        /// <summary>
        /// Appends a tig to Root with a new process-wide id, empty term text and the current time
        /// as its creation date. It then adds a row for it, makes that row current and loads the
        /// side panel.
        /// </summary>
        private void MakeFreshTerm()
        {
            XmlNode tig = XmlNodeWrapper.AddChild(Root, "tig");
            tig.SetID("newtid" + ++NewTermsAdded);
            tig.SetTbxTermText(string.Empty);
            tig.SetTbxCreationDate(DateTime.Now);
            CurrentTermIndex = AddRow(tig);
            LoadTig();
        }

        /// <summary>
        /// Adding a row can change the selection, so Loading is raised until the row is filled.
        /// Returns the new row's index.
        /// </summary>
        private int AddRow(XmlNode tig)
        {
            try
            {
                Loading++;
                int users = GridView.Rows.Add();
                DataGridViewRow row = GridView.Rows[users];
                LoadNode(row, tig);
                return users;
            }
            finally
            {
                Loading--;
            }
        }

        protected virtual void LoadData()
        {
            try
            {
                Loading++;
                var defs = Root.GetTbxDefinition();
                // The definition is copied only when the "Definition" key is present. Otherwise
                // the text box keeps its value.
                if (defs.ContainsKey("Definition"))
                {
                    SetControl(mDefinition, defs["Definition"]);
                }
                var lang = Root.GetTbxLanguage();
                if (lang != null)
                {
                    SetControl(mLanguages, lang.Code);
                }
                else
                {
                    // Clears the language selection when Root has no language.
                    SetControl(mLanguages, null);
                }
                // Rows are rebuilt from Root's tig children in document order, and the first row
                // becomes current when any exist.
                GridView.Rows.Clear();
                XmlNodeList list = XmlNodeWrapper.LookupChildren(Root, "tig");
                foreach (XmlNode tig in list)
                {
                    AddRow(tig);
                }
                if (TermCount > 0)
                {
                    CurrentTermIndex = 0;
                }
                LoadTig();
            }
            finally
            {
                Loading--;
            }
        }

        private void LoadNode(DataGridViewRow row, XmlNode tig)
        {
            // The Tag link ties the row to its node. SaveTig(row), CurrentTermIndex and Remove all
            // rely on it.
            row.Tag = tig;
            SetCell(row.Cells["Phrase"], tig.GetTbxTermText());
            SetDialogItemCell(row.Cells["Gender"], tig.GetTbxGender());
            SetDialogItemCell(row.Cells["Usage"], tig.GetTbxUsage());
            SetDialogItemCell(row.Cells["TermType"], tig.GetTbxTermType());
            SetDialogItemCell(row.Cells["PartOfSpeech"], tig.GetTbxPartOfSpeech());
            SetDialogItemCell(row.Cells["Location"], tig.GetTbxLocation());
        }

        /// <summary>
        /// Rebuilds the grid's columns from scratch. Column names here must match the names
        /// LoadNode and SaveTig use for cells.
        /// </summary>
        private void LoadColumns()
        {
            GridView.Rows.Clear();
            GridView.Columns.Clear();
            // Users cannot add rows directly, so every row is created through MakeFreshTerm or
            // LoadData and always has a tig node in its Tag.
            GridView.AllowUserToAddRows = false;
            GridView.AllowUserToDeleteRows = true;
            GridView.AllowUserToResizeColumns = false;
            GridView.AllowUserToOrderColumns = true;
            GridView.BorderStyle = BorderStyle.Fixed3D;
            GridView.MultiSelect = false;
            GridView.RowHeadersVisible = false;
            GridView.BackgroundColor = Color.White;
            // Setting the grid color equal to the background hides the cell grid lines.
            GridView.GridColor = GridView.BackgroundColor;
            GridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            GridView.RowHeaderMouseDoubleClick += OnDoubleClick;
            GridView.CellDoubleClick += OnDoubleClick;
            GridView.DataError += OnDataError;
            GridView.AddStandardTextColumn("Phrase", "Phrase", false);
            DataGridViewComboBoxColumn gender = GridView.AddStandardComboBoxColumn("Gender", "Gender", false, false);
            InitComboBoxColumn(gender, DataContext.Genders, g => g.Code, g => g.Name);
            DataGridViewComboBoxColumn pos = GridView.AddStandardComboBoxColumn("PartOfSpeech", "Part of Speech", false, false);
            InitComboBoxColumn(pos, DataContext.PartOfSpeeches, g => g.Code, g => g.Name);
            DataGridViewComboBoxColumn location = GridView.AddStandardComboBoxColumn("Location", "Location", false, false);
            InitComboBoxColumn(location, DataContext.Locations, g => g.Code, g => g.Name);
            DataGridViewComboBoxColumn type = GridView.AddStandardComboBoxColumn("TermType", "Type", false, false);
            InitComboBoxColumn(type, DataContext.TermTypes, g => g.Code, g => g.Name);
            DataGridViewComboBoxColumn usage = GridView.AddStandardComboBoxColumn("Usage", "Usage", false, false);
            InitComboBoxColumn(usage, DataContext.Usages, g => g.Code, g => g.Name);
            GridView.AddFillerColumn();
        }

        #region Windows Form Designer generated code

        private IContainer components;
        private Button mCancel;
        private Button mOK;
        /// <summary>
        /// The term grid, reached through the GridView property.
        /// </summary>
        private CustomDataGridView mTigs;
        private Button mAdd;
        private Button mRemove;
        private Panel mTop;
        private Panel mRight;
        private ComboBox mGeography;
        private ComboBox mSource;
        private Label label15;
        private ComboBox mCustomers;
        private Label label12;
        private ComboBox mProjects;
        private Label label11;
        private Label label10;
        private Panel mLeft;
        private TextBox mContext;
        private Label label5;
        private LanguageComboBox mLanguages;
        private Label label3;
        private TextBox mDefinition;
        private Label label1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout. The Cancel button has CausesValidation off, so clicking it does
        /// not validate the control losing focus.
        /// </summary>
        private void InitializeComponent()
        {
            StringFormat stringFormat1 = new StringFormat();
            mCancel = new Button();
            mOK = new Button();
            mTigs = new CustomDataGridView();
            mAdd = new Button();
            mRemove = new Button();
            mTop = new Panel();
            mRight = new Panel();
            mGeography = new ComboBox();
            mSource = new ComboBox();
            label15 = new Label();
            mCustomers = new ComboBox();
            label12 = new Label();
            mProjects = new ComboBox();
            label11 = new Label();
            label10 = new Label();
            mLeft = new Panel();
            mContext = new TextBox();
            label5 = new Label();
            mLanguages = new LanguageComboBox();
            label3 = new Label();
            mDefinition = new TextBox();
            label1 = new Label();
            ((ISupportInitialize)mTigs).BeginInit();
            mTop.SuspendLayout();
            mRight.SuspendLayout();
            mLeft.SuspendLayout();
            SuspendLayout();
            // 
            // mCancel
            // 
            mCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            mCancel.CausesValidation = false;
            mCancel.DialogResult = DialogResult.Cancel;
            mCancel.Location = new Point(474, 621);
            mCancel.Margin = new Padding(3, 3, 3, 1);
            mCancel.Name = "mCancel";
            mCancel.Size = new Size(79, 23);
            mCancel.TabIndex = 15;
            mCancel.Text = "Cancel";
            // 
            // mOK
            // 
            mOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            mOK.DialogResult = DialogResult.OK;
            mOK.Location = new Point(389, 621);
            mOK.Margin = new Padding(3, 3, 3, 1);
            mOK.Name = "mOK";
            mOK.Size = new Size(79, 23);
            mOK.TabIndex = 14;
            mOK.Text = "OK";
            // 
            // mTigs
            // 
            mTigs.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            mTigs.AutoPatchHeaderCellsWithNonBreakingSpaces = true;
            mTigs.AutoSelectOnRightClick = true;
            mTigs.BackgroundColor = Color.White;
            mTigs.BorderColor = Color.DarkGray;
            mTigs.BorderStyle = BorderStyle.Fixed3D;
            mTigs.DisplayRowIndeces = false;
            mTigs.HandleClipboardCommands = true;
            mTigs.ListValueColumn = null;
            mTigs.Location = new Point(12, 305);
            mTigs.Name = "mTigs";
            mTigs.RemoveRowsOnDelete = false;
            mTigs.RemoveSelectedRowsOnDelete = false;
            stringFormat1.Alignment = StringAlignment.Far;
            stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat1.LineAlignment = StringAlignment.Center;
            stringFormat1.Trimming = StringTrimming.Character;
            mTigs.RowIndexFormat = stringFormat1;
            mTigs.RowIndexFormatRightMargin = 5;
            mTigs.Size = new Size(541, 278);
            mTigs.SupportsFind = false;
            mTigs.SupportsReplace = false;
            mTigs.SyncXml = false;
            mTigs.SyncXmlChild = "Node";
            mTigs.SyncXmlFromChildValues = false;
            mTigs.SyncXmlRoot = "Root";
            mTigs.TabIndex = 56;
            mTigs.WithinInit = false;
            // 
            // mAdd
            // 
            mAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            mAdd.Location = new Point(14, 589);
            mAdd.Margin = new Padding(3, 3, 3, 1);
            mAdd.Name = "mAdd";
            mAdd.Size = new Size(61, 23);
            mAdd.TabIndex = 10;
            mAdd.Text = "Add";
            // 
            // mRemove
            // 
            mRemove.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            mRemove.Location = new Point(81, 589);
            mRemove.Margin = new Padding(3, 3, 3, 1);
            mRemove.Name = "mRemove";
            mRemove.Size = new Size(61, 23);
            mRemove.TabIndex = 11;
            mRemove.Text = "Remove";
            // 
            // mTop
            // 
            mTop.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            mTop.Controls.Add(mRight);
            mTop.Controls.Add(mLeft);
            mTop.Location = new Point(12, 12);
            mTop.Name = "mTop";
            mTop.Size = new Size(541, 287);
            mTop.TabIndex = 67;
            // 
            // mRight
            // 
            mRight.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            mRight.Controls.Add(mGeography);
            mRight.Controls.Add(mSource);
            mRight.Controls.Add(label15);
            mRight.Controls.Add(mCustomers);
            mRight.Controls.Add(label12);
            mRight.Controls.Add(mProjects);
            mRight.Controls.Add(label11);
            mRight.Controls.Add(label10);
            mRight.Location = new Point(269, 9);
            mRight.Name = "mRight";
            mRight.Size = new Size(262, 264);
            mRight.TabIndex = 67;
            // 
            // mGeography
            // 
            mGeography.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            mGeography.Location = new Point(3, 231);
            mGeography.Name = "mGeography";
            mGeography.Size = new Size(256, 20);
            mGeography.TabIndex = 68;
            // 
            // mSource
            // 
            mSource.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            mSource.Location = new Point(3, 160);
            mSource.Name = "mSource";
            mSource.Size = new Size(256, 20);
            mSource.TabIndex = 67;
            // 
            // label15
            // 
            label15.AutoSize = true;
            label15.Location = new Point(3, 135);
            label15.Name = "label15";
            label15.Size = new Size(71, 13);
            label15.TabIndex = 72;
            label15.Text = "Term Source:";
            // 
            // mCustomers
            // 
            mCustomers.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            mCustomers.FormattingEnabled = true;
            mCustomers.Location = new Point(4, 36);
            mCustomers.Name = "mCustomers";
            mCustomers.Size = new Size(255, 21);
            mCustomers.TabIndex = 65;
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Location = new Point(3, 11);
            label12.Name = "label12";
            label12.Size = new Size(54, 13);
            label12.TabIndex = 71;
            label12.Text = "Customer:";
            // 
            // mProjects
            // 
            mProjects.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            mProjects.FormattingEnabled = true;
            mProjects.Location = new Point(3, 92);
            mProjects.Name = "mProjects";
            mProjects.Size = new Size(256, 21);
            mProjects.TabIndex = 66;
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Location = new Point(3, 67);
            label11.Name = "label11";
            label11.Size = new Size(43, 13);
            label11.TabIndex = 70;
            label11.Text = "Project:";
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Location = new Point(2, 206);
            label10.Name = "label10";
            label10.Size = new Size(107, 13);
            label10.TabIndex = 69;
            label10.Text = "Geographical Usage:";
            // 
            // mLeft
            // 
            mLeft.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            mLeft.Controls.Add(mContext);
            mLeft.Controls.Add(label5);
            mLeft.Controls.Add(mLanguages);
            mLeft.Controls.Add(label3);
            mLeft.Controls.Add(mDefinition);
            mLeft.Controls.Add(label1);
            mLeft.Location = new Point(3, 9);
            mLeft.Name = "mLeft";
            mLeft.Size = new Size(262, 264);
            mLeft.TabIndex = 66;
            // 
            // mContext
            // 
            mContext.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            mContext.Location = new Point(5, 187);
            mContext.Multiline = true;
            mContext.Name = "mContext";
            mContext.ScrollBars = ScrollBars.Vertical;
            mContext.Size = new Size(248, 65);
            mContext.TabIndex = 21;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new Point(2, 160);
            label5.Name = "label5";
            label5.Size = new Size(95, 13);
            label5.TabIndex = 24;
            label5.Text = "Context Sentence:";
            // 
            // mLanguages
            // 
            mLanguages.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            mLanguages.DisplayMember = "Label";
            mLanguages.DropDownStyle = ComboBoxStyle.DropDownList;
            mLanguages.FormattingEnabled = true;
            mLanguages.Location = new Point(5, 36);
            mLanguages.Name = "mLanguages";
            mLanguages.Size = new Size(247, 21);
            mLanguages.TabIndex = 19;
            mLanguages.ValueMember = "Value";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(5, 9);
            label3.Name = "label3";
            label3.Size = new Size(58, 13);
            label3.TabIndex = 23;
            label3.Text = "Language:";
            // 
            // mDefinition
            // 
            mDefinition.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            mDefinition.Location = new Point(5, 92);
            mDefinition.Multiline = true;
            mDefinition.Name = "mDefinition";
            mDefinition.ScrollBars = ScrollBars.Vertical;
            mDefinition.Size = new Size(247, 58);
            mDefinition.TabIndex = 20;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(5, 65);
            label1.Name = "label1";
            label1.Size = new Size(102, 13);
            label1.TabIndex = 22;
            label1.Text = "Localized Definition:";
            // 
            // EditLanguageSetDialog
            // 
            AcceptButton = mOK;
            CancelButton = mCancel;
            ClientSize = new Size(566, 654);
            Controls.Add(mTop);
            Controls.Add(mRemove);
            Controls.Add(mAdd);
            Controls.Add(mTigs);
            Controls.Add(mOK);
            Controls.Add(mCancel);
            MinimizeBox = false;
            MinimumSize = new Size(480, 500);
            Name = "EditLanguageSetDialog";
            SizeGripStyle = SizeGripStyle.Show;
            Text = "Language Set";
            ((ISupportInitialize)mTigs).EndInit();
            mTop.ResumeLayout(false);
            mRight.ResumeLayout(false);
            mRight.PerformLayout();
            mLeft.ResumeLayout(false);
            mLeft.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
    }
}
