using System.Data.Common;
using System.Runtime.CompilerServices;

namespace TorbeTra.Tests {
	/// <summary>
	/// Runs when the test assembly loads. The runner runs the tests in a second AppDomain, where Mono's System.Web, once
	/// used (HttpUtility in the MT kit), swaps the configuration system and hides the App.config's DbProviderFactories.
	/// Reading the provider table first keeps it, as the programs have it in their default AppDomain.
	/// </summary>
	static class TestAssemblyStart {
		[ModuleInitializer]
		internal static void Start() {
			DbProviderFactories.GetFactoryClasses();
		}
	}
}
