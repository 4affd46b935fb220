using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using TELTATRO.CoreKit;

namespace TELTATRO.AppKit {
	/// <summary>
	/// The user assistant: asks the user and tells the user things, in message boxes.
	/// A message may be prepared with <see cref="Format"/> and then shown by the calls without a message.
	/// Callable from any thread: the boxes are shown on the thread of the program's first window.
	/// </summary>
	public static class UA {
		#region Message

		/// <summary>The message shown by the calls without a message.</summary>
		public static string Message { get; set; }

		/// <summary>Sets <see cref="Message"/> to the formatted text.</summary>
		public static void Format(string format, params object[] args) {
			Message = args == null || args.Length == 0 ? format : string.Format(format, args);
		}

		#endregion
		#region Confirmations

		/// <summary>Shows <see cref="Message"/> with an OK button.</summary>
		public static void ConfirmOK() {
			ConfirmOK(Message);
		}

		/// <summary>Shows a message with an OK button.</summary>
		public static void ConfirmOK(string message) {
			ConfirmOK(message, null);
		}

		/// <summary>Shows a message titled caption with an OK button.</summary>
		public static void ConfirmOK(string message, string caption) {
			Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>Asks <see cref="Message"/>; true for Yes.</summary>
		public static bool ConfirmYesNo() {
			return ConfirmYesNo(Message);
		}

		/// <summary>Asks message; true for Yes.</summary>
		public static bool ConfirmYesNo(string message) {
			return ConfirmYesNo(message, null);
		}

		/// <summary>Asks message titled caption; true for Yes.</summary>
		public static bool ConfirmYesNo(string message, string caption) {
			return Show(message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
		}

		/// <summary>Asks <see cref="Message"/>; true for OK.</summary>
		public static bool ConfirmOKCancel() {
			return ConfirmOKCancel(Message);
		}

		/// <summary>Asks message; true for OK.</summary>
		public static bool ConfirmOKCancel(string message) {
			return ConfirmOKCancel(message, null, MessageBoxIcon.Question);
		}

		/// <summary>Asks message titled caption with icon; true for OK.</summary>
		public static bool ConfirmOKCancel(string message, string caption, MessageBoxIcon icon) {
			return Show(message, caption, MessageBoxButtons.OKCancel, icon) == DialogResult.OK;
		}

		/// <summary>Asks <see cref="Message"/> with Yes, No and Cancel.</summary>
		public static DialogResult ConfirmYesNoCancel() {
			return Show(Message, null, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
		}

		#endregion
		#region Reports

		/// <summary>Reports <see cref="Message"/> as an error.</summary>
		public static void ReportException() {
			ReportException(Message);
		}

		/// <summary>Reports message as an error.</summary>
		public static void ReportException(string message) {
			ReportException(message, null);
		}

		/// <summary>Reports message titled caption as an error.</summary>
		public static void ReportException(string message, string caption) {
			Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>Reports message as a warning.</summary>
		public static void ReportWarning(string message) {
			ReportWarning(message, null);
		}

		/// <summary>Reports message titled caption as a warning.</summary>
		public static void ReportWarning(string message, string caption) {
			Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		#endregion
		#region Checks of the system

		/// <summary>Whether the .NET 3.0 packaging classes needed for feature are there; if not, the user is told.</summary>
		public static bool CheckDotNetThree(string feature) {
			try {
				return LoadPackaging() != null;
			} catch (Exception e) when (e is FileNotFoundException || e is TypeLoadException || e is FileLoadException) {
				ReportWarning(string.Format("{0} requires the Microsoft .NET Framework 3.0 or later, which is not installed.", feature));
				return false;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static Type LoadPackaging() {
			return typeof(System.IO.Packaging.Package);
		}

		/// <summary>Whether SQL Server Compact, needed for old termbases and projects, can be loaded; if not, the user is told.</summary>
		public static bool CheckMandatorySQLServerCompactAvailability() {
			if (Type.GetType("System.Data.SqlServerCe.SqlCeConnection, System.Data.SqlServerCe") != null)
				return true;
			ReportException("Microsoft SQL Server Compact is required for this operation but is not installed.");
			return false;
		}

		/// <summary>Tells the user that SQL Server (Express) is needed and was not found.</summary>
		public static void PromptForSQLServerExpressDownload() {
			ReportWarning("A server translation memory needs Microsoft SQL Server or SQL Server Express, which was not found on this computer."
				+ Environment.NewLine + "Please install SQL Server Express and try again.", "SQL Server Not Found");
		}

		#endregion
		#region Files

		/// <summary>Copies source to target; false, after telling the user, when that fails.</summary>
		public static bool TryCopyFile(IUrl source, IUrl target) {
			try {
				FileSystem.Shared.CopyFile(source, target);
				return true;
			} catch (Exception e) {
				ReportException(string.Format("Could not copy {0} to {1}.\n\n{2}", source.ToUIString(), target.ToUIString(), e.Message));
				return false;
			}
		}

		/// <summary>Hands url to the desktop with verb; false, after telling the user, when that fails.</summary>
		public static bool TrySendFile(string verb, IUrl url) {
			try {
				FileSystem.Shared.SendFile(verb, url);
				return true;
			} catch (Exception e) {
				ReportException(string.Format("Could not open {0}.\n\n{1}", url.ToUIString(), e.Message));
				return false;
			}
		}

		/// <summary>Opens file in a new instance of the program at appPath (of the program applicationId), or with the desktop when there is no path.</summary>
		public static void OpenRemoteFileWithFreshApp(string applicationId, IUrl appPath, IUrl file) {
			if (appPath == null || appPath.IsEmpty)
				FileSystem.Shared.SendFile("default", file);
			else
				Process.Start(appPath.ToFileSystemPath(), "\"" + file.ToFileSystemPath() + "\"");
		}

		#endregion

		/// <summary>
		/// The window that has the keyboard: <see cref="Form.ActiveForm"/>, else (Mono knows that only from a window manager)
		/// the open top-level window holding the focus; null when there is none.
		/// </summary>
		static Form FindActiveForm() {
			return Form.ActiveForm ?? System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.TopLevel && f.ContainsFocus);
		}

		/// <summary>Runs show (a message box or dialog) with the window that has the keyboard as owner, and gives that window the keyboard back once it closes.</summary>
		public static DialogResult ShowModal(Func<Form, DialogResult> show) {
			Form owner = FindActiveForm();
			DialogResult result = show(owner);
			if (owner != null)
				owner.Activate(); // gives the keyboard back to the owner's active editor: Mono leaves that to a window manager
			return result;
		}

		static DialogResult Show(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) {
			Func<DialogResult> show = () => ShowModal(owner => MessageBox.Show(owner, message ?? "", caption ?? System.Windows.Forms.Application.ProductName, buttons, icon));
			FormCollection forms = System.Windows.Forms.Application.OpenForms;
			Form ui = forms.Count > 0 ? forms[0] : null;
			if (ui != null && ui.InvokeRequired)
				return (DialogResult)ui.Invoke(show);
			return show();
		}
	}
}
