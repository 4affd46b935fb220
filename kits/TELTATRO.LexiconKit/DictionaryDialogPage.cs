using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;

namespace TELTATRO.LexiconKit {
	/// <summary>
	/// The options page of the spelling dictionaries: lists the installed dictionaries and where to add more,
	/// and edits the words the user ignores in every document.
	/// </summary>
	public class DictionaryDialogPage : Dialog {
		readonly ListBox mDictionaries;
		readonly TextBox mIgnoredWords;

		/// <summary>A page with the dictionary list and the ignored words box.</summary>
		public DictionaryDialogPage() {
			Text = "Dictionaries";
			ClientSize = new Size(400, 360);
			DictionaryController controller = DictionaryController.GetInstance();
			AnchorStyles wide = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			Label installed = new Label { Text = "Installed dictionaries:", AutoSize = true, Location = new Point(8, 8) };
			mDictionaries = new ListBox { Location = new Point(8, 28), Size = new Size(384, 120), Anchor = wide };
			Label folder = new Label { Text = "Add word lists named <language>.dic (e.g. en-US.dic) to " + controller.UserFolder.ToFileSystemPath(), Location = new Point(8, 152), Size = new Size(384, 32), Anchor = wide };
			Label ignored = new Label { Text = "Words ignored in every document (one a line):", AutoSize = true, Location = new Point(8, 190) };
			mIgnoredWords = new TextBox { Multiline = true, AcceptsReturn = true, ScrollBars = ScrollBars.Vertical, Location = new Point(8, 210), Size = new Size(384, 142), Anchor = wide | AnchorStyles.Bottom };
			Controls.AddRange(new Control[] { installed, mDictionaries, folder, ignored, mIgnoredWords });
		}

		/// <summary>Fills the list and the ignored words.</summary>
		protected override void OnDialogInit(EventArgs e) {
			base.OnDialogInit(e);
			DictionaryController controller = DictionaryController.GetInstance();
			foreach (KeyValuePair<string, IUrl> pair in controller.GetInstalledDictionaries())
				mDictionaries.Items.Add(string.Format("{0}  ({1})", pair.Key, pair.Value.ToFileSystemPath()));
			if (mDictionaries.Items.Count == 0)
				mDictionaries.Items.Add("(none: spelling is not checked)");
			mIgnoredWords.Text = controller.UserIgnoredWords.ToString().Replace(";", Environment.NewLine);
		}

		/// <summary>Saves the ignored words.</summary>
		protected override void OnAcceptInput(EventArgs e) {
			DictionaryController controller = DictionaryController.GetInstance();
			controller.UserIgnoredWords.Load(mIgnoredWords.Text);
			controller.SaveUserIgnoredWords();
			base.OnAcceptInput(e);
		}
	}
}
