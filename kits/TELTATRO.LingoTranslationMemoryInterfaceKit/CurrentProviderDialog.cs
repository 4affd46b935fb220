using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.LingoMdiEditorApi;

namespace TELTATRO.LingoTranslationMemoryInterfaceKit {
	/// <summary>
	/// Picks the translation memories of a project among those used before: each can be used, and read-only.
	/// Memories are added from a file or made through the local / server commands of the caller. As the
	/// "Translation Memory" page of the new-project wizard, it puts its choice into the wizard's attribute_TranslationMemory.
	/// </summary>
	public class CurrentProviderDialog : Dialog {
		readonly bool mIsWizardPage;
		readonly DataGridView mGrid = new DataGridView {
			AllowUserToAddRows = false, AllowUserToDeleteRows = false, AllowUserToResizeRows = false, RowHeadersVisible = false,
			SelectionMode = DataGridViewSelectionMode.FullRowSelect, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, Height = 150
		};
		readonly Button mAdd = new Button { Text = "Add File...", AutoSize = true };
		readonly Button mNewLocal = new Button { Text = "New Local...", AutoSize = true };
		readonly Button mNewServer = new Button { Text = "New Server...", AutoSize = true };
		readonly Button mAlign = new Button { Text = "Align...", AutoSize = true };
		readonly CheckBox mApply = new CheckBox { Name = "sync_attribute_UseTranslationMemory", Text = "Apply exact matches from the translation memories to the new project" };
		ITranslationMemoryController mTranslationMemory;
		bool mChanged;

		/// <summary>The dialog.</summary>
		public CurrentProviderDialog() : this(false) {
		}

		/// <summary>The dialog, or the page of a wizard when isWizardPage.</summary>
		public CurrentProviderDialog(bool isWizardPage) {
			mIsWizardPage = isWizardPage;
			Text = "Translation Memories";
			ClientSize = new Size(480, isWizardPage ? 250 : 270);
			mGrid.Columns.Add(new DataGridViewCheckBoxColumn { HeaderText = "Use", FillWeight = 15 });
			mGrid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Translation Memory", ReadOnly = true, FillWeight = 70 });
			mGrid.Columns.Add(new DataGridViewCheckBoxColumn { HeaderText = "Read-only", FillWeight = 15 });
			mGrid.CurrentCellDirtyStateChanged += (sender, e) => mGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
			mGrid.CellValueChanged += (sender, e) => mChanged = true;
			int y = 12;
			TMDialogLayout.AddRow(this, null, mGrid, ref y);
			int x = 12;
			foreach (Button b in new[] { mAdd, mNewLocal, mNewServer, mAlign }) {
				b.Location = new Point(x, y);
				Controls.Add(b);
				x += b.PreferredSize.Width + 6;
			}
			y += mAdd.PreferredSize.Height + 8;
			if (isWizardPage)
				TMDialogLayout.AddRow(this, null, mApply, ref y);
			else
				TMDialogLayout.AddOkCancel(this);
		}

		/// <summary>The chosen memories (null when none is used), with the thresholds of the controller given.</summary>
		public ITranslationMemoryController TranslationMemory {
			get {
				if (mChanged)
					Rebuild();
				return mTranslationMemory;
			}
			set {
				mTranslationMemory = value;
				mChanged = false;
				if (mGrid.Columns.Count > 0 && IsHandleCreated)
					LoadRows();
			}
		}

		/// <summary>Hides the button that starts Align (for Align itself).</summary>
		public void SetAlignButtonVisibility() {
			mAlign.Visible = false;
		}

		/// <summary>Lists the memories.</summary>
		protected override void OnDialogInit(EventArgs e) {
			base.OnDialogInit(e);
			LoadRows();
		}

		/// <summary>As a wizard page: shows its heading and leads to the languages.</summary>
		protected override void OnDialogActivated(EventArgs e) {
			base.OnDialogActivated(e);
			if (mIsWizardPage) {
				WizardDialog.WizardSubheading = "Choose the translation memories of the project...";
				WizardDialog.SetNextPage("SelectLanguage");
			}
		}

		/// <summary>Adds a file, makes a memory through the caller's commands, or starts Align.</summary>
		protected override bool OnControlClicked(Control c) {
			if (c == mAdd) {
				using (var dlg = new OpenFileDialog { Filter = "Translation Memories (*.db;*.lidb)|*.db;*.lidb|All Files (*.*)|*.*" }) {
					if (dlg.ShowDialog(this) == DialogResult.OK) {
						TMDialogLayout.RememberMemory(new Url(dlg.FileName));
						AddRows(new Url(dlg.FileName));
					}
				}
			} else if (c == mNewLocal || c == mNewServer) {
				HashSet<string> known = new HashSet<string>(Registry.SharedTorbeTra.GetProtectedStringList(GlobalVariables.TranslationMemoryProvidersKey));
				Command command = c == mNewLocal ? (Command)new ToolsCreateLocalTranslationMemoryCommand() : new ToolsInstallServerTranslationMemoryCommand();
				CommandRouter.TryInvoke(Caller ?? FindForm(), c, command);
				AddRows(Registry.SharedTorbeTra.GetProtectedStringList(GlobalVariables.TranslationMemoryProvidersKey).Where(s => !known.Contains(s)).Select(s => (IUrl)new Url(s)).ToArray());
			} else if (c == mAlign) {
				CommandRouter.TryInvoke(Caller ?? FindForm(), c, new ToolsLaunchAlignCommand());
			} else {
				return base.OnControlClicked(c);
			}
			return true;
		}

		/// <summary>As a wizard page, hands the choice to the wizard.</summary>
		protected override void OnValidateInput(CancelEventArgs e) {
			if (mIsWizardPage && RootDialog.PropertyBag != null)
				RootDialog.PropertyBag["attribute_TranslationMemory"] = TranslationMemory;
			base.OnValidateInput(e);
		}

		void LoadRows() {
			mGrid.Rows.Clear();
			if (mTranslationMemory != null)
				foreach (ITranslationMemoryConnection c in mTranslationMemory.TMConnections)
					mGrid.Rows[mGrid.Rows.Add(true, TranslationMemoryController.DisplayString(c.ConnectionUrl), c.IsReadOnly)].Tag = c.ConnectionUrl;
			foreach (DialogItem item in TMDialogLayout.KnownMemories(null))
				if (!Rows().Any(r => r.Tag.Equals(item.Value)))
					mGrid.Rows[mGrid.Rows.Add(false, item.Label, false)].Tag = item.Value;
			mChanged = false;
		}

		void AddRows(params IUrl[] urls) {
			foreach (IUrl url in urls) {
				DataGridViewRow row = Rows().FirstOrDefault(r => r.Tag.Equals(url));
				if (row == null)
					mGrid.Rows[mGrid.Rows.Add(true, TranslationMemoryController.DisplayString(url), false)].Tag = url;
				else
					row.Cells[0].Value = true;
				mChanged = true;
			}
		}

		IEnumerable<DataGridViewRow> Rows() {
			return mGrid.Rows.Cast<DataGridViewRow>();
		}

		void Rebuild() {
			List<DataGridViewRow> used = Rows().Where(r => true.Equals(r.Cells[0].Value)).ToList();
			ITranslationMemoryController old = mTranslationMemory;
			mTranslationMemory = null;
			if (used.Count > 0) {
				LingoTranslationMemoryController tm = LingoTranslationMemoryController.Create(used.Select(r => (IUrl)r.Tag).ToList(), used.Select(r => true.Equals(r.Cells[2].Value)).ToList());
				if (old != null) {
					tm.AcceptFuzzyThreshold = old.AcceptFuzzyThreshold;
					tm.SuggestionThreshold = old.SuggestionThreshold;
				}
				mTranslationMemory = tm;
			}
			mChanged = false;
		}
	}
}
