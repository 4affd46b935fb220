/*
 * Lets the user choose a TMX file and a translation memory, checks the input, then runs a
 * TMXImportController inside a TMXThreadProgressDialog. The memories offered come from
 * TMDialogLayout.KnownMemories: those of the given controller first, then ones stored in the
 * registry. On accept, the dialog reuses the given controller when it already holds the chosen
 * memory; otherwise it creates a controller for that one memory and disposes it afterwards. The
 * dialog closes only when the progress dialog returns OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;

namespace TELTATRO.LingoTranslationMemoryInterfaceKit {
	/// <summary>Imports a TMX file into a translation memory of the project (or one used before).</summary>
	public class TMXImportDialog : Dialog {
		readonly ITranslationMemoryController mTranslationMemory;
		readonly TextBox mFile = new TextBox();
		readonly Button mBrowse = new Button { Text = "Browse..." };
		readonly ComboBox mMemory = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };

		/// <summary>The dialog, offering the memories of translationMemory (may be null) first.</summary>
		public TMXImportDialog(ITranslationMemoryController translationMemory) {
			mTranslationMemory = translationMemory;
			Text = "Import TMX";
			ClientSize = new Size(460, 120);
			int y = 12;
			// The file row leaves room for Browse: the button's width plus a 6 pixel gap.
			// AddRowButton then uses the advanced y to place the button on that row.
			TMDialogLayout.AddRow(this, "TMX file:", mFile, ref y, mBrowse.Width + 6);
			TMDialogLayout.AddRowButton(this, mBrowse, y);
			TMDialogLayout.AddRow(this, "Into:", mMemory, ref y);
			TMDialogLayout.AddOkCancel(this);
		}

		/// <summary>Lists the memories.</summary>
		protected override void OnDialogInit(EventArgs e) {
			base.OnDialogInit(e);
			AddList(mMemory, TMDialogLayout.KnownMemories(mTranslationMemory), true);
			// Selects the first memory. With none listed, the combo stays empty and
			// ValidateNonEmpty rejects the input.
			if (mMemory.Items.Count > 0)
				mMemory.SelectedIndex = 0;
		}

		/// <summary>Browse picks the file.</summary>
		protected override bool OnControlClicked(Control c) {
			if (c != mBrowse)
				return base.OnControlClicked(c);
			using (var dlg = new OpenFileDialog { Filter = "TMX Files (*.tmx)|*.tmx|All Files (*.*)|*.*" })
				if (dlg.ShowDialog(this) == DialogResult.OK)
					mFile.Text = dlg.FileName;
			return true;
		}

		/// <summary>The file must exist and a memory be chosen.</summary>
		protected override void OnValidateInput(CancelEventArgs e) {
			// The file's existence is checked only after the path is absolute and a memory is
			// chosen, so the user sees one message at a time.
			if (!ValidateAbsolutePath(mFile, "TMX file") || !ValidateNonEmpty(mMemory, "Translation memory")) {
				e.Cancel = true;
			} else if (!new Url(mFile.Text.Trim()).DoesFileExist()) {
				UA.ReportException("The file " + mFile.Text.Trim() + " does not exist.");
				e.Cancel = true;
			}
			base.OnValidateInput(e);
		}

		/// <summary>Imports the file; the dialog stays open when that fails.</summary>
		protected override void OnAcceptInput(EventArgs e) {
			IUrl memory = (IUrl)GetControl(mMemory);
			var own = mTranslationMemory as TranslationMemoryController;
			// When own is null or does not hold the chosen memory, a new controller is made for
			// that memory alone.
			TranslationMemoryController tm = own != null && own.ContainsConnection(memory) ? own : LingoTranslationMemoryController.Create(new List<IUrl> { memory }, new List<bool>());
			try {
				using (var dlg = new TMXThreadProgressDialog { Controller = new TMXImportController(new Url(mFile.Text.Trim()), memory, tm) })
					if (dlg.Run(this) != DialogResult.OK)
						return;
			} finally {
				// Only a controller created here is disposed; the caller's controller stays open.
				if (tm != own)
					tm.Dispose();
			}
			// Reached only when the import dialog returned OK.
			base.OnAcceptInput(e);
		}
	}
}
