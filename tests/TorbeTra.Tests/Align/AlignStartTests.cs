/*
 * Runs the Align application's main MDI editor end to end on project files written to a temporary
 * folder. It checks the title and menus, the file map and its type filter, a pair opened and saved
 * with an extra cell, a local translation memory made through its dialog, statistics, and a second
 * project replacing and then reopening the first. Modal dialogs are answered from a WinForms
 * timer: Invoke stores a driver and runs the action, and OnIdle hands the topmost modal form to
 * that driver once. The registry's list of memory providers is saved first and restored in
 * finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using App.Align;
using TELTATRO.AlignFileEditorKit;
using TELTATRO.AlignMdiEditorApi;
using TELTATRO.LingoMdiEditorApi;
using TELTATRO.LingoTranslationMemoryInterfaceKit;
using TELTATRO.AlignFileMapKit;
using TELTATRO.AlignMdiEditorKit;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using Xunit;

namespace TorbeTra.Tests.Align {
	/// <summary>
	/// Jobs A1, A3, A4 and A6 from Align's start: the main window's title and menus, a .lialign opened into the file map
	/// (filtered by file type, a pair opened, changed and saved), and a local translation memory created and put on the memories' list.
	/// </summary>
	public class AlignStartTests : IDisposable {
		private readonly string mFolder = Path.Combine(Path.GetTempPath(), "alignstart-" + Guid.NewGuid().ToString("N"));

		private AlignMdiEditor mEditor;
		private Action<Form> mDriver;

		public void Dispose() {
			Directory.Delete(mFolder, true);
		}

		// answers the next modal dialog the editor shows
		private void OnIdle(object sender, EventArgs e) {
			// The last visible modal form in OpenForms is the one on top; ThreadProgressDialog is
			// skipped so that a progress window is not answered in place of the dialog.
			Form dialog = System.Windows.Forms.Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && !(f is ThreadProgressDialog));
			if (dialog == null || mDriver == null)
				return;
			// The driver is cleared before it runs, so ticks that come while the dialog closes, or
			// while a later dialog is open, do nothing.
			Action<Form> driver = mDriver;
			mDriver = null;
			driver(dialog);
		}

		private void Invoke(Command command, Action<Form> driver) {
			Invoke(() => Assert.True(CommandRouter.TryInvoke(mEditor, mEditor, command)), driver);
		}

		/// <summary>
		/// This is the WinForms timer, so its ticks run only while the action pumps messages, as a
		/// modal dialog's loop does. Disposing it after the action returns stops it.
		/// </summary>
		private void Invoke(Action action, Action<Form> driver) {
			mDriver = driver;
			var timer = new Timer { Interval = 100 };
			timer.Tick += OnIdle;
			timer.Start();
			action();
			timer.Dispose();
		}

		[Fact]
		public void MainWindowHasItsMenusAndOpensAProject() {
			Directory.CreateDirectory(Path.Combine(mFolder, "Source"));
			Directory.CreateDirectory(Path.Combine(mFolder, "Target"));
			File.WriteAllText(Path.Combine(mFolder, "Source", "a_1.htm.liseg"), "<SegmentList xml:lang=\"en-US\" Category=\"Source\"><Segment>Hello.</Segment></SegmentList>");
			File.WriteAllText(Path.Combine(mFolder, "Target", "a_2.htm.liseg"), "<SegmentList xml:lang=\"de-DE\" Category=\"Target\"><Segment>Hallo.</Segment></SegmentList>");
			string lialign = Path.Combine(mFolder, "P.lialign");
			File.WriteAllText(lialign, "<AlignProject SourceLanguage=\"en-US\" xml:lang=\"de-DE\" Source=\"Source/\" Target=\"Target/\"><FileMap>"
				+ "<Map Type=\"htm\"><Source Url=\"a_1.htm.liseg\" Count=\"1\"/><Target Url=\"a_2.htm.liseg\" Count=\"1\"/></Map></FileMap></AlignProject>");
			// The copy is made before the txt pair is appended below, so Q.lialign maps only the
			// htm pair.
			File.Copy(lialign, Path.Combine(mFolder, "Q.lialign")); // a second project, of the htm pair only

			File.WriteAllText(Path.Combine(mFolder, "Source", "b_3.txt.liseg"), "<SegmentList xml:lang=\"en-US\" Category=\"Source\"><Segment>One.</Segment></SegmentList>");
			File.WriteAllText(Path.Combine(mFolder, "Target", "b_4.txt.liseg"), "<SegmentList xml:lang=\"de-DE\" Category=\"Target\"><Segment>Eins.</Segment></SegmentList>");
			File.WriteAllText(lialign, File.ReadAllText(lialign).Replace("</FileMap>", "<Map Type=\"txt\"><Source Url=\"b_3.txt.liseg\" Count=\"1\"/><Target Url=\"b_4.txt.liseg\" Count=\"1\"/></Map></FileMap>"));

			new AlignApplication().StartUpShared();
			using (var editor = mEditor = new AlignMdiEditor()) {
				editor.Init();
				editor.Show();

				Assert.Equal("TorbeTra Align", editor.Text);
				// The captions are compared with the "&" mnemonic markers removed.
				Assert.Equal(new[] { "File", "Edit", "Translate", "View", "Tools", "Window", "Help" },
					editor.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text.Replace("&", "")));

				Assert.True(editor.OpenContainedEditor(new Url(lialign)));
				var map = (AlignFileMapEditor)editor.FindPaneView("FileMapPane");
				((IUIUpdateConsumer)map).InitiateUpdate();
				DataGridView grid = map.EditorBody.Controls.OfType<AlignMapPaneView>().Single().GridView;
				// Only one of the two mapped pairs is listed, because the map starts filtered to
				// one file type.
				Assert.Equal(1, grid.RowCount);
				Assert.Equal(1, grid["SourceCount", 0].Value);

				// The filter command takes the file type as its argument. The row names the pair
				// as "b.txt", without the number and the .liseg ending of "b_3.txt.liseg".
				Assert.True(CommandRouter.TryInvoke(map, map, new ViewFilterFilesCommand(), "txt"));
				Assert.Equal("b.txt", grid["Source", 0].Value);
				Assert.True(editor.OpenContainedEditor(new Url(Path.Combine(mFolder, "Source", "b_3.txt.liseg"))));
				Assert.Single(editor.ContainedEditors.OfType<AlignFileEditor>());

				// a blank cell added to the pair and saved: the map shows the saved count
				var pair = editor.ContainedEditors.OfType<AlignFileEditor>().Single();
				var pane = pair.EditorBody.Controls.OfType<AlignPaneView>().Single();
				// The added cell raises the saved source count from 1 to 2, and the map's row
				// shows that new count once the pair is saved.
				pane.GridView.Rows[0].Cells["Source"].Selected = true;
				Assert.True(CommandRouter.TryInvoke(pane, pane, new EditAddCellCommand()));
				Assert.True(pair.Save());
				Assert.Equal(2, grid["SourceCount", 0].Value);

				// The providers list is shared through the registry, so it is kept here and put
				// back in finally even if an assertion fails.
				StringList providers = Registry.SharedTorbeTra.GetProtectedStringList(GlobalVariables.TranslationMemoryProvidersKey);
				string name = "AlignTest" + Guid.NewGuid().ToString("N");
				try {
					// The driver types the database name into the dialog and clicks its accept
					// button.
					Invoke(new ToolsCreateLocalTranslationMemoryCommand(), f => { ((NewLiteDatabaseDialog)f).DatabaseName = name; ((IButtonControl)f.AcceptButton).PerformClick(); });
					Assert.True(pair.ContainsFocus); // the dialog closed, the keyboard (Ctrl+S) reaches the pair again
					// UA.ConfirmOK shows a message box, and the driver closes it by setting its
					// DialogResult to OK.
					Invoke(() => UA.ConfirmOK("Uploaded 2 new segments."), f => f.DialogResult = DialogResult.OK);
					Assert.True(pair.ContainsFocus); // and after a message box
					// The new memory is expected first on the providers list, and its file name
					// without extension is the name that was typed.
					IUrl local = new Url(Registry.SharedTorbeTra.GetProtectedStringList(GlobalVariables.TranslationMemoryProvidersKey).First());
					Assert.Equal(name, local.NameWithoutExtension);
					Assert.True(local.DoesFileExist());

					Assert.True(CommandRouter.TryInvoke(editor, editor, new ToolsComputeStatisticsCommand()));
					Assert.Single(Directory.GetFiles(mFolder, "Statistics.html", SearchOption.AllDirectories));
					Assert.Single(editor.ContainedEditors.OfType<WebBrowserEditor>());
					// The memory file is deleted inside try, so the registry is still restored if
					// the deletion fails.
					File.Delete(local.ToFileSystemPath());
				} finally {
					Registry.SharedTorbeTra.SetProtectedList(GlobalVariables.TranslationMemoryProvidersKey, providers);
				}
				// the second project closes the first and its map: the new map starts from its own default filter
				Assert.True(editor.OpenContainedEditor(new Url(Path.Combine(mFolder, "Q.lialign"))));
				// Opening Q.lialign disposed the old map, so the map pane is looked up again and
				// refreshed before its grid is read.
				Assert.True(map.IsDisposed);
				map = (AlignFileMapEditor)editor.FindPaneView("FileMapPane");
				((IUIUpdateConsumer)map).InitiateUpdate();
				grid = map.EditorBody.Controls.OfType<AlignMapPaneView>().Single().GridView;
				Assert.Equal(new[] { "a.htm" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Source"].Value));
				editor.CloseCurrentProject();

				// closed, then opened again: the file map lists its pair
				Assert.True(editor.OpenContainedEditor(new Url(Path.Combine(mFolder, "Q.lialign"))));
				map = (AlignFileMapEditor)editor.FindPaneView("FileMapPane");
				((IUIUpdateConsumer)map).InitiateUpdate();
				grid = map.EditorBody.Controls.OfType<AlignMapPaneView>().Single().GridView;
				Assert.Equal(new[] { "a.htm" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Source"].Value));
				editor.CloseCurrentProject();
			}
		}
	}
}
