using System.Drawing;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;

namespace TELTATRO.LingoTermbaseKit {
	/// <summary>Asks for a concept's image: the image file and the text shown for it.</summary>
	public class ImageReferenceDialog : Dialog {
		private TextBox mTarget;
		private TextBox mDisplayText;
		private Button mBrowse;
		private Button mOK;

		/// <summary>The image's path or address.</summary>
		public string ImageReference {
			get { return GetControlString(mTarget); }
			set { SetControl(mTarget, value); }
		}

		/// <summary>The text shown for the image.</summary>
		public string DisplayText {
			get { return GetControlString(mDisplayText); }
			set { SetControl(mDisplayText, value); }
		}

		/// <summary>An empty dialog.</summary>
		public ImageReferenceDialog() {
			Text = "Image";
			mTarget = ExternalReferenceDialog.AddField(this, "Image:", 12);
			// Narrowed by 81 (the 75-wide button plus a 6 gap), so the box ends at 319 and Browse
			// fits from 325 to 400.
			mTarget.Width -= 81;
			mBrowse = new Button { Text = "Browse...", Location = new Point(325, 11), Size = new Size(75, 23), Anchor = AnchorStyles.Top | AnchorStyles.Right };
			Controls.Add(mBrowse);
			mDisplayText = ExternalReferenceDialog.AddField(this, "Display text:", 40);
			mOK = ExternalReferenceDialog.AddButtons(this, 72);
		}

		/// <summary>Browse picks an image file.</summary>
		protected override bool OnControlClicked(Control c) {
			if (c == mBrowse) {
				// Only an existing file can be picked. Cancelling the picker leaves the current
				// reference as it was.
				using (var dlg = new OpenFileDialog()) {
					dlg.CheckFileExists = true;
					AddFilterExtensionList(dlg, "Image Files", FileExtensions.Image);
					if (dlg.ShowDialog(this) == DialogResult.OK)
						ImageReference = dlg.FileName;
				}
				// Returning true marks the Browse click as handled here, so it is not passed to
				// the base.
				return true;
			}
			return base.OnControlClicked(c);
		}

		/// <summary>OK needs an image.</summary>
		protected override void OnUpdateUI(Control c) {
			mOK.Enabled = !string.IsNullOrEmpty(ImageReference);
			base.OnUpdateUI(c);
		}
	}
}
