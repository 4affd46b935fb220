using System;
using System.Linq;
using TELTATRO.CoreKit;
using TELTATRO.LingoTermbaseKit;
using Xunit;

namespace TorbeTra.Tests {
	/// <summary>Termbases (.litdb3, SQLite through Entity Framework): created as Manage Termbases does, a concept added, then looked up.</summary>
	public class TermbaseTests {
		[Fact]
		public void CreateAddTermsAndLookUp() {
			using (var manager = new TermbaseManager(null, "en-US", "de-DE")) {
				var termbase = (Termbase)manager.AddTermbaseWithName("test-" + Guid.NewGuid().ToString("N"));
				try {
					Assert.True(termbase.SourceUrl.DoesFileExist());
					Assert.Equal(UploadStatus.Succes, termbase.Add(new TermbaseTerm("en-US", "file", null), new TermbaseTerm("de-DE", "Datei", null)));
					Assert.Equal(UploadStatus.Duplicate, termbase.Add(new TermbaseTerm("en-US", "file", null), new TermbaseTerm("de-DE", "Datei", null)));

					var found = manager.SearchInTermbases("Save the file now.").ToList();
					Assert.Equal("file", Assert.Single(found).Key);
					Assert.Equal(new[] { "de-DE:Datei", "en-US:file" }, found[0].Value.Terms.Select(t => t.Language + ":" + t.Text).OrderBy(s => s));
					Assert.Empty(manager.SearchInTermbases("Open the menu."));
					Assert.Equal(1, termbase.ConceptCount);
				} finally {
					manager.RemoveTermbase(termbase);
				}
			}
		}
	}
}
