using System;
using System.Globalization;
using System.Windows.Forms;
using TELTATRO.CoreKit;

namespace TELTATRO.LicensingKit {
	/// <summary>
	/// A program's licence. No licence key ships and none can be entered, so the program runs as a trial
	/// (<see cref="GlobalVariables.InTrial"/>) for <see cref="TrialLength"/> days counted from its first run,
	/// which is kept in the registry.
	/// </summary>
	public class LicenseController {
		string mProgramTitle;
		bool mSilent;
		IWin32Window mOwner;

		#region Construction

		/// <summary>The licence of the running program (<see cref="GlobalVariables.ProgramTitle"/>).</summary>
		public LicenseController() : this(GlobalVariables.ProgramTitle, false, null) {
		}

		/// <summary>The licence of the program programTitle; silent shows no messages; owner owns the messages.</summary>
		public LicenseController(string programTitle, bool silent, IWin32Window owner) {
			mProgramTitle = programTitle;
			mSilent = silent;
			mOwner = owner;
		}

		#endregion
		#region Settings

		/// <summary>The public key that licence keys are checked with.</summary>
		public IUrl PublicKey { get; set; }

		/// <summary>The page where a licence is bought.</summary>
		public string ECommercePage { get; set; }

		/// <summary>The icon of the licence wizard.</summary>
		public IUrl WizardIcon { get; set; }

		/// <summary>The licence wizard's colour, e.g. "#FFf6861f".</summary>
		public string WizardColorTheme { get; set; }

		/// <summary>The folder of the licence wizard's theme.</summary>
		public IUrl WizardThemePath { get; set; }

		/// <summary>What registering brings.</summary>
		public string RegisterBenefits { get; set; }

		/// <summary>What the trial can't do.</summary>
		public string TrialLimitations { get; set; }

		/// <summary>How many days the trial lasts.</summary>
		public int TrialLength { get; set; }

		/// <summary>The trial's version: each version has its own first-run date.</summary>
		public int TrialVersion { get; set; }

		/// <summary>The version of the licence keys, e.g. "8".</summary>
		public string KeyVersion { get; set; }

		#endregion
		#region Trial

		/// <summary>
		/// Counts this run against the trial and sets <see cref="GlobalVariables.InTrial"/>.
		/// Returns the days left; 0 or less when the trial has ended.
		/// </summary>
		public int CheckTrial() {
			GlobalVariables.InTrial = true;
			string path = "Licensing/" + mProgramTitle + "/Trial" + TrialVersion;
			DateTime now = DateTime.Now;
			DateTime first = now, last = now;
			StringList record = Registry.SharedTorbeTra.GetProtectedStringList(path);
			if (Registry.SharedTorbeTra.GetAttributeString(path) != null) {
				// A record that can't be read was changed by hand: the trial is over.
				if (record.Count != 2 || !TryParse(record[0], out first) || !TryParse(record[1], out last))
					return 0;
				// The clock never goes back for the trial.
				if (now < last)
					now = last;
			}
			Registry.SharedTorbeTra.SetProtectedList(path, new StringList { ToText(first), ToText(now) });
			return TrialLength - (now.Date - first.Date).Days;
		}

		/// <summary>
		/// Releases this computer's activation so that the key can be used elsewhere.
		/// No key is ever activated here, so there is nothing to release; the trial record stays.
		/// </summary>
		public void ReleaseActivation() {
			if (!mSilent)
				MessageBox.Show(mOwner, mProgramTitle + " is not activated on this computer: there is no activation to release.", mProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		static string ToText(DateTime date) {
			return date.Ticks.ToString(CultureInfo.InvariantCulture);
		}

		static bool TryParse(string text, out DateTime date) {
			long ticks;
			bool ok = long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out ticks) && ticks >= DateTime.MinValue.Ticks && ticks <= DateTime.MaxValue.Ticks;
			date = ok ? new DateTime(ticks) : DateTime.MinValue;
			return ok;
		}

		#endregion
	}
}
