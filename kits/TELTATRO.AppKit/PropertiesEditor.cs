using System.Windows.Forms;
using TELTATRO.CoreKit;

namespace TELTATRO.AppKit {
	/// <summary>
	/// An editor that shows its document's properties in the pages of a <see cref="PropertiesDialog"/> filling its body;
	/// the pages read and write them through the editor (<see cref="Editor.TryGetProperty"/>, <see cref="Editor.SetProperty"/>).
	/// </summary>
	public class PropertiesEditor : Editor {
		/// <summary>The dialog holding the property pages.</summary>
		public PropertiesDialog PropertiesDialog { get; private set; }

		/// <summary>The name of the page shown first.</summary>
		public string StartupPage { get; set; }

		/// <summary>Builds the window and the property pages.</summary>
		public override void Init() {
			base.Init();
			if (IsWorker)
				return;
			PropertiesDialog = new PropertiesDialog();
			PropertiesDialog.Caller = this;
			PropertiesDialog.PropertyHolder = this;
			LoadPropertyPages();
			TabPage startup = StartupPage == null ? null : PropertiesDialog.TabSheet.TabPages[StartupPage];
			if (startup != null)
				PropertiesDialog.TabSheet.SelectedTab = startup;
			PropertiesDialog.TopLevel = false;
			PropertiesDialog.FormBorderStyle = FormBorderStyle.None;
			PropertiesDialog.Dock = DockStyle.Fill;
			EditorBody.Controls.Add(PropertiesDialog);
			PropertiesDialog.Show();
		}

		/// <summary>Adds the property pages to <see cref="PropertiesDialog"/>: none in the base.</summary>
		protected virtual void LoadPropertyPages() {
		}

		/// <summary>Save, undo and redo (with the editor's type first when there is no menu).</summary>
		protected override void BuildStandardToolStripItems(ToolStrip strip) {
			if (!CanUseMenuStrip && TypeLabel != null) {
				Command.AddLabelTo(strip, TypeLabel);
				Command.AddSeparatorTo(strip);
			}
			new FileSaveCommand().AddTo(this, strip);
			Command.AddSeparatorTo(strip);
			new EditUndoCommand().AddTo(this, strip);
			new EditRedoCommand().AddTo(this, strip);
		}

		/// <summary>Reads the document again before taking it as reloaded.</summary>
		protected override bool OnFileReloadCommand(CommandContext cc) {
			if (!cc.InUpdate && CurrentUrl != null)
				Open1(CurrentUrl);
			return base.OnFileReloadCommand(cc);
		}
	}
}
