using System;
using System.Diagnostics;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;

namespace B3.ExceptionReportingKit {
	/// <summary>Shows an unhandled exception to the user in a message box (its details go to the trace); the program goes on.</summary>
	public class UIExceptionController : IExceptionController {
		bool mShowing;

		/// <summary>Shows exception's message to the user and traces its details; an exception while the box shows (or showing it) is only traced.</summary>
		public void HandleException(Exception exception) {
			Trace.TraceError("Unexpected error: {0}", exception);
			if (mShowing)
				return;
			mShowing = true;
			try {
				UA.ShowModal(owner => MessageBox.Show("An unexpected error occurred:\n\n" + exception.Message, GlobalVariables.ProgramTitle ?? System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error));
			} catch (Exception e) {
				Trace.TraceError("The error could not be shown: {0}", e);
			} finally {
				mShowing = false;
			}
		}
	}
}
