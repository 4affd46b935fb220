using System.Diagnostics;
using TELTATRO.CoreKit;

namespace TELTATRO.CustomInstallerKit {
	/// <summary>
	/// A Windows batch file (.bat) that an installer runs.
	/// </summary>
	public class BatchFile {
		private IUrl mUrl;

		/// <summary>Takes the batch file at url.</summary>
		public void Load(IUrl url) {
			mUrl = url;
		}

		/// <summary>Runs the batch file through the command interpreter, in its own folder, and waits for it to end.</summary>
		public void Run() {
			ProcessStartInfo info = new ProcessStartInfo("cmd.exe", "/c \"" + mUrl.ToFileSystemPath() + "\"") { UseShellExecute = false, CreateNoWindow = true, WorkingDirectory = mUrl.ToFolder().ToFileSystemPath() };
			using (Process process = Process.Start(info))
				process.WaitForExit();
		}
	}
}
