/*
 * Lets the user pick the languages of the original and the translated version from every language
 * the shared language manager knows, starting from the languages saved after the last generated
 * project. Leaving forward is refused unless both boxes are set and differ. The captions and
 * messages are protected fields, so a derived page can replace them.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.XmlKit;


namespace TELTATRO.AlignControlsKit
{
	/// <summary>
	/// The wizard page that picks the languages of the original and of the translated version.
	/// </summary>
	public class NewAlignProjectSelectLanguageDialogPage : Dialog
	{
		private System.ComponentModel.IContainer components = null;
		/// <summary>The captions of the two language boxes.</summary>
		protected System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox sync_attribute_SourceLanguage;
		protected System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox sync_attribute_TargetLanguage;

		/// <summary>The wizard's subheading on this page, and the message when the two languages are the same.</summary>
		protected string Subheading = "Select the languages of the original and the translated version...";
		protected string SameLanguagesMessage = "Select two different languages for the original and the translated version.";

		public NewAlignProjectSelectLanguageDialogPage()
		{
			InitializeComponent();
			HelpSystemCSHID = "Start_Alignment_Wizard_Select_Languages_Page";

			DialogItemList languages = new DialogItemList();
			// Languages are ordered by their Language value, each item keyed by its code and shown
			// with its full name; both boxes get the same list.
			foreach (XmlLanguage language in XmlLanguageManager.Shared.OrderBy(l => l.Language))
				languages.Add(new DialogItem(language.Code, XmlLanguageManager.Shared.GetFullName(language.Code)));

			AddList(sync_attribute_SourceLanguage, languages, true);
			AddList(sync_attribute_TargetLanguage, languages, true);
		}

		public override object GetDefaultValue(Control c)
		{
			// Start values come from the settings the generate page writes after a successful
			// project, falling back to "en" and "ja".
			if (c == sync_attribute_SourceLanguage)
				return TELTATRO.CoreKit.Registry.Shared.GetString("DefaultLanguages/SourceLanguage", "en");
			if (c == sync_attribute_TargetLanguage)
				return TELTATRO.CoreKit.Registry.Shared.GetString("DefaultLanguages/TargetLanguage", "ja");
			return base.GetDefaultValue(c);
		}

		protected override void OnDialogActivated(EventArgs e)
		{
			base.OnDialogActivated(e);

			WizardDialog.WizardSubheading = Subheading;
			WizardDialog.SetNextPage("Folder");

			sync_attribute_SourceLanguage.Select();
		}

		protected override void OnValidateInput(System.ComponentModel.CancelEventArgs e)
		{
			// Going back skips the checks but still runs the base validation.
			if (WizardDialog.IsGoingBack)
			{
				base.OnValidateInput(e);
				return;
			}

			string source = GetControlString(sync_attribute_SourceLanguage);
			string target = GetControlString(sync_attribute_TargetLanguage);

			// Codes are compared ignoring case, so "en" and "EN" count as the same; the same
			// message also covers an empty box.
			if (string.IsNullOrEmpty(source) || string.IsNullOrEmpty(target) || source.Equals(target, StringComparison.OrdinalIgnoreCase))
			{
				UA.ReportException(SameLanguagesMessage);
				// An empty source box is marked; in every other failing case, an empty target or
				// equal codes, the target box is.
				ShowValidationError(string.IsNullOrEmpty(source) ? sync_attribute_SourceLanguage : sync_attribute_TargetLanguage);
				e.Cancel = true;
				return;
			}

			base.OnValidateInput(e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.sync_attribute_SourceLanguage = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.sync_attribute_TargetLanguage = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(140, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Language of the original version:";
			// 
			// sync_attribute_SourceLanguage
			// 
			this.sync_attribute_SourceLanguage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.sync_attribute_SourceLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.sync_attribute_SourceLanguage.FormattingEnabled = true;
			this.sync_attribute_SourceLanguage.Location = new System.Drawing.Point(15, 32);
			this.sync_attribute_SourceLanguage.Name = "sync_attribute_SourceLanguage";
			this.sync_attribute_SourceLanguage.Size = new System.Drawing.Size(439, 21);
			this.sync_attribute_SourceLanguage.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 76);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(155, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Language of the translated version:";
			// 
			// sync_attribute_TargetLanguage
			// 
			this.sync_attribute_TargetLanguage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.sync_attribute_TargetLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.sync_attribute_TargetLanguage.FormattingEnabled = true;
			this.sync_attribute_TargetLanguage.Location = new System.Drawing.Point(15, 92);
			this.sync_attribute_TargetLanguage.Name = "sync_attribute_TargetLanguage";
			this.sync_attribute_TargetLanguage.Size = new System.Drawing.Size(439, 21);
			this.sync_attribute_TargetLanguage.TabIndex = 3;
			// 
			// NewAlignProjectSelectLanguageDialogPage
			// 
			this.ClientSize = new System.Drawing.Size(466, 236);
			this.Controls.Add(this.sync_attribute_TargetLanguage);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.sync_attribute_SourceLanguage);
			this.Controls.Add(this.label1);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(434, 176);
			this.Name = "NewAlignProjectSelectLanguageDialogPage";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "Languages";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
