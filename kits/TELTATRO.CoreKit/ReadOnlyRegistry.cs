using System;
using Microsoft.Win32;

namespace TELTATRO.CoreKit {
	/// <summary>
	/// A registry key opened for reading by its full name, e.g. "HKEY_LOCAL_MACHINE\SOFTWARE\..." or "LocalMachine\Software\...".
	/// Its RootKey is null when the key does not exist.
	/// </summary>
	public class ReadOnlyRegistry : Registry {
		/// <summary>Opens the key named fullName for reading.</summary>
		public ReadOnlyRegistry(string fullName) : base(Open(fullName)) {
		}

		static RegistryKey Open(string fullName) {
			int slash = fullName.IndexOf('\\');
			string hiveName = (slash < 0 ? fullName : fullName.Substring(0, slash)).Replace("HKEY_", "").Replace("_", "");
			RegistryHive hive;
			if (!Enum.TryParse(hiveName, true, out hive))
				throw new ArgumentException("Unknown registry hive: " + hiveName, "fullName");
			RegistryKey root = RegistryKey.OpenBaseKey(hive, RegistryView.Default);
			return slash < 0 ? root : root.OpenSubKey(fullName.Substring(slash + 1));
		}
	}
}
