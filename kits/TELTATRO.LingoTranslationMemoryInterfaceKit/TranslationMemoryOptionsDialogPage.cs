/*
 * Shows and saves the translation memory settings: thresholds, overwrite mode and copy-source flag
 * under TM/ keys of the shared registry, plus the SQL server connection string. OnDialogInit loads
 * each stored value into its control, and OnAcceptInput writes the control values back under the
 * same keys. The overwrite combo holds DialogItems that pair each OverwriteMode with its text, so
 * the enum value is what gets stored and read.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.SqlKit;

namespace TELTATRO.LingoTranslationMemoryInterfaceKit {
	/// <summary>The translation memory settings of the Options dialog (TM/... in the program's settings).</summary>
	public class TranslationMemoryOptionsDialogPage : Dialog {
		readonly NumericUpDown mSuggest = new NumericUpDown { Maximum = 100 };
		readonly NumericUpDown mAccept = new NumericUpDown { Maximum = 101 };
		readonly ComboBox mOverwrite = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
		readonly CheckBox mCopySource = new CheckBox { Text = "Copy the source into segments without a match" };
		readonly TextBox mServer = new TextBox();

		/// <summary>The page.</summary>
		public TranslationMemoryOptionsDialogPage() {
			Text = "Suggestions";
			ClientSize = new Size(460, 200);
			int y = 12;
			TMDialogLayout.AddRow(this, "Suggest from (%):", mSuggest, ref y);
			TMDialogLayout.AddRow(this, "Insert from (%):", mAccept, ref y);
			TMDialogLayout.AddRow(this, "On upload:", mOverwrite, ref y);
			TMDialogLayout.AddRow(this, null, mCopySource, ref y);
			TMDialogLayout.AddRow(this, "Server connection:", mServer, ref y);
			// The combo is filled in the constructor so its items exist before OnDialogInit sets
			// the selection.
			mOverwrite.Items.AddRange(new object[] {
				new DialogItem(OverwriteMode.DontOverwriteTranslationsAndReviews, "Keep the memory's translation, add the new one"),
				new DialogItem(OverwriteMode.UpdateIfUnconfirmed, "Replace unconfirmed translations"),
				new DialogItem(OverwriteMode.Always, "Replace the memory's translation"),
				new DialogItem(OverwriteMode.Never, "Keep the memory's translation only")
			});
		}

		/// <summary>Shows the settings.</summary>
		protected override void OnDialogInit(EventArgs e) {
			base.OnDialogInit(e);
			Registry r = Registry.Shared;
			// The second arguments, 70, 100, DontOverwriteTranslationsAndReviews and false, are
			// the defaults passed for these keys.
			SetControl(mSuggest, r.GetInt("TM/SuggestionThreshold", 70));
			SetControl(mAccept, r.GetInt("TM/AcceptFuzzyThreshold", 100));
			SetControl(mOverwrite, r.GetEnumValue("TM/OverwriteMode", OverwriteMode.DontOverwriteTranslationsAndReviews));
			SetControl(mCopySource, r.GetBool("TM/CopySource", false));
			SetControl(mServer, SqlHelpers.ServerConnectionString);
		}

		/// <summary>Saves the settings.</summary>
		protected override void OnAcceptInput(EventArgs e) {
			Registry r = Registry.Shared;
			// NumericUpDown.Value is a decimal, so the values are cast to int. With the default
			// whole-number settings, nothing is lost.
			r.Set("TM/SuggestionThreshold", (int)mSuggest.Value);
			r.Set("TM/AcceptFuzzyThreshold", (int)mAccept.Value);
			// Stores whatever GetControl gives for the combo, which GetEnumValue reads back in
			// OnDialogInit.
			r.Set("TM/OverwriteMode", GetControl(mOverwrite));
			r.Set("TM/CopySource", mCopySource.Checked);
			// The connection string is trimmed so surrounding spaces are not saved.
			r.Set(SqlHelpers.ServerConnectionKey, mServer.Text.Trim());
			base.OnAcceptInput(e);
		}
	}
}
