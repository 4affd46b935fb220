/*
 * Lets the user pick a local termbase and a target TBX file, then exports that termbase through a
 * TBXExportController shown in a TbxProgressDialog. LoadSettings fills the termbase list from
 * TermbaseAdminController, and OnDialogVisible preselects an entry. Selecting a termbase in the
 * list sets TermbaseToExport. OnUpdateUI enables Start Export only when a termbase and a file name
 * are both present. OnValidateInput checks the path, creates a missing folder and asks before
 * overwriting. OnAcceptInput then runs the export and reports the concept and term counts.
 */
using System;
using System.Data;
using System.IO;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using TELTATRO;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;

namespace TELTATRO.LingoTermbaseKit
{
    public class TBXExportDialog
        : Dialog
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox sync_attribute_TBXFile;
        private System.Windows.Forms.Button mPickFolder;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button mOK;
        private System.Windows.Forms.Button mCancel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox mTermbases;

        /// <summary>
        /// Only code outside this class can assign this. It must be set before LoadSettings or
        /// OnDialogVisible runs, because both use it without a null check.
        /// </summary>
        public ITermbaseAdminController TermbaseAdminController { private get; set; }

        /// <summary>
        /// A caller can set this to preselect a termbase. It is replaced whenever the list
        /// selection changes, and by the writable-termbase fallback in OnDialogVisible.
        /// </summary>
        public Termbase TermbaseToExport { get; set; }

        public IUrl OutputFile
        {
            get
            {
                // The combo text is read on every access, so the value always reflects what is
                // typed now. ToExtension makes the returned URL carry TBXFile.Extension even when
                // the user typed the name without it.
                var name = GetControlString(this.sync_attribute_TBXFile);
                return new Url(name)
                    .ToExtension(TBXFile.Extension);
            }
            set
            {
                // A null assignment is ignored and leaves the combo text unchanged.
                if(null != value)
                {
                    SetControl(this.sync_attribute_TBXFile,
                        value.ToFileSystemPath());
                }
            }
        }

        public TBXExportDialog()
            : base()
        {
            InitializeComponent();

            HelpSystemCSHID = "Export_to_TBX_Dialog";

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
            if(c == this.mPickFolder)
            {
                using(SaveFileDialog sfd = new SaveFileDialog())
                {
                    sfd.Title = "Choose file to export to:";
                    sfd.AddExtension = true;
                    sfd.DefaultExt = TBXFile.Extension;
                    AddFilterExtension(sfd,
                        "TermBase eXchange Files",
                        TBXFile.Extension);

                    // Restore runs before showing and Store runs after, whatever the result. The
                    // dialog state under "TBXExport" is therefore saved even when the user
                    // cancels.
                    RestoreNamedFileDialog(sfd, "TBXExport");
                    DialogResult result =
                        sfd.ShowDialog(this);
                    StoreNamedFileDialog(sfd, "TBXExport");

                    if(result == DialogResult.OK)
                    {
                        SetControl(sync_attribute_TBXFile, sfd.FileName);

                        // Re-runs OnUpdateUI so that Start Export can become enabled now that the
                        // file text is filled in.
                        UpdateUI();

                        return true;
                    }
                    // Returning true on cancel as well tells the base class the click was handled.
                    return true;
                }
            }
            else
            {
                return base.OnControlClicked(c);
            }
        }

        /// <summary>
        /// Builds the controller from the current selection and output path and runs it modally
        /// inside the progress dialog.
        /// </summary>
        protected override void OnAcceptInput(EventArgs e)
        {
            var controller = new TBXExportController();

            controller.Termbase = this.TermbaseToExport;
            controller.Url = this.OutputFile;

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
            }

            // The counts are read from the controller after the run has finished.
            string format =
                String.Format(
"Exported {0} Concepts with {1} Terms from Termbase {2} into " +
"TBX-Basic file {3}.",
                controller.NewConceptCount,
                controller.NewTermCount,
                TermbaseToExport.Name,
                OutputFile.ToFileSystemPath());

            this.UA.ConfirmOK(format);

            base.OnAcceptInput(e);
        }

        protected override void OnDialogActivated(EventArgs e)
        {
            base.OnDialogActivated(e);

            // Puts keyboard focus in the file combo whenever the dialog is activated.
            this.sync_attribute_TBXFile.Select();
        }

        protected override void OnDialogInit(EventArgs e)
        {
            base.OnDialogInit(e);
        }

        protected override void OnDialogVisible(EventArgs e)
        {
            // Preselection order: an explicitly set termbase, then the controller's writable
            // termbase, then the first list entry. If the list is empty, TermbaseToExport stays
            // null and OnUpdateUI keeps the OK button disabled.
            if(!PreviewMode)
            {
                if(null != TermbaseToExport)
                {
                    SetControl(mTermbases, TermbaseToExport);
                }
                else if (null != TermbaseAdminController.WritableTermbase)
                {
                    // The as cast yields null when the writable termbase is not a Termbase.
                    TermbaseToExport = TermbaseAdminController.WritableTermbase as Termbase;
                    SetControl(mTermbases, TermbaseToExport);
                }
                else if (mTermbases.Items.Count > 0)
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
                // An item that is not a Termbase gives null here, which disables the OK button.
                this.TermbaseToExport =
                    GetControl(this.mTermbases) as Termbase;
            }
            else base.OnSelectedIndexChanged(c);
        }

        protected override void OnUpdateUI(Control c)
        {
            // mOK starts disabled in InitializeComponent; this is the only place shown that
            // enables it.
            EnableOkButton(
                TermbaseToExport != null &&
                !String.IsNullOrEmpty(
                GetControlString(this.sync_attribute_TBXFile)));

            base.OnUpdateUI(c);
        }

        /// <summary>
        /// The checks run in this order: non-empty, path syntax, absolute path, folder creation,
        /// non-empty base name, overwrite prompt. The first failure sets Cancel and stops.
        /// </summary>
        protected override void OnValidateInput(CancelEventArgs e)
        {
            if(!ValidateNonEmpty(this.sync_attribute_TBXFile,
                "TBX filename"))
            {
                e.Cancel = true;
                return;
            }
            if(!ValidatePath(this.sync_attribute_TBXFile,
                "TBX filename", false))
            {
                e.Cancel = true;
                return;
            }
            if(!ValidateAbsolutePath(this.sync_attribute_TBXFile,
                "TBX filename", false))
            {
                e.Cancel = true;
                return;
            }
            try
            {
                // The folder is created during validation, before the overwrite prompt. A declined
                // overwrite or a cancelled export therefore still leaves the new folder behind.
                var folder = this.OutputFile.ToFolder();
                if(!folder.DoesDirectoryExist())
                {
                    FileSystem.Shared.CreateDirectory(folder);
                }
            }
            catch(Exception exc)
            {
                this.UA.Format(
                    "{0} is not a valid filename." + Environment.NewLine +
                    exc.Message, this.GetControlString(
                    this.sync_attribute_TBXFile));
                this.UA.ReportException();
                e.Cancel = true;
                return;
            }
            // The name part of OutputFile must still be non-empty after ToExtension.
            if(String.IsNullOrEmpty(OutputFile.NameWithoutExtension))
            {
                this.UA.Format("{0} is not a valid filename.",
                    this.GetControlString(this.sync_attribute_TBXFile));
                this.UA.ReportException();
                e.Cancel = true;
                return;
            }
            // This branch returns before base.OnValidateInput whether or not the user agrees to
            // overwrite.
            if(OutputFile.DoesFileExist())
            {
                this.UA.Format(
                    "There is already a TBX file named {0}." +
                    Environment.NewLine +
                    "Do you want to overwrite it?",
                    OutputFile.NameWithoutExtension);
                bool yn = UA.ConfirmYesNo();
                if(yn == false)
                {
                    // Declining the overwrite marks the file combo as the field in error and keeps
                    // the dialog open.
                    ShowValidationError(this.sync_attribute_TBXFile);
                    e.Cancel = true;
                }
                return;
            }
            base.OnValidateInput(e);
        }

        protected override void LoadSettings()
        {
            base.LoadSettings();

            // The list is cleared first so that reloading settings does not duplicate entries.
            ClearList(this.mTermbases);

            // Only termbases whose Location is exactly "Local" are offered. The as cast yields a
            // null value for items that are not Termbase instances.
            var loadcbidata =
                from tb in TermbaseAdminController.Termbases
                // restrict non-sqlserver termbases
                where tb.Location == "Local"
                select new DialogItem(tb as Termbase, tb.Name);
            AddList(this.mTermbases, loadcbidata.ToArray(), false);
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
        /// mOK is the AcceptButton and starts disabled. mCancel is the CancelButton and closes the
        /// dialog with DialogResult.Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.sync_attribute_TBXFile = new System.Windows.Forms.ComboBox();
            this.mPickFolder = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.mOK = new System.Windows.Forms.Button();
            this.mCancel = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.mTermbases = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // sync_attribute_TBXFile
            // 
            this.sync_attribute_TBXFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.sync_attribute_TBXFile.FormattingEnabled = true;
            this.sync_attribute_TBXFile.Location = new System.Drawing.Point(12, 81);
            this.sync_attribute_TBXFile.Name = "sync_attribute_TBXFile";
            this.sync_attribute_TBXFile.Size = new System.Drawing.Size(405, 21);
            this.sync_attribute_TBXFile.TabIndex = 3;
            this.sync_attribute_TBXFile.Tag = "props:saveItems";
            // 
            // mPickFolder
            // 
            this.mPickFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mPickFolder.Location = new System.Drawing.Point(423, 81);
            this.mPickFolder.Name = "mPickFolder";
            this.mPickFolder.Size = new System.Drawing.Size(31, 21);
            this.mPickFolder.TabIndex = 4;
            this.mPickFolder.Text = "...";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(101, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Termbase to export:";
            // 
            // mOK
            // 
            this.mOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mOK.Enabled = false;
            this.mOK.Location = new System.Drawing.Point(252, 157);
            this.mOK.Name = "mOK";
            this.mOK.Size = new System.Drawing.Size(98, 23);
            this.mOK.TabIndex = 5;
            this.mOK.Text = "Start Export";
            this.mOK.UseVisualStyleBackColor = true;
            // 
            // mCancel
            // 
            this.mCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancel.Location = new System.Drawing.Point(356, 157);
            this.mCancel.Name = "mCancel";
            this.mCancel.Size = new System.Drawing.Size(98, 23);
            this.mCancel.TabIndex = 6;
            this.mCancel.Text = "Cancel";
            this.mCancel.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 65);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(50, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "TBX File:";
            // 
            // mTermbases
            // 
            this.mTermbases.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.mTermbases.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mTermbases.FormattingEnabled = true;
            this.mTermbases.Location = new System.Drawing.Point(12, 25);
            this.mTermbases.Name = "mTermbases";
            this.mTermbases.Size = new System.Drawing.Size(442, 21);
            this.mTermbases.TabIndex = 1;
            this.mTermbases.Tag = "";
            // 
            // TBXExportDialog
            // 
            this.AcceptButton = this.mOK;
            this.CancelButton = this.mCancel;
            this.ClientSize = new System.Drawing.Size(466, 192);
            this.Controls.Add(this.mTermbases);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.mCancel);
            this.Controls.Add(this.mOK);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.mPickFolder);
            this.Controls.Add(this.sync_attribute_TBXFile);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(482, 220);
            this.Name = "TBXExportDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Export to TBX";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
