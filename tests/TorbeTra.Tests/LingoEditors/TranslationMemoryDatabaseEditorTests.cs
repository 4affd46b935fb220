/*
 * Builds a local translation memory in a temporary folder and imports 1001 en-US/de-DE units plus
 * one en-US/fr-FR unit through TMXImportController, then queries it through the connection's
 * database wrapper. Search takes a filter, a language pair, an offset and a page size, and with
 * ComputeFullCount set it also records the total number of matches in LastFullCount. Changes are
 * saved by running the import controller again over the edited page, with the deleted unit passed
 * in UnitsToRemove, and later searches show the result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using TELTATRO.CoreKit;
using TELTATRO.LingoTranslationMemoryInterfaceKit;
using Xunit;

namespace TorbeTra.Tests.LingoEditors {
	/// <summary>
	/// Job L11, the TM database editor's data, as LingoDatabaseEditor.OnOpened/LoadNodes and
	/// LingoTranslationMemoryDatabaseEditor.Save reach a local memory (.db): search filter and language pair,
	/// pages of 1000 with the full count, a unit added (the editor's new-item XML), one edited and one deleted, saved.
	/// The editor itself needs its WPF grid (LingoTMPaneView), so its commands and undo do not run here.
	/// </summary>
	public class TranslationMemoryDatabaseEditorTests : IDisposable {
		/// <summary>
		/// Each test instance gets its own GUID-named folder under the temp path, so runs never
		/// share a database file; Dispose deletes the folder recursively.
		/// </summary>
		private readonly string mFolder = Path.Combine(Path.GetTempPath(), "tmedit-" + Guid.NewGuid().ToString("N"));

		public void Dispose() {
			Directory.Delete(mFolder, true);
		}

		[Fact]
		public void SearchPagesAndSavesAddedEditedAndDeletedUnits() {
			Directory.CreateDirectory(mFolder);
			IUrl db;
			// The installer is disposed right after setup, and only its ConnectionUrl is kept for
			// the connection and the imports.
			using (var installer = new DatabaseInstallerLite { DatabaseName = Path.Combine(mFolder, "memory.db") }) {
				installer.SetupDatabase();
				db = installer.ConnectionUrl;
			}
			var tmx = new TMXFile { TranslationUnits = Enumerable.Range(1, 1001).Select(i => Unit("en-US", "Line " + i + ".", "de-DE", "Zeile " + i + "."))
				.Concat(new[] { Unit("en-US", "Line 5.", "fr-FR", "Ligne 5.") }).ToList() };

			var connection = new LingoTranslationMemoryConnectionLite(db, false);
			Assert.True(connection.TryConnect(null));
			ILingoTranslationMemoryDatabaseWrapper wrapper = connection.DatabaseWrapper;
			// This is set before any search so that LastFullCount holds the total match count that
			// the assertions read.
			wrapper.ComputeFullCount = true;
			new TMXImportController(tmx, db, wrapper) { LogProgress = false }.Import();

			Assert.Equal(2, wrapper.GetLanguagePairs().Count());
			// An offset of 1000 with a page size of 1000 skips the first page, so the only unit
			// left is the 1001st, which also has Index 1001.
			List<TranslationUnit> page = wrapper.Search("*", "en-US", "de-DE", 1000, 1000).TranslationUnits.ToList();
			Assert.Equal(1001, wrapper.LastFullCount);
			Assert.Equal("Line 1001.", page.Single()[0].TokenizedString.DisplayString);
			Assert.Equal(1001, page.Single().Index);
			Assert.Equal(new[] { "Ligne 5." }, wrapper.Search("*line 5.*", "en-US", "fr-FR", 0, 1000).TranslationUnits.Select(u => u[1].TokenizedString.DisplayString));

			page = wrapper.Search("*Line 7*", "en-US", "de-DE", 0, 1000).TranslationUnits.ToList();
			Assert.Equal(111, wrapper.LastFullCount); // 7, 70-79, 700-799
			var doc = new XmlDocument();
			XmlDocumentFragment frag = doc.CreateDocumentFragment();
			frag.InnerXml = "<tu srclang=\"en-US\"><tuv xml:lang=\"en-US\"><seg>New Source</seg></tuv><tuv xml:lang=\"de-DE\"><seg>New Target</seg></tuv></tu>";
			page.Add(new TranslationUnit(frag.FirstChild));
			page[0][1].TokenizedString = TELTATRO.TextUtilitiesKit.TokenizedString.Create("Siebente Zeile.");
			var removed = new List<TranslationUnit> { page[1] };
			page.RemoveAt(1);
			// The save goes through the import again: the page units, now with one edited and one
			// added, are written back, and the removed unit is deleted through UnitsToRemove.
			new TMXImportController(new TMXFile { TranslationUnits = page }, db, wrapper) { UnitsToRemove = removed, LogProgress = false }.Import();

			// After one unit is added and one removed there are still 1001 en-US/de-DE units, and
			// a page of 1000 returns 1000 of them, so the count is 1000 + 1.
			Assert.Equal(1001, wrapper.Search("*", "en-US", "de-DE", 0, 1000).TranslationUnits.Count() + 1);
			Assert.Equal(new[] { "Siebente Zeile." }, wrapper.Search("Line 7.", "en-US", "de-DE", 0, 1000).TranslationUnits.Select(u => u[1].TokenizedString.DisplayString));
			// The removed unit's source text no longer matches anything.
			Assert.Empty(wrapper.Search(removed[0][0].TokenizedString.DisplayString, "en-US", "de-DE", 0, 1000).TranslationUnits);
			Assert.Equal("New Target", wrapper.Search("New Source", "en-US", "de-DE", 0, 1000).TranslationUnits.Single()[1].TokenizedString.DisplayString);
			connection.Dispose();
		}

		/// <summary>
		/// Builds a unit from its own small tu document with srclang set to the source language;
		/// the texts are inserted without escaping, so they must be plain XML text.
		/// </summary>
		private static TranslationUnit Unit(string sourceLanguage, string source, string targetLanguage, string target) {
			var doc = new XmlDocument();
			doc.LoadXml(string.Format("<tu srclang=\"{0}\"><tuv xml:lang=\"{0}\"><seg>{1}</seg></tuv><tuv xml:lang=\"{2}\"><seg>{3}</seg></tuv></tu>", sourceLanguage, source, targetLanguage, target));
			return new TranslationUnit(doc.DocumentElement);
		}
	}
}
