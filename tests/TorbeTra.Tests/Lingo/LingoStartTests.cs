/*
 * Starts Lingo's main window the way the program does, optionally with a project to open at
 * start-up, then checks its state and several commands. A timer calling OnIdle every 100 ms hands
 * the next modal dialog to the single pending mDriver, which is cleared once used, and Invoke
 * asserts that it was. The class runs in its own test collection, and Dispose deletes class keys
 * added under the current user's Software\Classes and the temp folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using App.Lingo;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.LingoControlsKit;
using TELTATRO.LingoMdiEditorApi;
using TELTATRO.LingoMdiEditorKit;
using TELTATRO.LingoProjectEditorKit;
using Xunit;

namespace TorbeTra.Tests.Lingo {
	/// <summary>
	/// Jobs L1, L4, L21 and L23 from Lingo's start: the main window in trial mode with its title, menus, tool strips and file
	/// extensions, a .liprj named on the command line opened; the project properties page; the Options dialog's pages;
	/// Launch Align and Show Focus.
	/// </summary>
	[Collection("Runs alone")]
	public class LingoStartTests : IDisposable {
		private readonly string mFolder = Path.Combine(Path.GetTempPath(), "lingostart-" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// Class key names present before the test, captured at construction so Dispose deletes
		/// only keys added later.
		/// </summary>
		private readonly string[] mClasses = ClassKeys();

		private LingoMdiEditor mEditor;
		private Action<Form> mDriver;

		public void Dispose() {
			using (var classes = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Classes"))
				foreach (string key in ClassKeys().Except(mClasses))
					classes.DeleteSubKeyTree(key, false);
			if (Directory.Exists(mFolder))
				Directory.Delete(mFolder, true);
		}

		private static string[] ClassKeys() {
			using (var classes = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Classes"))
				return classes.GetSubKeyNames();
		}

		// answers the next modal dialog the editor shows
		private void OnIdle(object sender, EventArgs e) {
			// Thread progress dialogs are never given to the driver, so the driver gets the dialog
			// that waits for an answer.
			Form dialog = System.Windows.Forms.Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && !(f is ThreadProgressDialog));
			if (dialog == null || mDriver == null)
				return;
			Action<Form> driver = mDriver;
			// Cleared before running, so each driver answers one dialog only and Invoke can tell
			// it was used.
			mDriver = null;
			driver(dialog);
		}

		private bool Invoke(Command command, Action<Form> driver) {
			mDriver = driver;
			var timer = new System.Windows.Forms.Timer { Interval = 100 };
			timer.Tick += OnIdle;
			timer.Start();
			bool done = CommandRouter.TryInvoke(mEditor, mEditor, command);
			timer.Dispose();
			// Fails if the command never showed the dialog the driver was waiting for; a null
			// driver passes this check as it stands.
			Assert.Null(mDriver);
			return done;
		}

		// a project generated from one small source file, as the new project wizard does
		private IUrl NewProject() {
			string source = Path.Combine(mFolder, "a.htm");
			Directory.CreateDirectory(mFolder);
			File.WriteAllText(source, "<html><body><p>The printer is ready. Press the button.</p></body></html>");
			// Builds the project straight from one source file with source en-US and target de-DE,
			// without going through the wizard.
			using (var generate = new GenerateDialog("en-US", "de-DE", new UrlList { new Url(source) }, mFolder, "Manual"))
				generate.Run(null);
			return new Url(Path.Combine(mFolder, "Manual.liprjf", "Manual.liprj"));
		}

		private LingoMdiEditor StartLingo(IUrl project) {
			new LingoApplication().StartUpShared();
			// StartUpUrl is set before Init so the editor opens that project as it starts.
			mEditor = new LingoMdiEditor { StartUpUrl = project };
			mEditor.Init();
			mEditor.Show();
			// Opening may finish after Show returns, so messages are pumped for up to 30 seconds
			// until a current project appears. With no project the loop does not run.
			for (DateTime until = DateTime.Now.AddSeconds(30); project != null && mEditor.GetCurrentProject() == null && DateTime.Now < until; Thread.Sleep(20))
				System.Windows.Forms.Application.DoEvents();
			return mEditor;
		}

		[Fact]
		public void StartsInTrialWithItsMenusAndOpensTheProjectNamedOnTheCommandLine() {
			// Cleared first so the assertion below shows that start-up itself turns trial mode on.
			GlobalVariables.InTrial = false;
			IUrl project = NewProject();

			using (LingoMdiEditor editor = StartLingo(project)) {
				Assert.True(GlobalVariables.InTrial);
				Assert.Contains("scrambled", TELTATRO.AppKit.Application.Shared.LicenseController.TrialLimitations);
				Assert.Equal("TorbeTra Lingo V8 - [Project]", editor.Text);
				// The third menu's title comes from MenuTranslationMemoryCommand. Empty menu texts
				// are dropped and ampersands removed on both sides before comparing.
				Assert.Equal(string.Join(",", "File", "Edit", new MenuTranslationMemoryCommand().MenuTitle, "View", "Tools", "Window", "Debug", "Help").Replace("&", ""),
					string.Join(",", editor.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text).Where(t => !string.IsNullOrEmpty(t))).Replace("&", ""));
				Assert.Contains("Standard", editor.ToolStrips.Keys);
				Assert.Contains("Translate", editor.ToolStrips.Keys);
				// Start-up registers the .liprj extension under the current user's classes.
				using (var liprj = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Classes\.liprj"))
					Assert.Equal("TELTATRO.LingoProject", liprj.GetValue(""));

				Assert.Equal(project, ((TELTATRO.LingoProjectKit.LingoProject)editor.GetCurrentProject()).SourceUrl);

				// File > Exit with the project open closes the program, asking nothing
				mDriver = f => f.Close();
				using (var timer = new System.Windows.Forms.Timer { Interval = 100 }) {
					timer.Tick += OnIdle;
					timer.Start();
					CommandRouter.TryInvoke(editor, editor, new FileExitCommand());
				}
				Assert.NotNull(mDriver);
				Assert.True(editor.IsDisposed);
			}
		}

		[Fact]
		public void ProjectPropertiesShowNameLocationAndLanguages() {
			using (LingoMdiEditor editor = StartLingo(NewProject())) {
				Assert.True(CommandRouter.TryInvoke(editor, editor, new ProjectPropertiesCommand()));

				// The Project tab of the properties dialog holds a single BasicDialogPage, whose
				// controls are then read by name.
				var page = editor.ContainedEditors.OfType<LingoProjectEditor>().Single().PropertiesDialog.TabSheet.TabPages["Project"].Controls.OfType<BasicDialogPage>().Single();
				Func<string, string> text = name => page.Controls.Find(name, true).Single().Text;
				Assert.Equal("Manual", text("sync_prop_name"));
				// A trailing slash on the shown location is trimmed before comparing.
				Assert.Equal(Path.Combine(mFolder, "Manual.liprjf"), text("sync_prop_location").TrimEnd('/'));
				Assert.Equal("English (United States) [en-US]", text("mSourceLanguage"));
				Assert.Equal("German (Germany) [de-DE]", text("mTargetLanguage"));

				// Debug > Show Focus names the control that has the keyboard (L23), in the open document or beside it
				Func<string> showFocus = () => {
					string shown = null;
					Assert.True(Invoke(new DebugFocusCommand(), f => {
						shown = (string)f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(f);
						f.Close();
					}));
					return shown;
				};
				// Focus goes first to a text box in the properties page, then to the file list.
				// Each time the message names the control's type and its quoted Name, which is
				// empty for the list view.
				page.Controls.Find("sync_prop_name", true).Single().Focus();
				Assert.Equal("System.Windows.Forms.TextBox \"sync_prop_name\"", showFocus());
				LingoProjectJobsTests.Descendants(editor).OfType<TELTATRO.LingoFileBrowserKit.LingoFileBrowserListView>().Single().Focus();
				Assert.Equal("TELTATRO.LingoFileBrowserKit.LingoFileBrowserListView \"\"", showFocus());
				editor.CloseCurrentProject();
			}
		}

		// the processes running Align.exe
		private static int[] AlignProcesses() {
			return System.Diagnostics.Process.GetProcesses().Where(p => {
				// Reads each process's command line from /proc; a process whose file read throws
				// IOException counts as not running Align.
				try { return File.ReadAllText("/proc/" + p.Id + "/cmdline").Contains("Align.exe"); } catch (IOException) { return false; }
			}).Select(p => p.Id).ToArray();
		}

		[Fact]
		public void LaunchAlignStartsTheAlignBesideLingo() {
			using (StartLingo(null)) {
				// Align processes already running are excluded, so only the one the command starts
				// counts.
				int[] before = AlignProcesses();
				// The null driver means the command is expected to show no dialog.
				Assert.True(Invoke(new ToolsLaunchAlignCommand(), null));
				int[] started = new int[0];
				// Polls for up to 10 seconds for a new Align process.
				for (DateTime until = DateTime.Now.AddSeconds(10); started.Length == 0 && DateTime.Now < until; Thread.Sleep(50))
					started = AlignProcesses().Except(before).ToArray();
				// Every new process is killed before the assertion, so a wrong count still leaves
				// none running.
				foreach (int id in started)
					System.Diagnostics.Process.GetProcessById(id).Kill();
				Assert.Single(started);
			}
		}

		[Fact]
		public void OptionsDialogHasSuggestionsAndDictionariesPages() {
			string[] pages = null;
			using (StartLingo(null)) {
				// The driver closes the dialog instead of accepting it, and TryInvoke then reports
				// false, as the test expects.
				Assert.False(Invoke(new ToolsOptionsCommand(), f => {
					pages = ((PropertiesDialog)f).TabSheet.TabPages.Cast<TabPage>().Select(t => t.Text).ToArray();
					f.Close();
				}));
			}
			// The page titles are captured inside the driver and compared after Lingo is disposed.
			Assert.Equal(new[] { "Suggestions", "Dictionaries" }, pages);
		}
	}
}
