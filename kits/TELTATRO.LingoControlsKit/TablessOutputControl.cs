/*
 * Shows log output in a read-only, borderless, multiline text box that fills the control. Each Log
 * call indents its text by the current indent level, appends it to the box and repaints it
 * immediately. IndentLog raises or lowers that level, and Log(Exception) turns exceptions into log
 * lines under the "erroroutput" pod.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using TELTATRO.AppKit;

using TELTATRO.CoreKit;

namespace TELTATRO.LingoControlsKit
{
	public class

	TablessOutputControl: System.Windows.Forms.Control, IOutputControl
	{
		bool mSwitched;
		/// <summary>
		/// Current indent level applied to every logged message; never negative.
		/// </summary>
		int mIndent;

		TextBox mTextBox;

		public

		TablessOutputControl():
				base()
		{
			SuspendLayout();

			mTextBox = new TextBox();
			mTextBox.ReadOnly = true;
			mTextBox.BackColor = Color.White; 
			mTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			mTextBox.AutoSize = false;
			mTextBox.WordWrap = true;
			mTextBox.Multiline = true;
			mTextBox.AcceptsReturn = false; 
			mTextBox.AcceptsTab = false;
			mTextBox.BorderStyle = BorderStyle.None;
			mTextBox.Font = SystemFonts.StatusFont;
			mTextBox.ScrollBars = ScrollBars.Both;

			Controls.Add(mTextBox);

			ResumeLayout();
		}

		protected override void

		Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		public void

		SetOutputMode(OutputControlMode mode)
		{
		}

		public void

		ClearLog(string pod)
		{
			mTextBox.Clear();
		}

		public void

		IndentLog(string pod, int dx)
		{
			// The level is clamped at zero. With mIndent at 2 and dx of -5 the sum is -3, so
			// mIndent becomes 0 and dx is not applied.
			if (mIndent + dx < 0) {
				mIndent = 0;
				return;
			}
			mIndent += dx;
		}

		public void

		Log(string pod, string e)
		{
			string msg = StringHelpers.Indent(e, mIndent);
			Dialog.AddText(mTextBox, msg);
			// Update repaints the box straight away instead of waiting for the message loop.
			mTextBox.Update();
		}


		public void

		Log(string pod, TELTATRO.CoreKit.LogEntry e)
		{
			string msg = StringHelpers.Indent(e.ToString(), mIndent);
			// Entry text is forced to end in a newline so entries land on separate lines: "abc"
			// becomes "abc\n", and an empty entry adds a blank line.
			if (msg == String.Empty) {
				msg = "\n";
			} else if (msg[msg.Length-1] != '\n') {
				msg += "\n";
			}
			Dialog.AddText(mTextBox, msg);
			mTextBox.Update();
		}

		public void

		Log(Exception e)
		{
			// A LogEntryException is logged through its LogEntry, which gets the trailing-newline
			// handling; any other exception logs only its Message text.
			if (e is LogEntryException) {
				TELTATRO.CoreKit.LogEntryException le = e as TELTATRO.CoreKit.LogEntryException;
				Log("erroroutput", le.LogEntry);
			} else {
				Log("erroroutput", e.Message);
			}
		}
	}
}
