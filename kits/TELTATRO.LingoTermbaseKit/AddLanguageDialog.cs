using System.Drawing;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.ControlsKit;

namespace TELTATRO.LingoTermbaseKit {
	/// <summary>Asks for the language of a new language tab of a concept.</summary>
	public class AddLanguageDialog : Dialog {
		private LanguageComboBox mLanguage;
		private Button mOK;

		/// <summary>The chosen language's code.</summary>
		public string Language {
			get { return GetControlString(mLanguage); }
		}

		/// <summary>A dialog with no language chosen.</summary>
		public AddLanguageDialog() {
			Text = "Add Language";
			Controls.Add(new Label { Text = "Language:", Location = new Point(12, 15), AutoSize = true });
			mLanguage = new LanguageComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(100, 12), Size = new Size(300, 21), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
			Controls.Add(mLanguage);
			// Kept in a field so that OnUpdateUI can enable it only once a language has been
			// chosen.
			mOK = ExternalReferenceDialog.AddButtons(this, 44);
		}

		/// <summary>OK needs a language.</summary>
		protected override void OnUpdateUI(Control c) {
			// This runs on every UI update, so OK stays disabled for as long as no language is
			// selected.
			mOK.Enabled = !string.IsNullOrEmpty(Language);
			base.OnUpdateUI(c);
		}
	}
}
