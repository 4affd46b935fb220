using TELTATRO.CoreKit;

namespace B3.CheckForUpdatesKit {
	/// <summary>Where a program finds out about its updates. Nothing is fetched unless the user asks.</summary>
	public class CheckForUpdatesController {
		string mRegistryRoot;

		/// <summary>The controller of the program whose settings are under registryRoot (e.g. "Lingo").</summary>
		public CheckForUpdatesController(string registryRoot) {
			mRegistryRoot = registryRoot;
		}

		/// <summary>The address of the update information: the setting CheckForUpdates/Url of the program; null when not set.</summary>
		public IUrl UpdateUrl {
			get {
				using (Registry registry = new Registry(Registry.SharedTorbeTra, mRegistryRoot)) {
					string url = registry.GetString("CheckForUpdates/Url", null);
					return string.IsNullOrEmpty(url) ? null : new Url(url);
				}
			}
		}
	}
}
