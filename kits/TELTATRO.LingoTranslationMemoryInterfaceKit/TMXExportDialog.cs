using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;

namespace TELTATRO.LingoTranslationMemoryInterfaceKit {
	/// <summary>Exports a translation memory of the project (or one used before) to a TMX file.</summary>
	public class TMXExportDialog : Dialog {
		readonly ITranslationMemoryController mTranslationMemory;
		readonly ComboBox mMemory = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
		readonly TextBox mFile = new TextBox();
		readonly Button mBrowse = new Button { Text = "Browse..." };

		/// <summary>The dialog, offering the memories of translationMemory (may be null) first.</summary>
		public TMXExportDialog(ITranslationMemoryController translationMemory) {
			mTranslationMemory = translationMemory;
			Text = "Export TMX";
			ClientSize = new Size(460, 120);
			int y = 12;
			TMDialogLayout.AddRow(this, "Translation memory:", mMemory, ref y);
			TMDialogLayout.AddRow(this, "TMX file:", mFile, ref y, mBrowse.Width + 6);
			TMDialogLayout.AddRowButton(this, mBrowse, y);
			TMDialogLayout.AddOkCancel(this);
		}

		/// <summary>The file written.</summary>
		public IUrl TMXFile { get; private set; }

		/// <summary>Lists the memories.</summary>
		protected override void OnDialogInit(EventArgs e) {
			base.OnDialogInit(e);
			AddList(mMemory, TMDialogLayout.KnownMemories(mTranslationMemory), true);
			if (mMemory.Items.Count > 0)
				mMemory.SelectedIndex = 0;
		}

		/// <summary>Browse picks the file.</summary>
		protected override bool OnControlClicked(Control c) {
			if (c != mBrowse)
				return base.OnControlClicked(c);
			using (var dlg = new SaveFileDialog { Filter = "TMX Files (*.tmx)|*.tmx|All Files (*.*)|*.*", DefaultExt = "tmx" })
				if (dlg.ShowDialog(this) == DialogResult.OK)
					mFile.Text = dlg.FileName;
			return true;
		}

		/// <summary>A memory and a file path must be given.</summary>
		protected override void OnValidateInput(CancelEventArgs e) {
			if (!ValidateNonEmpty(mMemory, "Translation memory") || !ValidateAbsolutePath(mFile, "TMX file"))
				e.Cancel = true;
			base.OnValidateInput(e);
		}

		/// <summary>Exports the memory; the dialog stays open when that fails.</summary>
		protected override void OnAcceptInput(EventArgs e) {
			IUrl memory = (IUrl)GetControl(mMemory);
			IUrl file = new Url(mFile.Text.Trim());
			var own = mTranslationMemory as TranslationMemoryController;
			TranslationMemoryController tm = own != null && own.ContainsConnection(memory) ? own : LingoTranslationMemoryController.Create(new List<IUrl> { memory }, new List<bool>());
			try {
				using (var dlg = new TMXThreadProgressDialog { Controller = new TMXExportController(tm, memory, file) })
					if (dlg.Run(this) != DialogResult.OK)
						return;
			} finally {
				if (tm != own)
					tm.Dispose();
			}
			TMXFile = file;
			base.OnAcceptInput(e);
		}
	}
}
