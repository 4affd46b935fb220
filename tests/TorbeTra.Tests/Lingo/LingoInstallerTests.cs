/*
 * Runs the installer's Install, Commit and Uninstall steps against temporary folders. It checks
 * that the plugin file and the recorded application path appear after install and are gone after
 * uninstall. The constructor saves the current-user values the installer touches, and Dispose
 * restores them, deletes class keys added during the run and removes the registry key and folders
 * the test made.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using System.Linq;
using TELTATRO.CoreKit;
using TELTATRO.InstallLingoKit;
using Xunit;

namespace TorbeTra.Tests.Lingo {
	/// <summary>
	/// Job L22: Lingo's installer actions put its plugin into the FrameMaker found on the machine (a stand-in install
	/// folder here) and record where Lingo is; uninstalling takes the plugin out again and forgets the install.
	/// </summary>
	public class LingoInstallerTests : IDisposable {
		private const string FrameMakerKey = @"SOFTWARE\Adobe\FrameMaker\99.0";
		private readonly string mFolder = Path.Combine(Path.GetTempPath(), "lingoinstall-" + Guid.NewGuid().ToString("N"));
		private readonly object mApplicationPath;
		private readonly string[] mClasses;
		/// <summary>
		/// Records whether the key above the version key already existed, so Dispose deletes only
		/// the version key when it did and the whole parent key when the test created it.
		/// </summary>
		private readonly bool mHadAdobe = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Adobe") != null;

		public LingoInstallerTests() {
			// CreateSubKey opens the key, creating it if missing. ApplicationPath is null when
			// absent, and the class key names are a snapshot that Dispose compares against.
			using (var lingo = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\TorbeTra\Lingo"))
				mApplicationPath = lingo.GetValue("ApplicationPath");
			using (var classes = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Classes"))
				mClasses = classes.GetSubKeyNames();
		}

		public void Dispose() {
			Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(mHadAdobe ? FrameMakerKey : @"SOFTWARE\Adobe", false);
			using (var lingo = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\TorbeTra\Lingo")) {
				// A value that was absent before is deleted rather than written back as null.
				if (mApplicationPath == null)
					lingo.DeleteValue("ApplicationPath", false);
				else
					lingo.SetValue("ApplicationPath", mApplicationPath);
			}
			using (var classes = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Classes"))
				foreach (string key in classes.GetSubKeyNames().Except(mClasses))
					classes.DeleteSubKeyTree(key, false);
			Directory.Delete(mFolder, true);
		}

		[Fact]
		public void InstallsAndUninstallsTheFrameMakerPlugin() {
			string frameMaker = Path.Combine(mFolder, "FrameMaker");
			string lingo = Path.Combine(mFolder, "Lingo");
			Directory.CreateDirectory(frameMaker);
			Directory.CreateDirectory(lingo);
			using (var key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(FrameMakerKey))
				key.SetValue("InstallPath", frameMaker);
			string plugin = Path.Combine(frameMaker, "fminit", "Plugins", "LingoFramePlugin.dll");
			string installState = Path.Combine(lingo, "TELTATRO.InstallLingoKit.InstallState");

			// The same state table is passed to every installer step so later steps see what
			// Install stored.
			var state = new Hashtable();
			var installer = new LingoCustomInstaller { Context = new InstallContext() };
			installer.Context.Parameters["assemblypath"] = Path.Combine(lingo, "TorbeTra.dll"); // as the setup's custom action passes it
			installer.Install(state);
			installer.Commit(state);
			Assert.True(File.Exists(plugin));
			// The recorded path is Lingo.exe in the folder of the assembly path set above.
			Assert.Equal(Path.Combine(lingo, "Lingo.exe"), Registry.GetTorbeTraApplicationPath("Lingo").ToFileSystemPath());

			// An empty install-state file is placed in the install folder so the check after
			// Uninstall shows that Uninstall deletes it.
			File.WriteAllText(installState, "");
			installer.Uninstall(state);
			Assert.False(File.Exists(plugin));
			Assert.False(File.Exists(installState));
			// Uninstall also clears the recorded path, so the lookup returns null.
			Assert.Null(Registry.GetTorbeTraApplicationPath("Lingo"));
		}
	}
}
