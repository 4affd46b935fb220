using System.Drawing;
using System.Windows.Forms;
using TELTATRO.AppKit;

namespace TELTATRO.LingoTermbaseKit {
	/// <summary>Asks for a concept's external reference: where it points and the text shown for it.</summary>
	public class ExternalReferenceDialog : Dialog {
		private TextBox mTarget;
		private TextBox mDisplayText;
		private Button mOK;

		/// <summary>The address the reference points to.</summary>
		public string ExternalReference {
			get { return GetControlString(mTarget); }
			set { SetControl(mTarget, value); }
		}

		/// <summary>The text shown for the reference.</summary>
		public string DisplayText {
			get { return GetControlString(mDisplayText); }
			set { SetControl(mDisplayText, value); }
		}

		/// <summary>An empty dialog.</summary>
		public ExternalReferenceDialog() {
			Text = "External Reference";
			mTarget = AddField(this, "Address:", 12);
			mDisplayText = AddField(this, "Display text:", 40);
			mOK = AddButtons(this, 72);
		}

		/// <summary>OK needs an address.</summary>
		protected override void OnUpdateUI(Control c) {
			// OK stays disabled while the address is empty; the display text may be left blank.
			mOK.Enabled = !string.IsNullOrEmpty(ExternalReference);
			base.OnUpdateUI(c);
		}

		/// <summary>Adds a labelled text box at y to dialog.</summary>
		internal static TextBox AddField(Form dialog, string label, int y) {
			dialog.Controls.Add(new Label { Text = label, Location = new Point(12, y + 3), AutoSize = true });
			// The box is anchored left and right, so it widens with the dialog. The label column
			// ends where the box starts at x=100.
			var box = new TextBox { Location = new Point(100, y), Size = new Size(300, 20), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
			dialog.Controls.Add(box);
			return box;
		}

		/// <summary>Adds OK and Cancel at y to dialog, sizes it, and returns OK.</summary>
		internal static Button AddButtons(Form dialog, int y) {
			// OK and Cancel are anchored bottom-right with a gap of 6 (244+75=319, Cancel at 325).
			// Cancel's right edge at 400 lines up with the text boxes (100+300).
			var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(244, y), Size = new Size(75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
			var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(325, y), Size = new Size(75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
			dialog.Controls.Add(ok);
			dialog.Controls.Add(cancel);
			dialog.AcceptButton = ok;
			dialog.CancelButton = cancel;
			// The client height is the button row's y plus 35. With y=72 that gives 107, leaving
			// 12 below the 23-high buttons.
			dialog.ClientSize = new Size(412, y + 35);
			dialog.MinimizeBox = false;
			dialog.MaximizeBox = false;
			return ok;
		}
	}
}
