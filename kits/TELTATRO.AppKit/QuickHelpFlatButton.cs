using System;
using System.Drawing;
using System.Windows.Forms;

namespace TELTATRO.AppKit {
	/// <summary>
	/// A small flat "?" button that shows a help text when clicked or hovered.
	/// </summary>
	public class QuickHelpFlatButton : Button {
		readonly ToolTip mToolTip = new ToolTip();
		string mHelpText;

		/// <summary>A flat 18 by 18 button.</summary>
		public QuickHelpFlatButton() {
			Text = "?";
			Size = new Size(18, 18);
			FlatStyle = FlatStyle.Flat;
			FlatAppearance.BorderSize = 0;
			TabStop = false;
		}

		/// <summary>The help text shown.</summary>
		public string HelpText {
			get { return mHelpText; }
			set {
				mHelpText = value;
				mToolTip.SetToolTip(this, value);
			}
		}

		/// <summary>The help topic the text belongs to.</summary>
		public string HelpSystemCSHID { get; set; }

		/// <summary>Shows the help text below the button.</summary>
		protected override void OnClick(EventArgs e) {
			base.OnClick(e);
			if (!string.IsNullOrEmpty(mHelpText))
				mToolTip.Show(mHelpText, this, 0, Height, 8000);
		}

		/// <summary>Releases the tool tip.</summary>
		protected override void Dispose(bool disposing) {
			if (disposing)
				mToolTip.Dispose();
			base.Dispose(disposing);
		}
	}
}
