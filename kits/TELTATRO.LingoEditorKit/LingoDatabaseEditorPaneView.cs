/*
 * Shows a translation-memory table of translation units inside a Windows Forms pane and routes
 * edits to it through editor operations. Original and NewTranslation read and write column 0 and
 * column 1 of the table's first selected row. The constructor builds the table with the two change
 * handlers below. Each handler records the pre-edit value in a property change, runs the
 * operation, then stores the new value and calls InsertTranslation(false). Init must run before
 * those handlers fire, because they use Editor to start operations.
 */
using System.Windows.Forms.Integration;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.LingoControlsKit;
using TELTATRO.LingoTranslationMemoryInterfaceKit;
using TELTATRO.TextUtilitiesKit;
using TELTATRO.XmlKit;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Action = System.Action;

namespace TELTATRO.LingoEditorKit
{
    public partial class LingoDatabaseEditorPaneView : BaseLingoEditorPaneView
    {
        private string mSourceLanguage;
        private string mTargetLanguage;
        private BaseLingoGVPaneView mSegmentTable;
        /// <summary>
        /// The setter silently ignores anything that is not a LingoTMPaneView, so the current table
        /// stays in place.
        /// </summary>
        public override BaseLingoGVPaneView SegmentTable
        {
            get => mSegmentTable;
            protected set
            {
                if (value is LingoTMPaneView pane)
                    mSegmentTable = pane;
            }
        }
        internal override string SourceLanguage
        {
            get => mSourceLanguage;
            set
            {
                if (mSourceLanguage == value)
                    return;

                mSourceLanguage = value;
            }
        }
        internal override string TargetLanguage
        {
            get => mTargetLanguage;
            set
            {
                if (mTargetLanguage == value)
                    return;

                mTargetLanguage = value;
            }
        }
        private ITokenizedString mOriginal;
        /// <summary>
        /// The getter returns TokenizedString.Empty when there is no selection, the table is empty,
        /// the index is past the end, or the cell is null. The setter has no range check, so it
        /// needs a valid selected row.
        /// </summary>
        public override ITokenizedString Original
        {
            get
            {
                if (SegmentTable.FirstSelectedRowIndex <= -1 || SegmentTable.TranslationUnits.Count == 0
                    || SegmentTable.FirstSelectedRowIndex >= SegmentTable.TranslationUnits.Count)
                    return TokenizedString.Empty;

                mOriginal = SegmentTable.TranslationUnits[SegmentTable.FirstSelectedRowIndex][0].TokenizedString;
                if (mOriginal == null)
                    return TokenizedString.Empty;

                return mOriginal;
            }
            set
            {
                if (mOriginal != null && mOriginal.Equals(value))
                    return;

                SegmentTable.TranslationUnits[SegmentTable.FirstSelectedRowIndex][0].TokenizedString = mOriginal = value;
            }
        }
        public override ITokenizedString NewTranslation
        {
            get
            {
                if (SegmentTable.FirstSelectedRowIndex == -1 || SegmentTable.TranslationUnits.Count == 0
                    || SegmentTable.FirstSelectedRowIndex >= SegmentTable.TranslationUnits.Count)
                    return TokenizedString.Empty;
                if (SegmentTable.FirstSelectedRowIndex >= SegmentTable.TranslationUnits.Count)
                    return SegmentTable.TranslationUnits[0][1].TokenizedString;

                return SegmentTable.TranslationUnits[SegmentTable.FirstSelectedRowIndex][1].TokenizedString;
            }
            set
            {
                // Unlike the getter, this indexes the selected row without checking, so a valid
                // selection is required. It skips the write when the cell already equals the new
                // value.
                if (SegmentTable.TranslationUnits[SegmentTable.FirstSelectedRowIndex][1].TokenizedString.Equals(value))
                    return;

                SegmentTable.TranslationUnits[SegmentTable.FirstSelectedRowIndex][1].TokenizedString = value;
            }
        }
        protected override OverwriteMode UploadSetting => OverwriteMode.Always;
        /// <summary>
        /// The table must exist before InitializeComponent, which makes it the ElementHost's child.
        /// Both languages default to en-US.
        /// </summary>
        public LingoDatabaseEditorPaneView()
        {
            mSegmentTable = new LingoTMPaneView(SourceSegmentEditor_TokenizedStringChanged,
                TargetSegmentEditor_TokenizedStringChanged, null);
            InitializeComponent();
            this.mSourceLanguage = "en-US";
            this.mTargetLanguage = "en-US";
        }
        protected override void BuildContextMenu(ContextMenuStrip ms)
        {
            base.BuildContextMenu(ms);
        }
        public override IResponder GetFirstResponder()
        {
            return this;
        }
        public override void Init(LingoEditor ed)
        {
            Editor = ed;
            // Layout is resumed in finally, so an exception during the language lookups cannot
            // leave layout suspended.
            try
            {
                SuspendLayout();
                _ = XmlLanguageManager.Shared[SourceLanguage];
                _ = XmlLanguageManager.Shared[TargetLanguage];
            }
            finally
            {
                ResumeLayout();
            }

        }
        /// <summary>
        /// Skips events that are already handled. For selected row 3, the path is (row, 3,
        /// attribute, Source). The bag takes the value read before the edit, and the new value is
        /// stored only after the operation runs.
        /// </summary>
        protected virtual void SourceSegmentEditor_TokenizedStringChanged(object sender, TokenizedStringChangedArgs e)
        {
            if (e.Handled)
                return;

            var path = new DialogPropertyPath("row", this.SegmentTable.FirstSelectedRowIndex, "attribute", "Source");
            Operation operation = Editor.StartOperation("Set Translation");
            PropertyBag bag = new PropertyBag();
            bag[path] = this.Original;
            PropertyChange change = new PropertyChange(Editor, bag);
            operation.AddChange(change);
            operation.TryRunWithUI();
            Original = e.NewValue;
            this.InsertTranslation(false);
            e.Handled = true;
        }
        /// <summary>
        /// Follows the same sequence as the source handler, but the path targets the Translation
        /// attribute and the captured value is the current NewTranslation.
        /// </summary>
        protected virtual void TargetSegmentEditor_TokenizedStringChanged(object sender, TokenizedStringChangedArgs e)
        {
            if (e.Handled)
                return;
            var path = new DialogPropertyPath("row", this.SegmentTable.FirstSelectedRowIndex, "attribute", "Translation");
            Operation operation = Editor.StartOperation("Set Translation");
            PropertyBag bag = new PropertyBag();
            bag[path] = this.NewTranslation;
            PropertyChange change = new PropertyChange(Editor, bag);
            operation.AddChange(change);
            operation.TryRunWithUI();
            NewTranslation = e.NewValue;
            this.InsertTranslation(false);
            e.Handled = true;
        }
        protected override bool OnEditCopySourceCommand(CommandContext cc)
        {
            // During the update pass, the command is enabled only when exactly one row is
            // selected. Otherwise, it sets the first selected row's Translation to the source text
            // through an editor operation.
            if (cc.InUpdate)
            {
                cc.Enabled = SegmentTable.SelectedRows.Count == 1;
                return true;
            }

            SegmentTable.RunSetOperation(SegmentTable.FirstSelectedRowIndex, "Translation", Original, Editor);
            return true;

        }
    }
}
