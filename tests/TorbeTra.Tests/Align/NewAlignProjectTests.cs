/*
 * Writes an English and a German HTML page and makes an empty translation memory database with
 * DatabaseInstallerLite. It then fills the new align project wizard's property bag, steps through
 * its pages and presses Finish. Messages are pumped until the wizard hides or a minute passes.
 * Finally the test checks the languages of the written project and asks the memory for a
 * suggestion for the first English paragraph, which must be its German counterpart.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using TELTATRO.AlignControlsKit;
using TELTATRO.AlignProjectKit;
using TELTATRO.CoreKit;
using TELTATRO.LingoTranslationMemoryInterfaceKit;
using TELTATRO.TextUtilitiesKit;
using Xunit;
using Application = System.Windows.Forms.Application;

namespace TorbeTra.Tests.Align {
	/// <summary>
	/// Jobs A2 and A5: the new align project wizard extracts the segment pairs of two small files into a .lialign
	/// project, and uploads the aligned pairs to a translation memory.
	/// </summary>
	public class NewAlignProjectTests : IDisposable {
		private readonly string mFolder = Path.Combine(Path.GetTempPath(), "newalign-" + Guid.NewGuid().ToString("N"));

		public void Dispose() {
			Directory.Delete(mFolder, true);
		}

		[Fact]
		public void WizardMakesTheProjectAndUploadsThePairs() {
			Directory.CreateDirectory(Path.Combine(mFolder, "in"));
			string en = Path.Combine(mFolder, "in", "manual.htm"), de = Path.Combine(mFolder, "in", "handbuch.htm");
			File.WriteAllText(en, "<html><head><title>Manual</title></head><body><p>The printer is ready.</p><p>Press the <b>green</b> button.</p></body></html>");
			File.WriteAllText(de, "<html><head><title>Handbuch</title></head><body><p>Der Drucker ist bereit.</p><p>Drücken Sie die <b>grüne</b> Taste.</p></body></html>");
			IUrl tmUrl;
			// The installer is disposed once its setup has run; only its connection URL is kept.
			using (var installer = new DatabaseInstallerLite { DatabaseName = Path.Combine(mFolder, "tm.db") }) {
				installer.SetupDatabase();
				tmUrl = installer.ConnectionUrl;
			}

			var wizard = new NewAlignProjectWizardDialog();
			// The bool list holds one entry for each memory URL, here one for one.
			wizard.TranslationMemory = LingoTranslationMemoryController.Create(new List<IUrl> { tmUrl }, new List<bool> { false });
			wizard.SourceProject = new Url(en);
			wizard.TargetProject = new Url(de);
			wizard.PropertyBag["attribute_SourceLanguage"] = "en-US";
			wizard.PropertyBag["attribute_TargetLanguage"] = "de-DE";
			wizard.PropertyBag["attribute_Folder"] = Path.Combine(mFolder, "out");
			wizard.PropertyBag["attribute_Name"] = "Manual";
			wizard.PropertyBag["attribute_AutoUpload"] = true;
			wizard.Show();
			// The pages are selected in this order, and each selection must succeed.
			foreach (string page in new[] { "SelectLanguage", "Folder", "Finish" })
				Assert.True(wizard.SelectPage(page));
			wizard.FinishButton.PerformClick();
			// DoEvents lets the wizard do its work on this thread. After 60 seconds the loop gives
			// up without failing, and the project load or the suggestion lookup below then fails
			// instead.
			DateTime until = DateTime.Now.AddSeconds(60);
			while (wizard.Visible && DateTime.Now < until) {
				Application.DoEvents();
				Thread.Sleep(20);
			}

			var project = new AlignProject();
			// The project is found at the folder, then the name plus ".lialignf", then the name
			// plus ".lialign".
			project.Load(new Url(Path.Combine(mFolder, "out", "Manual.lialignf", "Manual.lialign")));
			Assert.Equal("en-US", project.SourceLanguage);
			Assert.Equal("de-DE", project.Language);
			using (var tm = LingoTranslationMemoryController.Create(new List<IUrl> { tmUrl }, new List<bool> { false })) {
				// First throws when the memory returns no suggestion for the sentence.
				var match = tm.GetSuggestions("en-US", "de-DE", TokenizedString.Create("The printer is ready."), "", "").First();
				Assert.Equal("Der Drucker ist bereit.", match.TargetSegment.DisplayString);
			}
		}
	}
}
