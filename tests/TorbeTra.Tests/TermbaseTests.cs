using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using TELTATRO.CoreKit;
using TELTATRO.LingoTermbaseKit;
using Xunit;

namespace TorbeTra.Tests {
	/// <summary>
	/// Termbases (.litdb3, SQLite through Entity Framework): created as Manage Termbases does, a concept added, looked up, then deleted;
	/// a name refused by the new termbase's dialog leaves it open.
	/// </summary>
	public class TermbaseTests {
		[Fact]
		public void CreateAddTermsAndLookUp() {
			// one manager for the test, disposed at the end
			using (var manager = new TermbaseManager(null, "en-US", "de-DE")) {
				var termbase = (Termbase)manager.AddTermbaseWithName("test-" + Guid.NewGuid().ToString("N"));
				try {
					Assert.True(termbase.SourceUrl.DoesFileExist());
					Assert.Equal(UploadStatus.Succes, termbase.Add(new TermbaseTerm("en-US", "file", null), new TermbaseTerm("de-DE", "Datei", null)));
					// the same pair a second time is refused as a duplicate
					Assert.Equal(UploadStatus.Duplicate, termbase.Add(new TermbaseTerm("en-US", "file", null), new TermbaseTerm("de-DE", "Datei", null)));

					var found = manager.SearchInTermbases("Save the file now.").ToList();
					// the key is the term found in the text
					Assert.Equal("file", Assert.Single(found).Key);
					Assert.Equal(new[] { "de-DE:Datei", "en-US:file" }, found[0].Value.Terms.Select(t => t.Language + ":" + t.Text).OrderBy(s => s));
					Assert.Empty(manager.SearchInTermbases("Open the menu."));
					Assert.Equal(1, termbase.ConceptCount);

					// the concept deleted, as the termbase editor marks it, and saved
					XmlDocument entries = termbase.Search("file");
					// marked as the termbase editor does, then uploaded and saved before the count
					// drops to 0
					entries.SelectSingleNode("//termEntry").MarkForDeletion();
					termbase.Upload(entries);
					termbase.Save();
					Assert.Equal(0, termbase.ConceptCount);
				} finally {
					manager.RemoveTermbase(termbase);
				}
			}
		}

		[Fact]
		public void NewTermbaseDialogStaysOpenWhenItsNameIsRefused() {
			var seen = new List<string>();
			// UsedNames is empty, so "a/b" is refused for the name itself and not for a clash
			using (var dlg = new NewTermbaseDialog { UsedNames = new StringList() })
			using (var timer = new Timer { Interval = 100 }) {
				// the name typed and OK clicked, the message answered, then the dialog (when still open) cancelled
				timer.Tick += delegate {
					Form top = System.Windows.Forms.Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
					if (top != null && top.GetType().DeclaringType == typeof(MessageBox)) {
						seen.Add("message");
						top.DialogResult = DialogResult.OK;
					} else if (top == dlg && seen.Count == 0) {
						seen.Add("OK");
						dlg.NewTermbaseName = "a/b";
						// clicked after this tick returns, so the message box opens outside the
						// tick handler
						dlg.BeginInvoke((Action)(() => ((IButtonControl)dlg.AcceptButton).PerformClick()));
					} else if (top == dlg && seen.Count == 2) {
						seen.Add("open: " + dlg.NewTermbaseName);
						((IButtonControl)dlg.CancelButton).PerformClick();
					}
				};
				timer.Start();
				// Cancel comes only from the last step, so the refusal left the dialog open
				Assert.Equal(DialogResult.Cancel, dlg.Run(null));
			}
			Assert.Equal(new[] { "OK", "message", "open: a/b" }, seen);
		}
	}
}
