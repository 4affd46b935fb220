/*
 * Writes a small HTML topic to a temp folder and builds its internal XLIFF. It translates the
 * paragraph's unit and saves, then either reloads the XLIFF or restores the topic file from it.
 * GlobalVariables.InTrial is shared global state that decides how Restore writes text; Dispose
 * sets it back to true after each test.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using TELTATRO.CoreKit;
using TELTATRO.TextUtilitiesKit;
using TELTATRO.XliffKit;
using Xunit;

namespace TorbeTra.Tests.XliffKit {
	/// <summary>
	/// An XML file's internal XLIFF: made, translated, saved and reloaded with its statuses, and restored (scrambled in trial).
	/// </summary>
	public class XliffFileTests : IDisposable {
		private readonly string mFolder = Path.Combine(Path.GetTempPath(), "xlf-" + Guid.NewGuid().ToString("N"));
		private readonly IUrl mTopic;

		public XliffFileTests() {
			Directory.CreateDirectory(mFolder);
			mTopic = new Url(Path.Combine(mFolder, "Topic.htm"));
			// The topic has two translatable texts: the h1 title and a paragraph with a bold word
			// inside.
			File.WriteAllText(mTopic.ToFileSystemPath(), "<html><body><h1>Title</h1><p>Press <b>Save</b> now.</p></body></html>");
		}

		public void Dispose() {
			GlobalVariables.InTrial = true;
			Directory.Delete(mFolder, true);
		}

		/// <summary>
		/// ApplyTokensTo maps the German &lt;b&gt; onto the source's own tag. Only the paragraph
		/// unit is translated and marked Translated, so the title stays NotStarted.
		/// </summary>
		private XliffFile Translate() {
			XliffFile xliff = XliffFile.GetXliff(mTopic, "en-US", "de-DE");
			TranslationUnit unit = xliff.TranslationUnits.Single(u => u.Source.DisplayString == "Press Save now.");
			unit.Target.TokenizedString = unit.Source.TokenizedString.ApplyTokensTo(TokenizedString.CreateFromTagged("Jetzt <b>Speichern</b> drücken."));
			unit.Target.Status = SegmentStatus.Translated;
			xliff.Save();
			return xliff;
		}

		[Fact]
		public void SavesAndReloadsTargetsAndStatuses() {
			Translate();

			// Called without languages, this loads the XLIFF saved by Translate rather than making
			// a new one.
			XliffFile reloaded = XliffFile.GetXliff(mTopic);

			Assert.Equal(2, reloaded.Count);
			TranslationUnit unit = reloaded.TranslationUnits.Single(u => u.Source.DisplayString == "Press Save now.");
			Assert.Equal("Jetzt Speichern drücken.", unit.Target.DisplayString);
			Assert.Equal(SegmentStatus.Translated, unit.Target.Status);
			Assert.Equal(SegmentStatus.NotStarted, reloaded.TranslationUnits.Single(u => u.Source.DisplayString == "Title").Target.Status);
		}

		[Fact]
		public void RestoreScramblesLettersOnlyInTrial() {
			XliffFile xliff = Translate();

			// With InTrial off, Restore writes the plain translation; the second Restore, with
			// InTrial on, rewrites the same file scrambled.
			GlobalVariables.InTrial = false;
			xliff.Restore();
			var plain = new XmlDocument();
			plain.Load(mTopic.ToFileSystemPath());
			GlobalVariables.InTrial = true;
			xliff.Restore();
			var scrambled = new XmlDocument();
			scrambled.Load(mTopic.ToFileSystemPath());

			Assert.Equal("Jetzt Speichern drücken.", plain.SelectSingleNode("//p").InnerText);
			Assert.Equal("Speichern", plain.SelectSingleNode("//p/b").InnerText);
			string text = scrambled.SelectSingleNode("//p").InnerText;
			Assert.NotEqual("Jetzt Speichern drücken.", text);
			// Scrambling keeps the layout: "Jetzt Speichern drücken." is 5+1+9+1+8 = 24
			// characters, with the space at index 5 after "Jetzt" and the final period kept.
			Assert.Equal(24, text.Length);
			Assert.Equal(' ', text[5]);
			Assert.EndsWith(".", text);
			Assert.Equal(9, scrambled.SelectSingleNode("//p/b").InnerText.Length);
			// The untranslated title is written back unchanged.
			Assert.Equal("Title", scrambled.SelectSingleNode("//h1").InnerText);
		}
	}
}
