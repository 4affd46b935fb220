/*
 * Creates fresh translation memories through database installers, either as a SQLite file in a
 * per-instance temp folder or as a uniquely named PostgreSQL database. Each one is wrapped in a
 * LingoTranslationMemoryController for the tests. The tests upload pairs and then check upload
 * statuses, match ranks, language-pair filtering, concordance and a TMX export/import. Dispose
 * deletes the temp folder and drops every server database the instance recorded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.LingoTranslationMemoryInterfaceKit;
using TELTATRO.TextUtilitiesKit;
using Xunit;

namespace TorbeTra.Tests.TranslationMemory {
	/// <summary>
	/// Translation memories, local (SQLite) and on the server (PostgreSQL on 127.0.0.1, login lingo/lingo as .ci/run makes it):
	/// upload, exact and fuzzy look-up, concordance, overwrite modes, TMX round trip.
	/// </summary>
	public class TranslationMemoryTests : IDisposable {
		private readonly string mFolder = Path.Combine(Path.GetTempPath(), "tm-" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// Only server databases are listed here; local memories go away when Dispose deletes the
		/// folder.
		/// </summary>
		private readonly List<IUrl> mServerMemories = new List<IUrl>();

		public TranslationMemoryTests() {
			Directory.CreateDirectory(mFolder);
		}

		public void Dispose() {
			Directory.Delete(mFolder, true);
			foreach (IUrl url in mServerMemories)
				LingoTranslationMemoryDatabaseWrapper.Drop(url.ToString(), url.Name);
		}

		/// <summary>
		/// The installer is disposed once the controller is created, so the controller keeps only
		/// the connection URL. The random GUID makes each server database name unique for every
		/// call. The lite installer can be assigned to a DatabaseInstaller variable because it is a
		/// subclass.
		/// </summary>
		private LingoTranslationMemoryController NewMemory(string name, bool onServer = false) {
			DatabaseInstaller installer = onServer
				? new DatabaseInstaller { ServerName = "127.0.0.1", DatabaseName = "lingo_" + name + "_" + Guid.NewGuid().ToString("N"), Username = "lingo", Password = "lingo" }
				: new DatabaseInstallerLite { DatabaseName = Path.Combine(mFolder, name + ".db") };
			using (installer) {
				installer.SetupDatabase();
				// The URL is recorded right after setup, so Dispose drops the database even when a
				// later assertion fails.
				if (onServer)
					mServerMemories.Add(installer.ConnectionUrl);
				// The list of flags holds one entry per URL, here a single false.
				return LingoTranslationMemoryController.Create(new List<IUrl> { installer.ConnectionUrl }, new List<bool> { false });
			}
		}

		private static ITranslationSuggestion Pair(string source, string target) {
			// Both sides are created as untagged text, with empty strings, rank 0 and no URL for
			// the remaining fields.
			return new TranslationSuggestion(TokenizedString.Create(source), TokenizedString.Create(target), "", "", 0, (IUrl)null);
		}

		/// <summary>
		/// Runs once against the local SQLite memory and once against the server.
		/// </summary>
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void UploadThenLookUpExactAndFuzzyMatches(bool onServer) {
			using (var tm = NewMemory("lookup", onServer)) {
				Assert.Equal(UploadStatus.Uploaded, tm.Upload("en-US", "de-DE", Pair("Save the file before you close it.", "Speichern Sie die Datei, bevor Sie sie schließen."), OverwriteMode.Always).Status);
				tm.Upload("en-US", "de-DE", Pair("Open the menu.", "Öffnen Sie das Menü."), OverwriteMode.Always);

				// The four queries cover an exact source, a one-word change ("file" to "files"),
				// unrelated text, and a known sentence asked for in an unstored language pair.
				var exact = tm.GetSuggestions("en-US", "de-DE", TokenizedString.Create("Save the file before you close it."), "", "");
				var fuzzy = tm.GetSuggestions("en-US", "de-DE", TokenizedString.Create("Save the files before you close it."), "", "");
				var none = tm.GetSuggestions("en-US", "de-DE", TokenizedString.Create("Completely different words here."), "", "");
				var otherPair = tm.GetSuggestions("en-US", "fr-FR", TokenizedString.Create("Open the menu."), "", "");
				var concordance = tm.Concordance("menu", "en-US", "de-DE", true);

				Assert.Equal(100, exact.First().Rank);
				Assert.Equal("Speichern Sie die Datei, bevor Sie sie schließen.", exact.First().TargetSegment.DisplayString);
				// A one-word difference must rank below an exact 100 but no lower than 90.
				Assert.InRange(fuzzy.First().Rank, 90, 99);
				Assert.Empty(none);
				Assert.Empty(otherPair);
				Assert.Equal("Öffnen Sie das Menü.", concordance.Single().TargetSegment.DisplayString);
				// The pairs are read through the controller's first connection, which is the only
				// one.
				Assert.Contains(tm.GetLanguagePairs(tm.TMConnections[0].ConnectionUrl), p => p.SourceLanguage.Code == "en-US");
			}
		}

		[Fact]
		public void OverwriteModesDecideWhetherATranslationIsReplaced() {
			using (var tm = NewMemory("modes")) {
				tm.Upload("en-US", "de-DE", Pair("Close", "Schließen"), OverwriteMode.Always);

				// Re-uploading an identical pair is rejected even with OverwriteMode.Always.
				Assert.Equal(UploadStatus.RejectedDuplicateKey, tm.Upload("en-US", "de-DE", Pair("Close", "Schließen"), OverwriteMode.Always).Status);
				// A different target under OverwriteMode.Never conflicts, and the check that
				// follows shows the old "Schließen" is kept.
				Assert.Equal(UploadStatus.ExactMatchConflict, tm.Upload("en-US", "de-DE", Pair("Close", "Zumachen"), OverwriteMode.Never).Status);
				Assert.Equal("Schließen", tm.GetSuggestions("en-US", "de-DE", TokenizedString.Create("Close"), "", "").First().TargetSegment.DisplayString);

				// With OverwriteMode.Always the new target replaces the old one, leaving a single
				// suggestion.
				Assert.Equal(UploadStatus.Replaced, tm.Upload("en-US", "de-DE", Pair("Close", "Zumachen"), OverwriteMode.Always).Status);
				Assert.Equal(new[] { "Zumachen" }, tm.GetSuggestions("en-US", "de-DE", TokenizedString.Create("Close"), "", "").Select(s => s.TargetSegment.DisplayString));
			}
		}

		[Fact]
		public void TmxExportAndImportRoundTrip() {
			IUrl tmx = new Url(Path.Combine(mFolder, "memory.tmx"));
			using (var source = NewMemory("source"))
			using (var target = NewMemory("target")) {
				source.Upload("en-US", "de-DE", Pair("Click <bpt id=\"1\">&lt;b&gt;</bpt>Save<ept id=\"1\">&lt;/b&gt;</ept>.", "Klicken Sie auf <bpt id=\"1\">&lt;b&gt;</bpt>Speichern<ept id=\"1\">&lt;/b&gt;</ept>."), OverwriteMode.Always);

				// DoThreadedJob runs each job directly here, exporting first so the import has a
				// file to read.
				new TMXExportController(source, source.TMConnections[0].ConnectionUrl, tmx).DoThreadedJob(null);
				new TMXImportController(tmx, target.TMConnections[0].ConnectionUrl, target).DoThreadedJob(null);

				// The look-up uses the tagged source, so a rank of 100 shows both tags survived
				// the export and import.
				ITranslationSuggestion match = target.GetSuggestions("en-US", "de-DE", TokenizedString.CreateFromXliff("Click <bpt id=\"1\">&lt;b&gt;</bpt>Save<ept id=\"1\">&lt;/b&gt;</ept>."), "", "").First();
				Assert.Equal(100, match.Rank);
				Assert.Equal(2, match.TargetSegment.Tags.Count);
				Assert.Equal("Klicken Sie auf Speichern.", match.TargetSegment.DisplayString);
			}
		}
	}
}
