using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TELTATRO.AppKit;

namespace TELTATRO.LingoMachineTranslationKit {
	/// <summary>
	/// Picks the machine translation providers of a project; Settings opens <see cref="MTOptionsDialog"/> at the selected provider.
	/// </summary>
	public class MTProviderDialog : Dialog {
		readonly string mSourceLanguage;
		readonly string mTargetLanguage;
		readonly CheckedListBox mProviders = new CheckedListBox { CheckOnClick = true, IntegralHeight = false, Location = new Point(12, 32), Size = new Size(300, 80) };
		readonly Button mSettings = new Button { Text = "Settings...", Location = new Point(12, 122), AutoSize = true };
		IMTController mMTController;

		/// <summary>The dialog for the language pair, showing the providers of controller.</summary>
		public MTProviderDialog(string sourceLanguage, string targetLanguage, IMTController controller) {
			mSourceLanguage = sourceLanguage;
			mTargetLanguage = targetLanguage;
			Text = "Machine Translation Provider";
			ClientSize = new Size(324, 192);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MinimizeBox = MaximizeBox = false;
			Button ok = new Button { Text = "OK", Location = new Point(156, 157) };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(237, 157) };
			Controls.AddRange(new Control[] { new Label { Text = "Machine translate with:", Location = new Point(12, 12), AutoSize = true }, mProviders, mSettings, ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;
			mProviders.Items.AddRange(new object[] {
				new DialogItem(MTProviders.GOOGLE, "Google"), new DialogItem(MTProviders.MICROSOFT, "Microsoft"),
				new DialogItem(MTProviders.MYMEMORY, "MyMemory"), new DialogItem(MTProviders.BEGLOBAL, "BeGlobal") });
			MTController = controller;
		}

		/// <summary>The providers: those checked when set; once accepted, a new controller of the chosen ones.</summary>
		public IMTController MTController {
			get { return mMTController; }
			set {
				mMTController = value;
				// An item is checked when some wrapper's MTProviderName equals its MTProviders
				// member's name; a null controller unchecks all.
				for (int i = 0; i < mProviders.Items.Count; i++)
					mProviders.SetItemChecked(i, value != null && value.Wrappers.Any(w => w.MTProviderName() == ((DialogItem)mProviders.Items[i]).Value.ToString()));
			}
		}

		/// <summary>Settings opens the providers' settings at the selected provider.</summary>
		protected override bool OnControlClicked(Control c) {
			if (c != mSettings)
				return base.OnControlClicked(c);
			// Opens at the highlighted provider, which need not be checked; with none highlighted
			// it opens at Google. Wrappers read their settings on each use, so what is stored
			// there applies to them too.
			using (MTOptionsDialog d = new MTOptionsDialog()) {
				if (mProviders.SelectedItem != null)
					d.SetControlFocus((MTProviders)((DialogItem)mProviders.SelectedItem).Value);
				d.Run(this);
			}
			// The click is handled here and does not reach the base dialog.
			return true;
		}

		/// <summary>Makes the controller of the checked providers.</summary>
		protected override void OnAcceptInput(EventArgs e) {
			// A new controller replaces the one passed in, which is left as it was; wrappers
			// follow the list's order, and with nothing checked it has none and gives no
			// suggestions.
			LingoMTController controller = new LingoMTController(mSourceLanguage, mTargetLanguage);
			foreach (DialogItem item in mProviders.CheckedItems)
				controller.AddWrapper((MTProviders)item.Value);
			mMTController = controller;
			base.OnAcceptInput(e);
		}
	}
}
