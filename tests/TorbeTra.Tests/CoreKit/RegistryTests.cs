/*
 * Writes a value, a flag and a string list through one shared accessor under a per-test key, then
 * reads them back through the other accessor, so both must resolve to the same registry location.
 * Dispose turns the key's slashes into backslashes to form the registry path it deletes. A missing
 * integer falls back to its default, 7.
 */
using System;
using TELTATRO.CoreKit;
using Xunit;

namespace TorbeTra.Tests.CoreKit {
	/// <summary>
	/// Settings round-trip through the registry, and both shared accessors read the same settings.
	/// </summary>
	public class RegistryTests : IDisposable {
		private readonly string mKey = "Tests/" + Guid.NewGuid().ToString("N");

		public void Dispose() {
			Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(@"Software\TorbeTra\" + mKey.Replace('/', '\\'), false);
		}

		[Fact]
		public void ValuesAndListsRoundTrip() {
			using (var key = new Registry(Registry.SharedMadCap, mKey)) {
				key.SetAttribute("MT/Provider", "MyMemory");
				key.Set("MT/Enabled", true);
				key.SetList(new StringList { "en-US", "de-DE" });
			}

			using (var key = new Registry(Registry.SharedTorbeTra, mKey)) {
				Assert.Equal("MyMemory", key.GetString("MT/Provider", null));
				Assert.True(key.GetBool("MT/Enabled", false));
				Assert.Equal(new[] { "en-US", "de-DE" }, key.GetStringList());
				Assert.Equal(7, key.GetInt("Missing", 7));
			}
		}
	}
}
