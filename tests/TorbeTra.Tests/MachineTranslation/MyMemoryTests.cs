/*
 * Starts MyMemoryServer.exe under mono on a free loopback port, serving a three-unit en-US/de-DE
 * TMX file, and points the MT/MyMemoryUrl setting at it for the length of each test. One test asks
 * MyMemoryMT directly for a sentence that is in the file and for one that is not. The other goes
 * through LingoMTController with a segment that has inline bpt/ept tags, and expects the
 * translation back with its tags restored. Dispose restores the previous URL, stops the server and
 * deletes the file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using TELTATRO.CoreKit;
using TELTATRO.LingoMachineTranslationKit;
using TELTATRO.TextUtilitiesKit;
using Xunit;

namespace TorbeTra.Tests.MachineTranslation {
	/// <summary>
	/// Machine translation through MyMemoryMT against the MyMemory stand-in on 127.0.0.1, with tags protected and restored.
	/// </summary>
	public class MyMemoryTests : IDisposable {
		/// <summary>
		/// A GUID-named TMX file in the temp folder, one for each test instance, since xUnit builds
		/// the class again for every test.
		/// </summary>
		private readonly string mTmx = Path.Combine(Path.GetTempPath(), "mymemory-" + Guid.NewGuid().ToString("N") + ".tmx");
		private readonly Process mServer;
		private readonly string mOldUrl;

		public MyMemoryTests() {
			File.WriteAllText(mTmx, "<tmx version=\"1.4\"><header srclang=\"en-US\"/><body>"
				+ "<tu><tuv xml:lang=\"en-US\"><seg>The file was saved.</seg></tuv><tuv xml:lang=\"de-DE\"><seg>Die Datei wurde gespeichert.</seg></tuv></tu>"
				+ "<tu><tuv xml:lang=\"en-US\"><seg>The files were saved.</seg></tuv><tuv xml:lang=\"de-DE\"><seg>Die Dateien wurden gespeichert.</seg></tuv></tu>"
				+ "<tu><tuv xml:lang=\"en-US\"><seg>Click OK to continue.</seg></tuv><tuv xml:lang=\"de-DE\"><seg>Klicken Sie auf OK, um fortzufahren.</seg></tuv></tu>"
				+ "</body></tmx>");
			int port = FreePort();
			string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MyMemoryServer.exe");
			mServer = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" \"" + mTmx + "\" " + port) { UseShellExecute = false, RedirectStandardOutput = true });
			// Reading one line of the server's output waits until it has printed something before
			// the URL is pointed at it.
			mServer.StandardOutput.ReadLine();
			mOldUrl = Registry.Shared.GetString("MT/MyMemoryUrl", null);
			Registry.Shared.SetAttribute("MT/MyMemoryUrl", "http://127.0.0.1:" + port + "/");
		}

		public void Dispose() {
			Registry.Shared.SetAttribute("MT/MyMemoryUrl", mOldUrl);
			mServer.Kill();
			mServer.WaitForExit();
			File.Delete(mTmx);
		}

		private static int FreePort() {
			// Port 0 asks the system for any free port, and the listener is stopped so the server
			// can take that port.
			var listener = new TcpListener(System.Net.IPAddress.Loopback, 0);
			listener.Start();
			int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		[Fact]
		public void MyMemoryGivesTheTranslationAndItsMatches() {
			var matches = new MyMemoryMT().MTString("The file was saved.", "en-US", "de-DE");

			Assert.Equal("Die Datei wurde gespeichert.", matches[0]);
			// The near match The files were saved. is returned among the matches, and the exact
			// match comes first.
			Assert.Contains("Die Dateien wurden gespeichert.", matches);
			// A sentence with no close entry gives an empty list or null, and ?? turns null into
			// an empty list.
			Assert.Empty(new MyMemoryMT().MTString("Nothing like it.", "en-US", "de-DE") ?? new System.Collections.Generic.List<string>());
		}

		[Fact]
		public void ControllerProtectsAndRestoresTags() {
			var controller = new LingoMTController("en-US", "de-DE");
			controller.AddWrapper(MTProviders.MYMEMORY);
			// The b tag is passed around OK as an XLIFF bpt/ept pair, with its markup escaped.
			TokenizedString source = TokenizedString.CreateFromXliff("Click <bpt id=\"1\">&lt;b&gt;</bpt>OK<ept id=\"1\">&lt;/b&gt;</ept> to continue.");

			var suggestions = controller.GetMTSuggestions(source);

			// The first key is taken as the best suggestion, and each key maps to the name of the
			// provider that gave it.
			ITokenizedString best = suggestions.Keys.First();
			Assert.Equal("Klicken Sie auf OK, um fortzufahren.", best.DisplayString);
			// The display string shows only text, but both tags, the bpt and the ept, are back in
			// the translation.
			Assert.Equal(2, best.Tags.Count);
			Assert.Contains("<bpt id=\"1\">", best.XliffString);
			Assert.Equal("MYMEMORY", suggestions[best]);
		}
	}
}
