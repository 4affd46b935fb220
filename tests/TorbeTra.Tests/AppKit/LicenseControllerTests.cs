/*
 * Exercises trial-mode licensing under a licensing title unique to each test instance, whose
 * registry tree Dispose deletes so runs never share a trial record. One test shows that two
 * controllers created in turn both report the full 30 days and set the global trial flag. The
 * other overwrites the stored Trial26 value and expects no days left while the flag stays set.
 */
using System;
using TELTATRO.CoreKit;
using TELTATRO.LicensingKit;
using Xunit;

namespace TorbeTra.Tests.AppKit {
	/// <summary>
	/// With no key, the program runs in trial mode, counted from the first run, and a changed record ends the trial.
	/// </summary>
	public class LicenseControllerTests : IDisposable {
		private readonly string mTitle = "Test Lingo " + Guid.NewGuid().ToString("N");

		public void Dispose() {
			Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(@"Software\TorbeTra\Licensing\" + mTitle, false);
		}

		private LicenseController NewController() {
			return new LicenseController(mTitle, true, null) { TrialLength = 30, TrialVersion = 26 };
		}

		[Fact]
		public void RunsInTrialCountedFromTheFirstRun() {
			GlobalVariables.InTrial = false;

			Assert.Equal(30, NewController().CheckTrial());
			Assert.True(GlobalVariables.InTrial);
			Assert.Equal(30, NewController().CheckTrial());
			Assert.True(GlobalVariables.InTrial);
		}

		[Fact]
		public void ChangedTrialRecordEndsTheTrial() {
			NewController().CheckTrial();
			using (var key = new Registry(Registry.SharedTorbeTra, "Licensing/" + mTitle)) {
				key.SetAttribute("Trial26", "edited");
			}

			Assert.True(NewController().CheckTrial() <= 0);
			Assert.True(GlobalVariables.InTrial);
		}
	}
}
