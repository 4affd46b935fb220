/*
 * Displays a dialog page with a label and a list box for choosing a translation status. When the
 * dialog initializes, the list is cleared, given an as-is entry and then filled from the static
 * key and label pairs in their declared order. Setting the control's value selects the item whose
 * text matches it exactly. Most other overrides simply forward to the base dialog.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;


namespace TELTATRO.LingoProjectUserInterfaceKit
{

    public class TranslationPropertiesDialogPage : Dialog
    {
        private IContainer components;

        private Label label2;

        private ListBox sync_prop_translationStatus;

        /// <summary>
        /// Built with yield, so each enumeration produces the same six key and label pairs in this
        /// fixed order.
        /// </summary>
        public static IEnumerable<KeyValuePair<string, string>> TranslationProperties
        {
            get
            {
                yield return new KeyValuePair<string, string>("$default$", ("Untranslated"));
                yield return new KeyValuePair<string, string>("in-progress", ("In Progress"));
                yield return new KeyValuePair<string, string>("completed", ("Completed"));
                yield return new KeyValuePair<string, string>("reviewed", ("Reviewed"));
                yield return new KeyValuePair<string, string>("approved", ("Approved"));
                yield return new KeyValuePair<string, string>("bundled", ("Sent for Translation"));
            }
        }

        public TranslationPropertiesDialogPage()
        {
            this.InitializeComponent();
        }

        protected override void OnAcceptInput(System.EventArgs e)
        {
            base.OnAcceptInput(e);
        }

        protected override void OnDialogInit(System.EventArgs e)
        {
            base.OnDialogInit(e);
            // The list is cleared before entries are added, and the as-is entry is added before
            // the six statuses.
            base.ClearList(this.sync_prop_translationStatus);
            base.AddAsIsList(this.sync_prop_translationStatus);
            foreach (KeyValuePair<string, string> current in TranslationPropertiesDialogPage.TranslationProperties)
            {
                base.AddList(this.sync_prop_translationStatus, current.Key, current.Value);
            }

            var previewMode = base.PreviewMode;
        }

        protected override void OnDialogVisible(System.EventArgs e)
        {
            base.OnDialogVisible(e);
        }

        protected override void OnSetPath(PropertyPath path, object val)
        {
            base.OnSetPath(path, val);
        }

        protected override void OnValidateInput(System.ComponentModel.CancelEventArgs e)
        {
            base.OnValidateInput(e);
        }

        protected override bool OnControlClicked(Control c)
        {
            return base.OnControlClicked(c);
        }

        protected override void OnSelectedIndexChanged(Control c)
        {
            base.OnSelectedIndexChanged(c);
        }

        protected override void OnUpdateUI(Control c)
        {
            base.OnUpdateUI(c);
        }

        protected override void OnValueChanged(Control c)
        {
            base.OnValueChanged(c);
        }

        public override object GetControl1(Control c)
        {
            return base.GetControl1(c);
        }

        public override void SetControl1(Control c, object val)
        {
            // Matching is exact and case-insensitive against item text; with no match this returns
            // ListBox.NoMatches (-1), and assigning that clears the selection. val must not be
            // null, because ToString is called on it.
            int index = this.sync_prop_translationStatus.FindStringExact(val.ToString());
            this.sync_prop_translationStatus.SelectedIndex = index;

        }

        /// <summary>
        /// The designer container is released only on an explicit dispose, before the base dialog
        /// disposes itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while sizes and positions are set, then resumed and performed once.
        /// </summary>
        private void InitializeComponent()
        {
            this.label2 = new Label();
            this.sync_prop_translationStatus = new ListBox();
            base.SuspendLayout();
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(95, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Translation Status:";

            this.sync_prop_translationStatus.FormattingEnabled = true;
            this.sync_prop_translationStatus.Location = new System.Drawing.Point(15, 25);
            this.sync_prop_translationStatus.Name = "sync_prop_translationStatus";
            this.sync_prop_translationStatus.Size = new System.Drawing.Size(252, 95);
            this.sync_prop_translationStatus.TabIndex = 3;
            
            base.ClientSize = new System.Drawing.Size(450, 280);
            base.Controls.Add(this.sync_prop_translationStatus);
            base.Controls.Add(this.label2);
            base.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(298, 169);
            base.Name = "TranslationPropertiesDialogPage";
            base.SizeGripStyle = SizeGripStyle.Show;
            this.Text = ("Translation Properties");
            base.ResumeLayout(false);
            base.PerformLayout();
        }

    }

}
