using System;
using System.Windows.Forms;
using TELTATRO.CoreKit;

namespace B3.ExceptionReportingKit {
	/// <summary>Shows an unhandled exception to the user in a message box; the program goes on.</summary>
	public class UIExceptionController : IExceptionController {
		/// <summary>Shows exception, with its details, to the user.</summary>
		public void HandleException(Exception exception) {
			string text = "An unexpected error occurred:\n\n" + exception.Message + "\n\nDetails:\n" + exception;
			MessageBox.Show(text, GlobalVariables.ProgramTitle ?? System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}
}
