using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace TELTATRO.FramePluginKit {
	/// <summary>
	/// Adobe FrameMaker on this machine, as the Lingo plugin sees it.
	/// </summary>
	public class FramePlugin {
		private static readonly string[] smFrameMakerKeys = { @"SOFTWARE\Adobe\FrameMaker", @"SOFTWARE\WOW6432Node\Adobe\FrameMaker" };
		private const string PluginFileName = "LingoFramePlugin.dll";

		/// <summary>The highest FrameMaker version installed (its registry key name, e.g. "12.0"), or null when there is none.</summary>
		public string LookupHighestFrameMakerVersion() {
			return smFrameMakerKeys
				.SelectMany(path => {
					using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(path)) {
						return key == null ? new string[0] : key.GetSubKeyNames();
					}
				})
				.Select(name => new { Name = name, Version = ParseVersion(name) })
				.Where(v => v.Version != null)
				.OrderByDescending(v => v.Version)
				.Select(v => v.Name)
				.FirstOrDefault();
		}

		/// <summary>Whether the Lingo plugin is in the plugin folder of the highest FrameMaker version.</summary>
		public bool CheckFrameMakerPluginInstalled() {
			string target = PluginTarget();
			return target != null && File.Exists(target);
		}

		/// <summary>Whether FrameMaker is running.</summary>
		public bool IsFrameMakerRunning() {
			return IsRunning("FrameMaker");
		}

		/// <summary>Whether FrameMaker+SGML is running.</summary>
		public bool IsFrameMakerSGMLRunning() {
			return IsRunning("fmsgml");
		}

		/// <summary>Copies the Lingo plugin (shipped beside this assembly) into FrameMaker's fminit/Plugins folder, where FrameMaker loads its API clients.</summary>
		public void InstallFrameMakerPlugin() {
			string target = PluginTarget();
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(Path.Combine(Path.GetDirectoryName(typeof(FramePlugin).Assembly.Location), PluginFileName), target, true);
		}

		/// <summary>Removes the Lingo plugin from FrameMaker's plugin folder.</summary>
		public void UninstallFrameMakerPlugin() {
			File.Delete(PluginTarget());
		}

		/// <summary>Where the plugin goes: fminit/Plugins below the install folder (the InstallPath value) of the highest version, or null.</summary>
		private string PluginTarget() {
			string version = LookupHighestFrameMakerVersion();
			if (version == null)
				return null;
			string folder = smFrameMakerKeys
				.Select(path => {
					using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(path + "\\" + version)) {
						return key == null ? null : key.GetValue("InstallPath") as string;
					}
				})
				.FirstOrDefault(path => path != null);
			return folder == null ? null : Path.Combine(folder, "fminit", "Plugins", PluginFileName);
		}

		private static bool IsRunning(string processName) {
			Process[] processes = Process.GetProcessesByName(processName);
			foreach (Process process in processes)
				process.Dispose();
			return processes.Length > 0;
		}

		private static Version ParseVersion(string name) {
			Version version;
			return Version.TryParse(name.Contains(".") ? name : name + ".0", out version) ? version : null;
		}
	}
}
