/*
 * Drives the Lingo main window through a whole project's life in one test, sending commands
 * through CommandRouter while a WinForms timer finds each modal dialog and hands it to the next
 * queued driver action. mDrivers is consumed from the front, and mAnswered keeps a dialog from
 * being handled twice. mMessages collects message box text for the current command, and
 * mUnexpected records dialogs that arrived with no driver left. The finally block restores the
 * settings the test changes and deletes its translation memory file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using App.Lingo;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.LingoControlsKit;
using TELTATRO.LingoFileBrowserKit;
using TELTATRO.LingoEditorKit;
using TELTATRO.LingoMdiEditorApi;
using TELTATRO.LingoMdiEditorKit;
using TELTATRO.LingoProjectKit;
using TELTATRO.LingoTranslationMemoryInterfaceKit;
using TELTATRO.TextUtilitiesKit;
using TELTATRO.XliffKit;
using Xunit;

namespace TorbeTra.Tests.Lingo {
	/// <summary>
	/// Lingo's project jobs from the program's start, through LingoMdiEditor's handlers (and the file list's, for bundles):
	/// L1 main window, L2 new project (wizard with a new local translation memory), L3 close, open and the file list,
	/// L14 statistics report, L17 bundle created and merged back, L15 export (scrambled in trial), L18 update from a changed source.
	/// </summary>
	public class LingoProjectJobsTests : IDisposable {
		private readonly string mFolder = Path.Combine(Path.GetTempPath(), "lingojobs-" + Guid.NewGuid().ToString("N"));
		private readonly List<Action<Form>> mDrivers = new List<Action<Form>>();
		private readonly HashSet<Form> mAnswered = new HashSet<Form>();
		private readonly List<string> mMessages = new List<string>();
		private readonly List<string> mUnexpected = new List<string>();

		private LingoMdiEditor mEditor;

		public void Dispose() {
			Directory.Delete(mFolder, true);
		}

		// answers each modal dialog with the next driver (progress dialogs run by themselves); one no driver expects is cancelled
		private void OnTick(object sender, EventArgs e) {
			// The last visible modal form in OpenForms is the most recently opened one, the one
			// waiting for an answer.
			Form dialog = System.Windows.Forms.Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
			// ExportProjectProgressDialog is the one background-thread dialog still handed to a
			// driver, because the export driver must press its button to close it.
			if (dialog == null || mAnswered.Contains(dialog) || ((dialog as Dialog)?.EnableBackgroundThread == true && !(dialog is ExportProjectProgressDialog)))
				return;
			// The dialog is marked before its driver runs, so ticks of the nested timer skip it
			// while the driver still holds it open.
			mAnswered.Add(dialog);
			if (mDrivers.Count == 0) {
				mUnexpected.Add(dialog.GetType().Name + ": " + Text(dialog));
				// Cancelling lets the command return, so the test fails on mUnexpected instead of
				// hanging on a dialog nobody answers.
				dialog.DialogResult = DialogResult.Cancel;
				return;
			}
			// The driver is removed before it runs, so drivers it queues with Add land after the
			// remaining ones and those it queues with Insert(0, ...) land before them.
			Action<Form> driver = mDrivers[0];
			mDrivers.RemoveAt(0);
			using (StartTimer()) // a timer gets no ticks while its handler runs, so dialogs opened by this one need another
				driver(dialog);
		}

		private Timer StartTimer() {
			// Ticks every 100 ms until the caller disposes the timer at the end of its using
			// block.
			var timer = new Timer { Interval = 100 };
			timer.Tick += OnTick;
			timer.Start();
			return timer;
		}

		/// <summary>
		/// Queues the drivers and runs the command with a timer answering its dialogs. It fails on
		/// any unexpected dialog and returns whether every queued driver was used. mMessages is
		/// cleared first so it holds only this command's messages.
		/// </summary>
		private bool Invoke(Editor target, Command command, params Action<Form>[] drivers) {
			mDrivers.AddRange(drivers);
			mMessages.Clear();
			using (StartTimer())
				Assert.True(CommandRouter.TryInvoke(target, target, command));
			Assert.Empty(mUnexpected);
			return mDrivers.Count == 0;
		}

		// the text of a message box, or the labels of a dialog
		private static string Text(Control c) {
			// Message boxes keep their text in a private msgbox_text field, read by reflection.
			// Other controls are searched recursively, collecting label texts and skipping empty
			// pieces.
			FieldInfo text = c.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
			if (text != null)
				return (string)text.GetValue(c);
			return string.Join(" ", c.Controls.Cast<Control>().Select(x => x is Label ? x.Text : Text(x)).Where(s => s.Length > 0));
		}

		private Action<Form> Message(DialogResult answer) {
			return f => { mMessages.Add(Text(f)); f.DialogResult = answer; };
		}

		/// <summary>
		/// Types the paths, each quoted and separated by spaces, into the dialog's editable combo
		/// box and presses its accept button. Two paths give a multi-file pick such as "a.htm"
		/// "b.htm" with their full folders.
		/// </summary>
		private static Action<Form> FileDialog(params string[] paths) {
			return f => {
				Descendants(f).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = string.Join(" ", paths.Select(p => "\"" + p + "\""));
				((Button)f.AcceptButton).PerformClick();
			};
		}

		internal static IEnumerable<Control> Descendants(Control c) {
			// Depth first: each child control is followed by its own descendants before the next
			// child.
			return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(Descendants(x)));
		}

		private static void Set<T>(Dialog page, string name, object value) where T : Control {
			// Finds exactly one control of type T with that name anywhere under the page and sets
			// it through the page's SetControl. Single throws if none or several match.
			page.SetControl(page.Controls.Find(name, true).OfType<T>().Single(), value);
		}

		private static Button Button(Control c, string text) {
			// Matches the button text exactly, including any ellipsis such as "Add...".
			return Descendants(c).OfType<Button>().First(b => b.Text == text);
		}

		[Fact]
		public void ProjectMadeOpenedCountedBundledExportedAndUpdated() {
			string src = Path.Combine(mFolder, "src"), a = Path.Combine(src, "a.htm"), b = Path.Combine(src, "b.htm");
			Directory.CreateDirectory(src);
			File.WriteAllText(a, "<html><head><title>Manual</title></head><body><p>The printer is ready. Press the button.</p></body></html>");
			File.WriteAllText(b, "<html><body><p>Open the <b>lid</b>.</p><p>Close it.</p></body></html>");
			// The provider list and default languages are saved before the wizard changes them,
			// and written back in the finally block.
			StringList providers = Registry.SharedTorbeTra.GetProtectedStringList(GlobalVariables.TranslationMemoryProvidersKey);
			string[] languages = { Registry.Shared.GetString("DefaultLanguages/SourceLanguage", "en"), Registry.Shared.GetString("DefaultLanguages/TargetLanguage", "ja") };
			IUrl tm = null;

			// Shared start-up runs before the editor is built, and the test expects it to leave
			// the program in trial mode.
			new LingoApplication().StartUpShared();
			Assert.True(GlobalVariables.InTrial);
			using (var editor = mEditor = new LingoMdiEditor()) {
				try {
					editor.Init();
					editor.Show();
					// L1
					Assert.Equal("TorbeTra Lingo V8", editor.Text);
					Assert.Equal(new[] { "File", "Edit", "Translate", "View", "Tools", "Window", "Debug", "Help" },
						editor.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text.Replace("&", "")));

					// L2: the wizard's pages in turn, its translation memory page making a new local memory
					string tmName = "LingoJobs" + Guid.NewGuid().ToString("N");
					// Inside the wizard driver, the file dialog and the new database dialog
					// drivers are queued before the buttons that open them are clicked, so each
					// driver is waiting when its dialog appears.
					Assert.True(Invoke(editor, new FileNewProjectCommand(), f => {
						var wizard = (NewProjectWizardDialog)f;
						mDrivers.Add(FileDialog(a, b));
						Button(wizard, "Add...").PerformClick();
						wizard.NextButton.PerformClick();
						mDrivers.Add(d => { ((NewLiteDatabaseDialog)d).DatabaseName = tmName; ((IButtonControl)d.AcceptButton).PerformClick(); });
						Button(wizard, "New Local...").PerformClick();
						wizard.NextButton.PerformClick();
						var languagePage = Descendants(wizard).OfType<NewProjectSelectLanguageDialogPage>().Single();
						Set<ComboBox>(languagePage, "sync_attribute_SourceLanguage", "en-US");
						Set<ComboBox>(languagePage, "sync_attribute_TargetLanguage", "de-DE");
						wizard.NextButton.PerformClick();
						var folderPage = Descendants(wizard).OfType<NewProjectFolderDialogPage>().Single();
						Set<ComboBox>(folderPage, "sync_attribute_Folder", Path.Combine(mFolder, "out"));
						Set<ComboBox>(folderPage, "sync_attribute_Name", "Manual");
						wizard.NextButton.PerformClick();
						wizard.FinishButton.PerformClick();
					}));
					var project = (LingoProject)editor.GetCurrentProject();
					IUrl liprj = project.SourceUrl;
					// The project lives in a Manual.liprjf folder under the chosen folder, with
					// Manual.liprj inside it.
					Assert.Equal(Path.Combine(mFolder, "out", "Manual.liprjf", "Manual.liprj"), liprj.ToFileSystemPath());
					Assert.Equal(new[] { "en-US", "de-DE" }, new[] { project.SourceLanguage, project.Language });
					// The wizard's New Local page must have made exactly one connection, named
					// after tmName; its file is deleted in the finally block.
					tm = project.ProjectTMController.TMConnections.Single().ConnectionUrl;
					Assert.Equal(tmName, tm.NameWithoutExtension);
					Assert.Equal(new[] { "a.htm", "b.htm" }, project.CollectFiles().Select(u => u.Name).OrderBy(n => n));
					Assert.All(project.CollectFiles(), u => Assert.True(project.LookupSegmentCount(u) == 2 && u.AddExtension("xlf").DoesFileExist()));

					// L3: closed and opened again; the file list shows the files
					Assert.True(Invoke(editor, new FileCloseProjectCommand()));
					Assert.Null(editor.GetCurrentProject());
					// Opening the .liprj through the main window makes it the current project
					// again.
					Assert.True(editor.OpenContainedEditor(liprj));
					project = (LingoProject)editor.GetCurrentProject();
					Assert.Equal(liprj, project.SourceUrl);

					// L14: the report is written to the project and shown
					Assert.True(Invoke(editor, new ToolsComputeStatisticsCommand(), Message(DialogResult.OK)));
					Assert.True(project.ReportUrl.DoesFileExist());
					Assert.Contains("<table", File.ReadAllText(project.ReportUrl.ToFileSystemPath()));
					Assert.Single(editor.ContainedEditors.OfType<LingoReportViewer>());

					Assert.True(CommandRouter.TryInvoke(editor, editor, new ViewOpenFileListCommand()));
					var list = (LingoFileBrowser)editor.FindPaneView("FileList");
					((IUIUpdateConsumer)list).InitiateUpdate();
					// Sub-items 2 and 3 hold the count and status shown for each file, so a row
					// reads like "a.htm 2 Untranslated".
					Assert.Equal(new[] { "a.htm 2 Untranslated", "b.htm 2 Untranslated" }, list.ListView.Items.Cast<ListViewItem>()
						.Select(i => i.Text + " " + i.SubItems[2].Text + " " + i.SubItems[3].Text).OrderBy(s => s));

					// L17: a bundle of all files, with its statistics; b.htm translated in it and merged back
					Assert.True(CommandRouter.TryInvoke(list, list, new EditSelectAllCommand()));
					Assert.True(Invoke(list, new FileCreateBundleCommand(), f => ((NewBundleStatisticsDialog)f).DialogResult = DialogResult.OK));
					Assert.All(project.CollectFiles(), u => Assert.Equal(FileTranslationStatus.SentForTranslation, project.GetTranslationStatus(u)));
					string translator = Path.Combine(mFolder, "translator"), back = Path.Combine(mFolder, "back.zip");
					// The bundle is unpacked as a translator would receive it, with b.htm's xliff
					// under Target.
					ZipFile.ExtractToDirectory(project.NewBundleUrl.ToFileSystemPath(), translator);
					XliffFile xliff = XliffFile.GetXliff(new Url(Path.Combine(translator, "Target", "b.htm")));
					foreach (TELTATRO.XliffKit.TranslationUnit unit in xliff.TranslationUnits) {
						// Each target becomes "Deutsch " plus the source display text, with the
						// source's tokens applied to it. Marking it confirmed is what lets the
						// merge mark b.htm Completed.
						unit.Target.TokenizedString = unit.Source.TokenizedString.ApplyTokensTo(TokenizedString.Create("Deutsch " + unit.Source.DisplayString));
						unit.Target.Status = SegmentStatus.Confirmed;
					}
					xliff.Save();
					// The edited folder is zipped again as the bundle that comes back.
					ZipFile.CreateFromDirectory(translator, back);
					Assert.True(Invoke(list, new FileMergeBundleCommand(), FileDialog(back)));
					IUrl bTarget = project.CollectFiles().Single(u => u.Name == "b.htm");
					Assert.Equal(new[] { "Deutsch Open the lid.", "Deutsch Close it." }, XliffFile.GetXliff(bTarget).TranslationUnits.Select(u => u.Target.DisplayString));
					Assert.Equal(FileTranslationStatus.Completed, project.GetTranslationStatus(bTarget));

					// L15: exported in trial mode, the translated text scrambled, the untranslated left as its source
					Action<Form> export = f => {
						var d = (Dialog)f;
						Set<TextBox>(d, "mTarget", Path.Combine(mFolder, "export"));
						Set<TextBox>(d, "mName", "Manual");
						d.UpdateUI();
						mDrivers.Add(Message(DialogResult.OK));
						Action<Form> openIt = Message(DialogResult.No), close = progress => ((IButtonControl)progress.AcceptButton).PerformClick();
						mDrivers.Add(f2 => { // the progress dialog, and its question whether to open the export, in either order
							// The question came first, so it is answered and close goes to the
							// front, ready for the progress dialog when it shows.
							if (!(f2 is ExportProjectProgressDialog)) {
								openIt(f2);
								mDrivers.Insert(0, close);
								return;
							}
							// The progress dialog came first, so the question's answer goes to the
							// front. Messages are then pumped for up to 60 seconds until the
							// nested timer has used that answer, and only then is the progress
							// dialog closed.
							mDrivers.Insert(0, openIt);
							for (DateTime until = DateTime.Now.AddSeconds(60); mDrivers.Contains(openIt) && DateTime.Now < until; System.Threading.Thread.Sleep(20))
								System.Windows.Forms.Application.DoEvents();
							close(f2);
						});
						Button(d, "Export").PerformClick();
					};
					// A warning dialog may come before the export dialog; when it does, the export
					// driver goes to the front and the warning is accepted.
					Assert.True(Invoke(editor, new FileExportProjectCommand(), f => {
						if (!(f is ExportProjectWarningDialog)) {
							export(f);
							return;
						}
						mDrivers.Insert(0, export);
						((IButtonControl)f.AcceptButton).PerformClick();
					}));
					// The trial notice is the first message the export showed.
					Assert.StartsWith("Lingo is in trial mode", mMessages[0]);
					string exported = File.ReadAllText(Path.Combine(mFolder, "export", "Manual", "b.htm"));
					// b.htm's translated text is scrambled in trial, so "Deutsch" never appears,
					// while untranslated a.htm keeps its source sentence.
					Assert.DoesNotContain("Deutsch", exported);
					Assert.Contains("The printer is ready.", File.ReadAllText(Path.Combine(mFolder, "export", "Manual", "a.htm")));

					// L18: a.htm gains a paragraph (a project of single files updates the file picked); b.htm keeps its translation
					File.WriteAllText(a, "<html><head><title>Manual</title></head><body><p>The printer is ready. Press the button.</p><p>Wait.</p></body></html>");
					// Picks a.htm in the file dialog and accepts the summary message that follows.
					Assert.True(Invoke(editor, new ProjectRunDiffCommand(), FileDialog(a), Message(DialogResult.OK)));
					// Both counts appear in the one summary message.
					Assert.Contains("Found 0 new files.", mMessages.Single());
					Assert.Contains("Found 1 changed file.", mMessages.Single());
					project = (LingoProject)editor.GetCurrentProject();
					// a.htm now counts 3 segments and is Updated, while b.htm shows an Empty diff
					// status and stays Completed.
					Assert.Equal(new[] { "a.htm 3 Updated", "b.htm 2 Empty" }, project.CollectFiles()
						.Select(u => u.Name + " " + project.LookupSegmentCount(u) + " " + project.GetFileDiffStatus(u)).OrderBy(s => s));
					Assert.Equal(FileTranslationStatus.Completed, project.GetTranslationStatus(project.CollectFiles().Single(u => u.Name == "b.htm")));
				} finally {
					// Runs even when an assertion fails, restoring the saved settings and removing
					// the translation memory file if the wizard made one.
					editor.CloseCurrentProject();
					Registry.SharedTorbeTra.SetProtectedList(GlobalVariables.TranslationMemoryProvidersKey, providers);
					Registry.Shared.Set("DefaultLanguages/SourceLanguage", languages[0]);
					Registry.Shared.Set("DefaultLanguages/TargetLanguage", languages[1]);
					if (tm != null)
						File.Delete(tm.ToFileSystemPath());
				}
			}
		}
	}
}
