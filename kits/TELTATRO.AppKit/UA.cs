using System;
using System.Windows.Forms;

namespace TELTATRO.AppKit {
	/// <summary>
	/// The user assistant: asks the user and tells the user things, in message boxes.
	/// </summary>
	public static class UA {
		/// <summary>
		/// Shows a message with an OK button.
		/// </summary>
		public static void ConfirmOK(string message) {
			MessageBox.Show(message, System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
	}
}
