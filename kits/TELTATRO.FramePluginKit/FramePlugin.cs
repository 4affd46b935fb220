using System;
using System.Linq;

namespace TELTATRO.FramePluginKit {
	/// <summary>
	/// Adobe FrameMaker on this machine, as the Lingo plugin sees it.
	/// </summary>
	public class FramePlugin {
		private static readonly string[] smFrameMakerKeys = { @"SOFTWARE\Adobe\FrameMaker", @"SOFTWARE\WOW6432Node\Adobe\FrameMaker" };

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

		private static Version ParseVersion(string name) {
			Version version;
			return Version.TryParse(name.Contains(".") ? name : name + ".0", out version) ? version : null;
		}
	}
}
