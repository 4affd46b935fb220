/*
 * Lets the user choose a TBX file and a local destination termbase, then imports the file through
 * a TBXImportController shown in a TbxProgressDialog. LoadSettings fills the termbase list from
 * TermbaseAdminController, and OnDialogVisible preselects an entry. Selecting a termbase in the
 * list sets DestinationTermbase. Validation checks only that the file path is non-empty and
 * well-formed; OnAcceptInput rejects files without TBXFile.Extension before importing. On success
 * the dialog reports the number of concepts and terms added.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using TELTATRO;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;

namespace TELTATRO.LingoTermbaseKit
{
    public class TBXImportDialog
        : Dialog
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox sync_attribute_TBXFile;
        private System.Windows.Forms.Button mPickFile;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button mOK;
        private System.Windows.Forms.Button mCancel;
        private System.Windows.Forms.ComboBox mTermbases;

        /// <summary>
        /// Builds a URL from the termbase combo's display text. Returns null when that text is null
        /// or empty.
        /// </summary>
        IUrl SelectedUrl
        {
            get
            {
                var name = GetControlString(this.mTermbases);
                if(String.IsNullOrEmpty(name))
                    return null;
                return new Url(name);
            }
        }

        public IUrl FileToImport
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                // No extension is forced here, unlike the output path of the export dialog. The
                // extension is checked in OnAcceptInput instead.
                var name = GetControlString(this.sync_attribute_TBXFile);
                return new Url(name);
            }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                SetControl(this.sync_attribute_TBXFile, value.ToFileSystemPath());
            }
        }

        /// <summary>
        /// Must be set before LoadSettings or OnDialogVisible runs, because both use it without a
        /// null check.
        /// </summary>
        public ITermbaseAdminController TermbaseAdminController { get; set; }

        /// <summary>
        /// A caller can set this to preselect a termbase; list selection changes overwrite it.
        /// </summary>
        public Termbase DestinationTermbase { get; set; }

        public TBXImportDialog()
            : base()
        {
            InitializeComponent();

            HelpSystemCSHID = "Import_TBX_File_Dialog";

            SetControlProperty(
                this.sync_attribute_TBXFile,
                ControlProperties.savevalue,
                true);
            SetControlProperty(
                this.sync_attribute_TBXFile,
                ControlProperties.saveitems,
                true);
        }

        public override object GetDefaultValue(Control c)
        {
            return base.GetDefaultValue(c);
        }

        protected override bool OnControlClicked(Control c)
        {
            if(c == this.mPickFile)
            {
                using(OpenFileDialog ofd = new OpenFileDialog())
                {
                    AddFilterExtension(ofd,
                        "TermBase eXchange Files",
                        TBXFile.Extension);
                    ofd.FilterIndex = 0;
                    // RestoreDirectory makes the file dialog put the process's current directory
                    // back after it closes.
                    ofd.RestoreDirectory = true;

                    // The dialog state is stored under "TBXImport" after showing, even when the
                    // user cancels.
                    RestoreFileDialog(ofd, "TBXImport");
                    ofd.Title = "Select TBX file to import:";
                    DialogResult result =
                        ofd.ShowDialog();
                    StoreFileDialog(ofd, "TBXImport");

                    if(result == DialogResult.OK)
                    {
                        SetControl(this.sync_attribute_TBXFile, ofd.FileName);

                        UpdateUI();

                        return true;
                    }
                    // Returns true on cancel as well, so the base class treats the click as
                    // handled.
                    return true;
                }
            }
            else
            {
                return base.OnControlClicked(c);
            }
        }

        protected override void OnAcceptInput(EventArgs e)
        {
            // A file with any other extension is refused. The dialog result becomes Abort and no
            // import runs.
            if(FileToImport.Extension != TBXFile.Extension)
            {
                UA.ReportException("Invalid TBX file selected for import.");
                this.DialogResult = DialogResult.Abort;
                return;
            }

            var controller = new TBXImportController();
            controller.Termbase = this.DestinationTermbase;
            controller.Url = this.FileToImport;

            using(TbxProgressDialog dlg = new TbxProgressDialog())
            {
                dlg.Controller = controller;
                DialogResult dr = dlg.Run(this);
                // On abort or cancel, the dialog ends as Cancel with UserAborted set, and no
                // summary is shown.
                if(dlg.CheckAborted() || dr == DialogResult.Cancel)
                {
                    this.UserAborted = true;
                    this.DialogResult = DialogResult.Cancel;
                    return;
                }
                // An Abort from the progress dialog returns without the summary and without
                // calling base.OnAcceptInput.
                if(dr == DialogResult.Abort)
                {
                    return;
                }
            }

            // The counts are read from the controller after the import has finished.
            string format =
                String.Format(
"Imported {0} Concepts with {1} Terms into Termbase {2} from " +
"TBX-Basic file {3}.",
                controller.NewConceptCount,
                controller.NewTermCount,
                DestinationTermbase.Name,
                FileToImport.ToFileSystemPath());

            this.UA.ConfirmOK(format);

            base.OnAcceptInput(e);
        }

        protected override void OnDialogActivated(EventArgs e)
        {
            base.OnDialogActivated(e);
        }

        protected override void OnDialogInit(EventArgs e)
        {
            base.OnDialogInit(e);
        }

        protected override void OnDialogVisible(EventArgs e)
        {
            // Preselection order: an explicitly set termbase, then the controller's writable
            // termbase, then the first list entry. If the list is empty, DestinationTermbase stays
            // null.
            if(!this.PreviewMode)
            {
                if(null != this.DestinationTermbase)
                {
                    SetControl(this.mTermbases, this.DestinationTermbase);
                }
                else if (null != this.TermbaseAdminController.WritableTermbase)
                {
                    // The as cast yields null when the writable termbase is not a Termbase.
                    DestinationTermbase = this.TermbaseAdminController.WritableTermbase as Termbase;
                    SetControl(this.mTermbases, this.DestinationTermbase);
                }
                else if (this.mTermbases.Items.Count > 0)
                {
                    this.mTermbases.SelectedIndex = 0;
                }
            }

            base.OnDialogVisible(e);
        }

        protected override void OnSelectedIndexChanged(Control c)
        {
            if(c == this.mTermbases)
            {
                this.DestinationTermbase =
                    GetControl(this.mTermbases) as Termbase;
            }
            else base.OnSelectedIndexChanged(c);
        }

        /// <summary>
        /// The OK button is not gated here. An empty file name is caught later by OnValidateInput.
        /// </summary>
        protected override void OnUpdateUI(Control c)
        {
            base.OnUpdateUI(c);
        }

        /// <summary>
        /// Only two checks run: non-empty and path syntax.
        /// </summary>
        protected override void OnValidateInput(
            CancelEventArgs e)
        {
            if(!ValidateNonEmpty(
                this.sync_attribute_TBXFile,
                "TBX-Basic File"))
            {
                e.Cancel = true;
                return;
            }
            if(!ValidatePath(
                this.sync_attribute_TBXFile,
                "TBX-Basic File",
                false))
            {
                e.Cancel = true;
                return;
            }
            base.OnValidateInput(e);
        }

        protected override void LoadSettings()
        {
            base.LoadSettings();

            // The list is cleared first so that reloading settings does not duplicate entries.
            ClearList(mTermbases);

            // Only termbases whose Location is exactly "Local" are offered as destinations.
            var loadcbidata =
                from tb in TermbaseAdminController.Termbases
                // restrict non-sqlserver termbases
                where tb.Location == "Local"
                select new DialogItem(tb as Termbase, tb.Name);
            AddList(mTermbases, loadcbidata.ToArray(), false);
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// mOK is enabled from the start and is the AcceptButton. mCancel closes the dialog with
        /// DialogResult.Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.sync_attribute_TBXFile = new System.Windows.Forms.ComboBox();
            this.mPickFile = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.mOK = new System.Windows.Forms.Button();
            this.mCancel = new System.Windows.Forms.Button();
            this.mTermbases = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(79, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "TBX-Basic File:";
            // 
            // sync_attribute_TBXFile
            // 
            this.sync_attribute_TBXFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.sync_attribute_TBXFile.FormattingEnabled = true;
            this.sync_attribute_TBXFile.Location = new System.Drawing.Point(12, 25);
            this.sync_attribute_TBXFile.Name = "sync_attribute_TBXFile";
            this.sync_attribute_TBXFile.Size = new System.Drawing.Size(406, 21);
            this.sync_attribute_TBXFile.TabIndex = 1;
            this.sync_attribute_TBXFile.Tag = "props:saveItems";
            // 
            // mPickFile
            // 
            this.mPickFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mPickFile.Location = new System.Drawing.Point(424, 25);
            this.mPickFile.Name = "mPickFile";
            this.mPickFile.Size = new System.Drawing.Size(30, 21);
            this.mPickFile.TabIndex = 2;
            this.mPickFile.Text = "...";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 65);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(113, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Destination Termbase:";
            // 
            // mOK
            // 
            this.mOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mOK.Location = new System.Drawing.Point(252, 149);
            this.mOK.Name = "mOK";
            this.mOK.Size = new System.Drawing.Size(98, 23);
            this.mOK.TabIndex = 5;
            this.mOK.Text = "Start Import";
            this.mOK.UseVisualStyleBackColor = true;
            // 
            // mCancel
            // 
            this.mCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancel.Location = new System.Drawing.Point(356, 149);
            this.mCancel.Name = "mCancel";
            this.mCancel.Size = new System.Drawing.Size(98, 23);
            this.mCancel.TabIndex = 6;
            this.mCancel.Text = "Cancel";
            this.mCancel.UseVisualStyleBackColor = true;
            // 
            // mTermbases
            // 
            this.mTermbases.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.mTermbases.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mTermbases.FormattingEnabled = true;
            this.mTermbases.Location = new System.Drawing.Point(12, 81);
            this.mTermbases.Name = "mTermbases";
            this.mTermbases.Size = new System.Drawing.Size(442, 21);
            this.mTermbases.TabIndex = 4;
            // 
            // TBXImportDialog
            // 
            this.AcceptButton = this.mOK;
            this.CancelButton = this.mCancel;
            this.ClientSize = new System.Drawing.Size(466, 184);
            this.Controls.Add(this.mTermbases);
            this.Controls.Add(this.mCancel);
            this.Controls.Add(this.mOK);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.mPickFile);
            this.Controls.Add(this.sync_attribute_TBXFile);
            this.Controls.Add(this.label1);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(482, 220);
            this.Name = "TBXImportDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Tag = "";
            this.Text = "Import TBX-Basic File";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
