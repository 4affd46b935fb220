using System;

namespace TELTATRO.AppKit {
	/// <summary>
	/// The instance form of <see cref="UA"/>, for callers that create their own assistant.
	/// </summary>
	public class UserAssistent {
		/// <summary>
		/// Shows a message with an OK button.
		/// </summary>
		public void ConfirmOK(string message) {
			UA.ConfirmOK(message);
		}
	}
}
