using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using App.Lingo;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.LingoControlsKit;
using TELTATRO.LingoFileBrowserKit;
using TELTATRO.LingoMachineTranslationKit;
using TELTATRO.LingoMdiEditorApi;
using TELTATRO.LingoMdiEditorKit;
using TELTATRO.LingoProjectKit;
using TELTATRO.LingoTermbaseKit;
using TELTATRO.LingoTranslationMemoryInterfaceKit;
using TELTATRO.TextUtilitiesKit;
using TELTATRO.XliffKit;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace TorbeTra.Tests.LingoTM {
	/// <summary>
	/// Jobs L9, L10, L12 and L13 from Lingo's start, through LingoMdiEditor's own handlers: apply a translation memory to a
	/// project, upload a folder chosen in the file list, TMX export and import, a server memory installed then copied to a new
	/// version (Update Database), machine translation of a project through the MyMemory stand-in, TBX export then import from
	/// Manage Termbases, and an old .litdb migrated.
	/// </summary>
	public class LingoTMTests : IDisposable {
		private readonly string mFolder = Path.Combine(Path.GetTempPath(), "lingotm-" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// Holds the expected dialogs in the order they appear, each as a dialog type and the
		/// action to run on it; OnTick only looks at the head of the queue.
		/// </summary>
		private readonly Queue<KeyValuePair<Type, Action<Form>>> mDrivers = new Queue<KeyValuePair<Type, Action<Form>>>();
		/// <summary>
		/// Collects message box texts, driver exceptions and unanswered dialogs, which the
		/// assertions read and Run's failure text lists.
		/// </summary>
		private readonly List<string> mMessages = new List<string>();
		/// <summary>
		/// The provider list as it was before the test; Dispose writes it back because installing a
		/// server memory adds entries.
		/// </summary>
		private readonly StringList mProviders;
		private LingoMdiEditor mEditor;
		/// <summary>
		/// True from the moment a driver is posted with BeginInvoke until it starts, so the ticks
		/// in between leave that dialog alone.
		/// </summary>
		private bool mPending;
		/// <summary>
		/// mWaiting is the unexpected dialog being timed, and mWaitingTicks counts the ticks it has
		/// been seen; at 100 ms a tick, 50 ticks is about 5 s.
		/// </summary>
		private Form mWaiting;
		private int mWaitingTicks;

		public LingoTMTests() {
			Directory.CreateDirectory(Path.Combine(mFolder, "src"));
			new LingoApplication().StartUpShared();
			// Registry.SharedTorbeTra is read only after StartUpShared has run.
			mProviders = Registry.SharedTorbeTra.GetProtectedStringList(GlobalVariables.TranslationMemoryProvidersKey);
		}

		public void Dispose() {
			// Tests that never open an editor leave mEditor null.
			if (mEditor != null) {
				mEditor.CloseCurrentProject();
				mEditor.Dispose();
			}
			Registry.SharedTorbeTra.SetProtectedList(GlobalVariables.TranslationMemoryProvidersKey, mProviders);
			Directory.Delete(mFolder, true);
		}

		// answers the modal dialogs the handlers show, in turn (not the progress dialogs, which run by themselves); message boxes
		// are noted and closed, and a dialog that the next driver has not expected for 5 s is noted and cancelled
		private void OnTick(object sender, EventArgs e) {
			// LastOrDefault takes the most recently opened modal form, skipping the progress
			// dialogs that close by themselves.
			Form dialog = System.Windows.Forms.Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && !(f is ThreadProgressDialog) && !(f is GenerateDialog) && !(f is TbxProgressDialog));
			// Nothing is done while a driver is still waiting to run on the dialog.
			if (dialog == null || mPending)
				return;
			// Message box forms are types nested in MessageBox; their text is read from the
			// non-public msgbox_text field when that field exists, and from the form title
			// otherwise.
			if (dialog.GetType().DeclaringType == typeof(MessageBox)) {
				var text = dialog.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
				mMessages.Add(text == null ? dialog.Text : (string)text.GetValue(dialog));
				// Setting DialogResult on a modal form closes it, and the handler's ShowDialog
				// returns OK.
				dialog.DialogResult = DialogResult.OK;
			} else if (mDrivers.Count > 0 && mDrivers.Peek().Key.IsInstanceOfType(dialog)) {
				Action<Form> driver = mDrivers.Dequeue().Value;
				mPending = true;
				// The driver is posted with BeginInvoke and runs after this tick returns, from the
				// dialog's message loop.
				dialog.BeginInvoke((Action)(() => {
					mPending = false;
					try {
						driver(dialog);
					} catch (Exception x) {
						// A failing driver is recorded and its dialog closed, so the handler can
						// go on and the exception shows in the messages.
						mMessages.Add(x.ToString());
						dialog.Close();
					}
				}));
			} else if (dialog != mWaiting) {
				mWaiting = dialog;
				mWaitingTicks = 0;
			} else if (++mWaitingTicks == 50) {
				mMessages.Add("unanswered " + dialog.GetType().Name);
				dialog.DialogResult = DialogResult.Cancel;
			}
		}

		// a driver answering the next dialog once it is a T
		private static KeyValuePair<Type, Action<Form>> On<T>(Action<T> driver) where T : Form {
			// The cast is safe to make because OnTick has already checked the dialog with
			// IsInstanceOfType against typeof(T).
			return new KeyValuePair<Type, Action<Form>>(typeof(T), f => driver((T)f));
		}

		private bool Invoke(object responder, Command command, object argument, params KeyValuePair<Type, Action<Form>>[] drivers) {
			// The responder is passed to the router as both target and sender; the result tells
			// whether a handler took the command.
			return Run(() => CommandRouter.TryInvoke(responder, responder, command, argument), drivers);
		}

		// runs action (a command, a click), answering the dialogs it shows with drivers
		private bool Run(Func<bool> action, params KeyValuePair<Type, Action<Form>>[] drivers) {
			foreach (var d in drivers)
				mDrivers.Enqueue(d);
			// A Forms timer fires from this thread's message loop, so its ticks arrive while
			// action waits inside a modal dialog's loop.
			using (var timer = new Timer { Interval = 100 }) {
				timer.Tick += OnTick;
				timer.Start();
				bool handled = action();
				// Every queued driver must have been used by the time action returns; the recorded
				// messages show what appeared instead.
				Assert.True(mDrivers.Count == 0, "dialogs left unanswered; messages: " + string.Join(" || ", mMessages));
				return handled;
			}
		}

		// clicks the menu item at path in the main menu (the last title one it lists), opening each menu before it as a user does
		private bool ClickMenu(params string[] path) {
			ToolStripItemCollection items = mEditor.MainMenuStrip.Items;
			foreach (string title in path.Take(path.Length - 1)) {
				// Ampersands are stripped so titles match without their mnemonic markers; Single
				// fails when a title is missing or repeated.
				var menu = items.OfType<ToolStripMenuItem>().Single(i => i.Text.Replace("&", "") == title);
				// Each parent drop-down is opened, as a user would open it, before the next title
				// is searched among its items.
				menu.ShowDropDown();
				items = menu.DropDownItems;
			}
			ToolStripItem item = items.Cast<ToolStripItem>().Single(i => i.Text.Replace("&", "") == path.Last());
			// A disabled item fails here with its title as the message, rather than through a
			// click that does nothing.
			Assert.True(item.Enabled, path.Last());
			item.PerformClick();
			return true;
		}

		// picks termbase in the termbase list of f
		private static void Choose(Form f, Termbase termbase) {
			ComboBox termbases = Find<ComboBox>(f, "mTermbases");
			// The combo box holds DialogItem entries, and the one whose Value is this termbase
			// object is selected.
			termbases.SelectedItem = termbases.Items.Cast<DialogItem>().Single(i => i.Value == termbase);
		}

		private static void Accept(Form f) {
			((IButtonControl)f.AcceptButton).PerformClick();
		}

		private static T Find<T>(Control c, string name = null) where T : Control {
			// Searches depth first: the direct children of c come first, then each child's subtree
			// in turn; a null name matches the first control of type T.
			return c.Controls.OfType<T>().FirstOrDefault(x => name == null || x.Name == name) ?? c.Controls.Cast<Control>().Select(x => Find<T>(x, name)).FirstOrDefault(x => x != null);
		}

		private LingoTranslationMemoryController NewLocalMemory(string name) {
			// Each memory is a GUID-free .db file in the test folder, and the controller is built
			// from the installer's URL alone.
			using (var installer = new DatabaseInstallerLite { DatabaseName = Path.Combine(mFolder, name + ".db") }) {
				installer.SetupDatabase();
				return LingoTranslationMemoryController.Create(new List<IUrl> { installer.ConnectionUrl }, new List<bool> { false });
			}
		}

		private static void Upload(ITranslationMemoryController tm, string source, string target) {
			// Uploads are always en-US to de-DE, the same pair that OpenProject's projects use.
			tm.Upload("en-US", "de-DE", new TranslationSuggestion(TokenizedString.Create(source), TokenizedString.Create(target), "", "", 0, (IUrl)null), OverwriteMode.Always);
		}

		// a project of one HTML file, made by GenerateDialog as the new-project wizard does, opened in a new main window
		private LingoProject OpenProject(ITranslationMemoryController tm) {
			string file = Path.Combine(mFolder, "src", "a.htm");
			File.WriteAllText(file, "<html><body><p>The printer is ready.</p><p>Click OK to continue.</p></body></html>");
			IUrl projectUrl;
			// GenerateDialog is shown modeless and pumped with DoEvents until it hides itself or
			// 60 s pass, and NewProjectUrl is read before the dialog is disposed.
			using (var g = new GenerateDialog("en-US", "de-DE", new UrlList { new Url(file) }, Path.Combine(mFolder, "out"), "P", "", false, false) { TranslationMemory = tm }) {
				g.Show();
				for (DateTime until = DateTime.Now.AddSeconds(60); g.Visible && DateTime.Now < until; Thread.Sleep(20))
					System.Windows.Forms.Application.DoEvents();
				projectUrl = g.NewProjectUrl;
			}
			mEditor = new LingoMdiEditor();
			mEditor.Init();
			// Besides opening the project in the editor, the test also loads it with
			// LingoProject.Create so it can read the project files directly.
			Assert.True(mEditor.OpenContainedEditor(projectUrl));
			return LingoProject.Create(projectUrl);
		}

		private static string[] Targets(LingoProject project) {
			// Returns the current target texts of a.htm, read from its XLIFF.
			return XliffFile.GetXliff(project.CollectFiles().Single(u => u.Name == "a.htm")).TranslationUnits.Select(u => u.Target.DisplayString).ToArray();
		}

		[Fact]
		public void ApplyTranslationMemoryToTheProject() {
			var tm = NewLocalMemory("apply");
			Upload(tm, "The printer is ready.", "Der Drucker ist bereit.");
			LingoProject project = OpenProject(tm);
			// Generating the project with the memory set does not put the match into the target.
			Assert.DoesNotContain("Der Drucker ist bereit.", Targets(project));

			Assert.True(Invoke(mEditor, new ToolsSuggestProjectStringsCommand(), null));

			Assert.Contains("Der Drucker ist bereit.", Targets(project));
			tm.Dispose();
		}

		[Fact]
		public void UploadTheFolderSelectedInTheFileList() {
			var tm = NewLocalMemory("upload");
			LingoProject project = OpenProject(tm);
			XliffFile xliff = XliffFile.GetXliff(project.CollectFiles().Single(u => u.Name == "a.htm"));
			var unit = xliff.TranslationUnits.First(u => u.Source.DisplayString == "The printer is ready.");
			// The target gets both its text and Confirmed status, and the XLIFF is saved before
			// the upload reads it.
			unit.Target.TokenizedString = TokenizedString.Create("Der Drucker ist bereit.");
			unit.Target.Status = SegmentStatus.Confirmed;
			xliff.Save();

			Assert.True(Invoke(mEditor, new ViewOpenFileListCommand(), null));
			var list = (LingoFileBrowser)mEditor.FindPaneView("FileList");
			// The upload command goes to the file list with every row selected, and it reports
			// through a message box that OnTick records.
			list.ListView.SelectAll();
			Assert.True(Invoke(list, new ToolsUploadStringsCommand(), null));

			Assert.Equal("Der Drucker ist bereit.", tm.GetSuggestions("en-US", "de-DE", TokenizedString.Create("The printer is ready."), "", "").Single().TargetSegment.DisplayString);
			Assert.Equal("Uploaded translations from 1 selected files", mMessages.Single());
			tm.Dispose();
		}

		[Fact]
		public void TmxExportAndImportThroughTheToolsCommands() {
			var tm = NewLocalMemory("tmx");
			Upload(tm, "The printer is ready.", "Der Drucker ist bereit.");
			OpenProject(tm);
			string exported = Path.Combine(mFolder, "out.tmx"), imported = Path.Combine(mFolder, "in.tmx");

			// Find<TextBox> returns the dialog's first text box, and the file path is entered
			// there.
			Assert.True(Invoke(mEditor, new ToolsExportTMXCommand(), null, On<TMXExportDialog>(f => { Find<TextBox>(f).Text = exported; Accept(f); })));
			Assert.Contains("<seg>Der Drucker ist bereit.</seg>", File.ReadAllText(exported));

			// The import file is the export with both texts replaced, so a hit for Close it. can
			// only come from the import.
			File.WriteAllText(imported, File.ReadAllText(exported).Replace("The printer is ready.", "Close it.").Replace("Der Drucker ist bereit.", "Schließen Sie es."));
			Assert.True(Invoke(mEditor, new ToolsImportTMXCommand(), null, On<TMXImportDialog>(f => { Find<TextBox>(f).Text = imported; Accept(f); })));
			Assert.Equal("Schließen Sie es.", tm.GetSuggestions("en-US", "de-DE", TokenizedString.Create("Close it."), "", "").First().TargetSegment.DisplayString);
			Assert.Empty(mMessages);
			tm.Dispose();
		}

		[Fact]
		public void InstallServerMemoryThenUpdateDatabaseCopiesIt() {
			// The GUID in the database name keeps runs apart on the shared server.
			string name = "lingo_upd_" + Guid.NewGuid().ToString("N");
			mEditor = new LingoMdiEditor();
			mEditor.Init();
			Assert.True(Invoke(mEditor, new ToolsInstallServerTranslationMemoryCommand(), null, On<NewServerTranslationMemoryDialog>(d => {
				d.DatabaseName = name;
				d.TrustedAuthentication = false;
				// This server account is used again by Drop.
				d.Username = d.Password = "lingo";
				Accept(d);
			})));
			// The install puts the new memory first in the provider list.
			IUrl old = new Url(Registry.SharedTorbeTra.GetProtectedStringList(GlobalVariables.TranslationMemoryProvidersKey).First());
			Assert.Equal(name, old.Name);
			IUrl copy = null;
			try {
				using (var tm = LingoTranslationMemoryController.Create(new List<IUrl> { old }, new List<bool> { false }))
					Upload(tm, "Close it.", "Schließen Sie es.");

				// The last menu title is the memory URL with :lingo removed before the @.
				Assert.True(Run(() => ClickMenu("Translate", "Update Translation Memory Schema...", old.ToString().Replace(":lingo@", "@")))); // shown without its password

				copy = new Url(Registry.SharedTorbeTra.GetProtectedStringList(GlobalVariables.TranslationMemoryProvidersKey).First());
				// The copy is named after the old database with _ and the program version
				// appended, and it holds the unit uploaded to the old one.
				Assert.Equal(old.Name + "_" + GlobalVariables.ProgramVersion, copy.Name);
				using (var tm = LingoTranslationMemoryController.Create(new List<IUrl> { copy }, new List<bool> { false }))
					Assert.Equal("Schließen Sie es.", tm.GetSuggestions("en-US", "de-DE", TokenizedString.Create("Close it."), "", "").Single().TargetSegment.DisplayString);
			} finally {
				// Both databases are dropped even when an assertion fails; copy stays null if the
				// update never ran.
				foreach (IUrl url in new[] { old, copy }.Where(u => u != null))
					Drop(url);
			}
		}

		// drops a server memory, ending the connections the handler leaves open
		private static void Drop(IUrl url) {
			using (var c = new Npgsql.NpgsqlConnection("Host=127.0.0.1;Username=lingo;Password=lingo;Database=postgres")) {
				c.Open();
				// Open sessions on the database are ended first, because PostgreSQL will not drop
				// a database that still has connections.
				new Npgsql.NpgsqlCommand("SELECT pg_terminate_backend(pid) FROM pg_stat_activity WHERE datname = '" + url.Name + "'", c).ExecuteNonQuery();
			}
			LingoTranslationMemoryDatabaseWrapper.Drop(url.ToString(), url.Name);
		}

		[Fact]
		public void MachineTranslateTheProjectThroughMyMemory() {
			string tmx = Path.Combine(mFolder, "mymemory.tmx");
			File.WriteAllText(tmx, "<tmx version=\"1.4\"><header srclang=\"en-US\"/><body>"
				+ "<tu><tuv xml:lang=\"en-US\"><seg>Click OK to continue.</seg></tuv><tuv xml:lang=\"de-DE\"><seg>Klicken Sie auf OK, um fortzufahren.</seg></tuv></tu></body></tmx>");
			// Port 0 lets the system pick a free port, which is read and then released so the
			// server can bind it.
			var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
			listener.Start();
			int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MyMemoryServer.exe");
			string oldUrl = Registry.Shared.GetString("MT/MyMemoryUrl", null);
			// Runs MyMemoryServer.exe under mono with the TMX file and the port as arguments.
			using (Process server = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" \"" + tmx + "\" " + port) { UseShellExecute = false, RedirectStandardOutput = true })) {
				try {
					// Reading one line of output blocks until the server has printed something,
					// before the URL is pointed at it.
					server.StandardOutput.ReadLine();
					// The previous MT/MyMemoryUrl value is put back in finally.
					Registry.Shared.SetAttribute("MT/MyMemoryUrl", "http://127.0.0.1:" + port + "/");
					LingoProject project = OpenProject(null);

					// The third entry in the dialog's provider list is ticked.
					Assert.True(Invoke(mEditor, new ToolsPickMTProviderCommand(), null, On<MTProviderDialog>(f => { Find<CheckedListBox>(f).SetItemChecked(2, true); Accept(f); })));
					Assert.True(Invoke(mEditor, new ToolsMTProjectStringsCommand(), null));

					Assert.Contains("Klicken Sie auf OK, um fortzufahren.", Targets(project));
					Assert.Contains("Machine translate 1 segments with 4 words", mMessages);
				} finally {
					Registry.Shared.SetAttribute("MT/MyMemoryUrl", oldUrl);
					// The server is killed and waited for even if an assertion failed.
					server.Kill();
					server.WaitForExit();
				}
			}
		}

		[Fact]
		public void QuickAddTermsFromTheTranslateMenuGoesIntoTheTermbase() {
			mEditor = new LingoMdiEditor();
			mEditor.Init();
			var manager = (TermbaseManager)mEditor.TermbaseAdminController;
			var termbase = (Termbase)manager.AddTermbaseWithName("quick-" + Guid.NewGuid().ToString("N"));
			string[] languages = null;
			try {
				Assert.True(Run(() => ClickMenu("Translate", "Quick Add Terms..."), On<AddTermDialog>(f => {
					Choose(f, termbase);
					Find<TextBox>(f, "mSource").Text = "printer";
					Find<TextBox>(f, "mTarget").Text = "Drucker";
					// The dialog's own language pair is kept so the term can be looked up with it
					// afterwards.
					languages = new[] { f.Language1, f.Language2 };
					Accept(f);
				})));

				// Lookup finds the concept inside a whole sentence, and its term in the second
				// language is the one that was typed.
				Assert.Equal("Drucker", termbase.Lookup(languages[0], languages[1], "The printer is ready.").Single().Value.Terms.Single(t => t.Language == languages[1]).Text);
			} finally {
				manager.RemoveTermbase(termbase);
			}
		}

		[Fact]
		public void AdvancedOpensTheConceptAndItsLanguageSetsAndKeepsItsDefinition() {
			mEditor = new LingoMdiEditor();
			mEditor.Init();
			var manager = (TermbaseManager)mEditor.TermbaseAdminController;
			var termbase = (Termbase)manager.AddTermbaseWithName("concept-" + Guid.NewGuid().ToString("N"));
			var phrases = new List<string>();
			try {
				// The drivers run in order: fill Quick Add and open Advanced, cancel the concept,
				// record the terms still in Quick Add and open Advanced again, record the language
				// set rows and edit one, then record its context and cancel.
				Assert.True(Run(() => ClickMenu("Translate", "Quick Add Terms..."), On<AddTermDialog>(f => {
					Choose(f, termbase);
					Find<TextBox>(f, "mSource").Text = "lid";
					Find<TextBox>(f, "mTarget").Text = "Deckel";
					Find<Button>(f, "mAdvanced").PerformClick();
				}), On<EditTermbaseConceptDialog>(f => ((IButtonControl)f.CancelButton).PerformClick()), On<AddTermDialog>(f => {
					// the concept cancelled, Quick Add stays open with its terms
					phrases.Add(Find<TextBox>(f, "mSource").Text + "/" + Find<TextBox>(f, "mTarget").Text);
					Find<Button>(f, "mAdvanced").PerformClick();
				}), On<EditTermbaseConceptDialog>(f => {
					var sets = Find<DataGridView>(f, "mLangSets");
					// Column 1 of each language set row holds its term, which gives lid and then
					// Deckel.
					phrases.AddRange(sets.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[1].Value));
					Find<Button>(f, "mEdit").PerformClick();
				}), On<EditLanguageSetDialog>(f => {
					phrases.Add(Find<TextBox>(f, "mContext").Text);
					((IButtonControl)f.CancelButton).PerformClick();
					// The concept dialog returns after the language set closes; this driver,
					// queued from inside the last one, sets the definition and accepts it.
					mDrivers.Enqueue(On<EditTermbaseConceptDialog>(f2 => {
						Find<TextBox>(f2, "mDefinition").Text = "The cover of a box.";
						Accept(f2);
					}));
				})));

				// lid/Deckel shows that Quick Add kept both terms after the cancel, and the final
				// lid is the context shown for the first language set.
				Assert.Equal(new[] { "lid/Deckel", "lid", "Deckel", "lid" }, phrases);
				Assert.Equal(1, termbase.ConceptCount);
				// The definition is read directly from the Definition table in the termbase's
				// SQLite file.
				using (var c = new System.Data.SQLite.SQLiteConnection("Data Source=" + termbase.SourceUrl.ToFileSystemPath()))
				using (var definitions = new System.Data.SQLite.SQLiteCommand("SELECT Content FROM Definition", c)) {
					c.Open();
					Assert.Equal("The cover of a box.", definitions.ExecuteScalar());
				}
			} finally {
				manager.RemoveTermbase(termbase);
			}
		}

		[Fact]
		public void TbxExportThenImportFromManageTermbases() {
			mEditor = new LingoMdiEditor();
			mEditor.Init();
			var manager = (TermbaseManager)mEditor.TermbaseAdminController;
			var from = (Termbase)manager.AddTermbaseWithName("tbx-" + Guid.NewGuid().ToString("N"));
			var into = (Termbase)manager.AddTermbaseWithName("tbx-" + Guid.NewGuid().ToString("N"));
			string tbx = Path.Combine(mFolder, "terms.tbx");
			try {
				from.Add(new TermbaseTerm("en-US", "printer", null), new TermbaseTerm("de-DE", "Drucker", null));
				// The export and import dialogs are filled the same way: termbase first, then the
				// TBX path, then accept.
				Action<Form, Termbase> fill = (f, tb) => {
					Choose(f, tb);
					Find<ComboBox>(f, "sync_attribute_TBXFile").Text = tbx;
					Accept(f);
				};

				// Use of the source termbase clicked off, as the mouse does it
				Action<Form> untick = f => {
					var grid = Find<DataGridView>(f, "mTable");
					// This is the centre of the Use cell in the row whose Tag is the source
					// termbase.
					Rectangle box = grid.GetCellDisplayRectangle(grid.Columns["Use"].Index, grid.Rows.Cast<DataGridViewRow>().Single(r => r.Tag == from).Index, false);
					var at = new MouseEventArgs(MouseButtons.Left, 1, box.X + box.Width / 2, box.Y + box.Height / 2, 0);
					// The protected mouse handlers are called through reflection in the order a
					// click raises them.
					foreach (string handler in new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" })
						typeof(DataGridView).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { at });
					((IButtonControl)f.CancelButton).PerformClick();
				};

				// ManageTermbasesDialog is answered three times, because it is shown again after
				// the export dialog and after the import dialog close.
				Assert.True(Invoke(mEditor, new ToolsManageTermbasesCommand(), null,
					On<ManageTermbasesDialog>(f => Find<Button>(f, "mExport").PerformClick()), On<TBXExportDialog>(f => fill(f, from)),
					On<ManageTermbasesDialog>(f => Find<Button>(f, "mImport").PerformClick()), On<TBXImportDialog>(f => fill(f, into)),
					On<ManageTermbasesDialog>(untick)));

				// Unticking Use makes the source termbase inactive even though the dialog is
				// cancelled afterwards.
				Assert.False(from.IsActive);
				Assert.Contains("<term>Drucker</term>", File.ReadAllText(tbx));
				Assert.Equal(1, into.ConceptCount);
				// Only the first 32 characters of each message are compared, which is the full
				// length of each of these two phrases.
				Assert.Equal(new[] { "Exported 1 Concepts with 2 Terms", "Imported 1 Concepts with 2 Terms" }, mMessages.Select(m => m.Substring(0, 32)));
			} finally {
				manager.RemoveTermbase(from);
				manager.RemoveTermbase(into);
			}
		}

		[Fact]
		public void OldTermbaseIsMigratedWhenLingoStarts() {
			string name = "old-" + Guid.NewGuid().ToString("N");
			// The old .litdb is placed in the user's Termbases folder, where the editor finds it
			// and migrates it during Init.
			string folder = Url.CompanyUserApplicationDataPath.AddFolder("Termbases").ToFileSystemPath();
			Directory.CreateDirectory(folder);
			string old = Path.Combine(folder, name + ".litdb");
			// The file starts as a copy of the Template.litdb3 shipped with the tests and receives
			// one concept with an en-US term and a de-DE term.
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "resources", "Templates", "Template.litdb3"), old);
			using (var c = new System.Data.SQLite.SQLiteConnection("Data Source=" + old)) {
				c.Open();
				var cmd = c.CreateCommand();
				cmd.CommandText = "INSERT INTO Language (id, Code) VALUES (1, 'en-US'), (2, 'de-DE'); INSERT INTO Term (id, language_id, Phrase) VALUES (1, 1, 'file'), (2, 2, 'Datei');"
					+ " INSERT INTO Concept (id) VALUES (1); INSERT INTO ConceptTerm VALUES (1, 1), (1, 2);";
				cmd.ExecuteNonQuery();
			}
			mEditor = new LingoMdiEditor();
			mEditor.Init();
			var manager = (TermbaseManager)mEditor.TermbaseAdminController;
			var migrated = manager.Termbases.Cast<Termbase>().SingleOrDefault(t => t.Name == name);
			try {
				Assert.NotNull(migrated);
				Assert.Equal(1, migrated.ConceptCount);
				// The termbase is made active and the manager's languages are set to en-US and
				// de-DE before searching.
				migrated.IsActive = true;
				manager.LeftLanguage = "en-US";
				manager.RightLanguage = "de-DE";
				// The concept's terms are sorted, so the check does not depend on the order they
				// come back in.
				Assert.Equal(new[] { "de-DE:Datei", "en-US:file" }, manager.SearchInTermbases("Save the file").Single().Value.Terms.Select(t => t.Language + ":" + t.Text).OrderBy(s => s));
			} finally {
				if (migrated != null)
					manager.RemoveTermbase(migrated);
				File.Delete(old);
			}
		}
	}
}
