using System.Windows.Forms;
using TELTATRO.CoreKit;

namespace TELTATRO.AppKit {
	/// <summary>
	/// The Find and Replace pane ("FindAndReplace") of a main window: finds and replaces in the searchable view of the
	/// editor last entered (<see cref="FindAndReplacePaneViews.CurrentFindAndReplaceable"/>), and finds in the files
	/// of the open document's folder, listing the matches; a match opens its file at the match.
	/// </summary>
	public class FindAndReplacePaneView : PaneView {
		readonly MdiEditor mRoot;
		readonly TextBox mPhrase = new TextBox { Dock = DockStyle.Top };
		readonly TextBox mReplacePhrase = new TextBox { Dock = DockStyle.Top };
		readonly CheckBox mMatchCase = new CheckBox { Dock = DockStyle.Top, Text = "Match case" };
		readonly FindResultsPane mResults = new FindResultsPane { Dock = DockStyle.Fill, IntegralHeight = false };

		/// <summary>The pane of root.</summary>
		public FindAndReplacePaneView(MdiEditor root) {
			mRoot = root;
			Name = "FindAndReplace";
			Controls.Add(mResults);
			AddButton("Find in Files", FindInFiles).Visible = root.SupportsFindInFiles;
			AddButton("Replace All", delegate { if (Target != null) Target.ReplaceAll(NewContext()); });
			AddButton("Replace", delegate { if (Target != null) Target.Replace(NewContext()); });
			AddButton("Find Next", delegate { if (Target != null) Target.Find(NewContext()); });
			Controls.Add(mMatchCase);
			Controls.Add(mReplacePhrase);
			Controls.Add(mPhrase);
			mResults.DoubleClick += delegate {
				FindInFileEntry entry = mResults.SelectedItem as FindInFileEntry;
				if (entry != null)
					mRoot.OpenContainedEditor(new Url(entry.Url) { Tag = entry.FindSelection });
			};
		}

		static IFindAndReplaceable Target {
			get { return FindAndReplacePaneViews.CurrentFindAndReplaceable; }
		}

		Button AddButton(string text, System.EventHandler click) {
			Button b = new Button { Dock = DockStyle.Top, Text = text };
			b.Click += click;
			Controls.Add(b);
			return b;
		}

		/// <summary>The search typed in the pane, kept as the last search.</summary>
		FindAndReplaceContext NewContext() {
			FindAndReplaceContext fc = new FindAndReplaceContext(mPhrase.Text, mMatchCase.Checked) { ReplacePhrase = mReplacePhrase.Text, ResultsPane = mResults };
			FindAndReplacePaneViews.CurrentContext = fc;
			return fc;
		}

		/// <summary>Lists the matches in the files under the folder of the main window's document.</summary>
		void FindInFiles(object sender, System.EventArgs e) {
			mResults.Items.Clear();
			if (mRoot.CurrentUrl == null)
				return;
			FindAndReplaceContext fc = NewContext();
			foreach (Url file in FileSystem.Shared.CollectFiles(mRoot.CurrentUrl.ToFolder(), mRoot.GetFindFilePatterns("translatables"), FileTreeOperation.DirectoryAndFile))
				mRoot.FindInFile(file, fc);
		}
	}
}
