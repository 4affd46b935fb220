using System;
using System.Data.Common;
using System.IO;
using System.Runtime.CompilerServices;

namespace TorbeTra.Tests {
	/// <summary>
	/// Runs when the test assembly loads. The runner runs the tests in a second AppDomain, where Mono's System.Web, once
	/// used (HttpUtility in the MT kit), swaps the configuration system and hides the App.config's DbProviderFactories.
	/// Reading the provider table first keeps it, as the programs have it in their default AppDomain.
	/// Mono's file dialog remembers its last folder in ~/.mono/mwf_config; a folder of an earlier run that is gone
	/// since hangs the dialog when a test types a file name into it, so that memory is cleared first.
	/// </summary>
	static class TestAssemblyStart {
		[ModuleInitializer]
		internal static void Start() {
			// The result is discarded; only the read matters, and it must happen before any test
			// uses HttpUtility, which is why it runs from the module initializer.
			DbProviderFactories.GetFactoryClasses();
			string fileDialogMemory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".mono", "mwf_config");
			if (File.Exists(fileDialogMemory))
				File.Delete(fileDialogMemory);
		}
	}
}
