using System.Windows.Forms;
using TELTATRO.CoreKit;

namespace TELTATRO.AppKit {
	/// <summary>
	/// The instance form of <see cref="UA"/>, as dialogs and editors hand it out (their UA property); every call goes to UA.
	/// </summary>
	public class UserAssistent {
		#region Message

		/// <summary>The message shown by the calls without a message (<see cref="UA.Message"/>).</summary>
		public string Message {
			get { return UA.Message; }
			set { UA.Message = value; }
		}

		/// <summary>Sets <see cref="Message"/> to the formatted text.</summary>
		public void Format(string format, params object[] args) {
			UA.Format(format, args);
		}

		#endregion
		#region Confirmations

		/// <summary>Shows <see cref="Message"/> with an OK button.</summary>
		public void ConfirmOK() {
			UA.ConfirmOK();
		}

		/// <summary>Shows a message with an OK button.</summary>
		public void ConfirmOK(string message) {
			UA.ConfirmOK(message);
		}

		/// <summary>Shows a message titled caption with an OK button.</summary>
		public void ConfirmOK(string message, string caption) {
			UA.ConfirmOK(message, caption);
		}

		/// <summary>Asks <see cref="Message"/>; true for Yes.</summary>
		public bool ConfirmYesNo() {
			return UA.ConfirmYesNo();
		}

		/// <summary>Asks message; true for Yes.</summary>
		public bool ConfirmYesNo(string message) {
			return UA.ConfirmYesNo(message);
		}

		/// <summary>Asks message titled caption; true for Yes.</summary>
		public bool ConfirmYesNo(string message, string caption) {
			return UA.ConfirmYesNo(message, caption);
		}

		/// <summary>Asks <see cref="Message"/>; true for OK.</summary>
		public bool ConfirmOKCancel() {
			return UA.ConfirmOKCancel();
		}

		/// <summary>Asks message; true for OK.</summary>
		public bool ConfirmOKCancel(string message) {
			return UA.ConfirmOKCancel(message);
		}

		/// <summary>Asks message titled caption with icon; true for OK.</summary>
		public bool ConfirmOKCancel(string message, string caption, MessageBoxIcon icon) {
			return UA.ConfirmOKCancel(message, caption, icon);
		}

		/// <summary>Asks <see cref="Message"/> with Yes, No and Cancel.</summary>
		public DialogResult ConfirmYesNoCancel() {
			return UA.ConfirmYesNoCancel();
		}

		#endregion
		#region Reports

		/// <summary>Reports <see cref="Message"/> as an error.</summary>
		public void ReportException() {
			UA.ReportException();
		}

		/// <summary>Reports message as an error.</summary>
		public void ReportException(string message) {
			UA.ReportException(message);
		}

		/// <summary>Reports message titled caption as an error.</summary>
		public void ReportException(string message, string caption) {
			UA.ReportException(message, caption);
		}

		/// <summary>Reports message as a warning.</summary>
		public void ReportWarning(string message) {
			UA.ReportWarning(message);
		}

		/// <summary>Reports message titled caption as a warning.</summary>
		public void ReportWarning(string message, string caption) {
			UA.ReportWarning(message, caption);
		}

		#endregion
		#region Checks and files

		/// <summary>See <see cref="UA.CheckDotNetThree"/>.</summary>
		public bool CheckDotNetThree(string feature) {
			return UA.CheckDotNetThree(feature);
		}

		/// <summary>See <see cref="UA.CheckMandatorySQLServerCompactAvailability"/>.</summary>
		public bool CheckMandatorySQLServerCompactAvailability() {
			return UA.CheckMandatorySQLServerCompactAvailability();
		}

		/// <summary>See <see cref="UA.PromptForSQLServerExpressDownload"/>.</summary>
		public void PromptForSQLServerExpressDownload() {
			UA.PromptForSQLServerExpressDownload();
		}

		/// <summary>See <see cref="UA.TryCopyFile"/>.</summary>
		public bool TryCopyFile(IUrl source, IUrl target) {
			return UA.TryCopyFile(source, target);
		}

		/// <summary>See <see cref="UA.TrySendFile"/>.</summary>
		public bool TrySendFile(string verb, IUrl url) {
			return UA.TrySendFile(verb, url);
		}

		/// <summary>See <see cref="UA.OpenRemoteFileWithFreshApp"/>.</summary>
		public void OpenRemoteFileWithFreshApp(string applicationId, IUrl appPath, IUrl file) {
			UA.OpenRemoteFileWithFreshApp(applicationId, appPath, file);
		}

		#endregion
	}
}
