/*
 * Builds small source files of each kind in a fresh temp folder, turns them into projects through
 * GenerateDialog as the new project wizard does, and checks their XLIFF units, the exported
 * translation and, for Align, the paired segment files. Generate, Update and the editor tests
 * start a WinForms timer whose OnTick clicks through whichever modal form is showing.
 * TranslateAndExport writes a target for every unit and exports the project. AssertScrambled then
 * checks that the output keeps the length and letter positions of the translation but not its
 * words. The constructor starts the shared Lingo application, which is why the class runs alone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using App.Lingo;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using TELTATRO.AlignControlsKit;
using TELTATRO.AlignProjectKit;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.LingoControlsKit;
using TELTATRO.LingoEditorKit;
using TELTATRO.LingoFileBrowserKit;
using TELTATRO.LingoMdiEditorApi;
using TELTATRO.LingoMdiEditorKit;
using TELTATRO.LingoProjectKit;
using TELTATRO.MifKit;
using TELTATRO.TextUtilitiesKit;
using TELTATRO.XliffKit;
using Xunit;
using A = DocumentFormat.OpenXml.Drawing;
using P = DocumentFormat.OpenXml.Presentation;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace TorbeTra.Tests.Lingo {
	/// <summary>
	/// Job L2 for the source types that are not HTML: a project made by GenerateDialog from a text, Word, PowerPoint, InDesign
	/// or MIF file (a MIF book: its chapters) gets XLIFF units, and a translation put into them comes back in the export (scrambled
	/// in trial, L15); a malformed XML file shows in the file list and opens in the fix-XML editor (L20); Align reads a text or
	/// MIF pair (A2).
	/// </summary>
	[Collection("Runs alone")]
	public class SourceFileTypesTests : IDisposable {
		/// <summary>
		/// A GUID in the name gives each test instance its own folder, so tests never see each
		/// other's files. Dispose removes it recursively.
		/// </summary>
		private readonly string mFolder = Path.Combine(Path.GetTempPath(), "sourcetypes-" + Guid.NewGuid().ToString("N"));

		public SourceFileTypesTests() {
			Directory.CreateDirectory(mFolder);
			new LingoApplication().StartUpShared();
		}

		public void Dispose() {
			Directory.Delete(mFolder, true);
		}

		// answers the message boxes and closes the generate dialog once it is done
		private void OnTick(object sender, EventArgs e) {
			// The last visible modal form in OpenForms is taken as the topmost. When none is open,
			// dialog and button are null and nothing is clicked.
			Form dialog = System.Windows.Forms.Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
			// A GenerateDialog is closed through its CancelButton only once that button reads
			// "Close". Any other modal form gets its first button clicked, whatever its text.
			Button button = dialog is GenerateDialog ? dialog.CancelButton as Button : dialog?.Controls.OfType<Button>().FirstOrDefault();
			if (button != null && (button.Text == "Close" || !(dialog is GenerateDialog)))
				button.PerformClick();
		}

		// the project GenerateDialog makes of the files, as the new project wizard does
		private LingoProject Generate(params string[] files) {
			// The timer ticks every 100 ms on the UI thread and is started before Run, so forms
			// shown during Run get answered. Project is read after Run returns and before the
			// dialog is disposed.
			using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
			using (var generate = new GenerateDialog("en-US", "fr-FR", new UrlList(files.Select(f => new Url(f))), mFolder, "P")) {
				timer.Tick += OnTick;
				timer.Start();
				generate.Run(null);
				return generate.Project;
			}
		}

		/// <summary>
		/// The name may contain subfolders, which the caller must create first (as at 251).
		/// </summary>
		private string Write(string name, string text) {
			string path = Path.Combine(mFolder, name);
			File.WriteAllText(path, text);
			return path;
		}

		// each unit of the project's file translated as "Traduit " and its source (tags kept; from unit taglessFrom on, as a match
		// without tags gets them from MT: after its text), the project exported to out/name
		private string TranslateAndExport(LingoProject project, IUrl file, string name, int taglessFrom = int.MaxValue) {
			// number counts units from 1. With taglessFrom 2, unit 1 gets "Traduit " plus its
			// tagged source, and unit 2 onward gets plain text followed by the source's tag
			// markers. The default int.MaxValue keeps every unit tagged.
			XliffFile xliff = XliffFile.GetXliff(file);
			int number = 0;
			foreach (TranslationUnit unit in xliff.TranslationUnits) {
				ITokenizedString source = unit.Source.TokenizedString;
				unit.Target.TokenizedString = ++number < taglessFrom ? new TokenizedString("Traduit ").Append(source) : new TokenizedString("Traduit " + source.DisplayString + string.Concat(source.ComparisonString.Where(TagHelpers.Markers.Contains)), source.Tags);
				unit.Target.Status = SegmentStatus.Confirmed;
			}
			// The XLIFF is saved before the export reads it.
			xliff.Save();
			// The scrambled checks hold only in trial, so the helper fails here rather than later
			// with a confusing mismatch.
			Assert.True(GlobalVariables.InTrial);
			// For a one-file project name is the exported file. For projects of several files the
			// callers pass "P" and look for their file inside it (264, 334).
			string exported = Path.Combine(mFolder, "out", name);
			new ExportProjectController(project, new Url(exported), false).DoThreadedJob(null);
			return exported;
		}

		// text is the translation of source, its letters scrambled
		private static void AssertScrambled(string source, string text) {
			// For "Close the tray." the expected text has 8 + 15 = 23 characters. Spaces and the
			// period must stay at the same positions, and every letter position must still hold a
			// letter.
			Assert.Equal(("Traduit " + source).Length, text.Length);
			Assert.DoesNotContain("Traduit", text);
			Assert.Equal(("Traduit " + source).Select(char.IsLetter), text.Select(char.IsLetter));
		}

		[Fact]
		public void TextLinesAreTranslated() {
			// The input is a sentence pair, a blank line, then a line indented by two spaces, with
			// a final CRLF.
			LingoProject project = Generate(Write("notes.txt", "Paper is low. Add paper.\r\n\r\n  Close the tray.\r\n"));

			IUrl notes = project.CollectFiles().Single();
			// The blank line gives no unit, and the indent stays outside the second unit.
			Assert.Equal(2, project.LookupSegmentCount(notes));
			XliffFile xliff = XliffFile.GetXliff(notes);
			Assert.Equal(new[] { "Paper is low. Add paper.", "Close the tray." }, xliff.TranslationUnits.Select(u => u.Source.DisplayString));
			Assert.Equal(2, xliff.TranslationUnits[0].Source.Segments.Count);
			var statistics = new GatherStatisticsController(project, null);
			statistics.Process();
			Assert.Equal("notes.txt", statistics.Report.SelectSingleNode("//h2").InnerText);

			// Splitting on CRLF gives 4 parts: the two text lines, the blank line between them,
			// and an empty part after the final CRLF.
			string[] lines = File.ReadAllText(TranslateAndExport(project, notes, "notes.txt")).Split(new[] { "\r\n" }, StringSplitOptions.None);
			Assert.Equal(4, lines.Length);
			AssertScrambled("Paper is low. Add paper.", lines[0]);
			Assert.Equal("", lines[1]);
			Assert.StartsWith("  ", lines[2]);
			AssertScrambled("Close the tray.", lines[2].Substring(2));
		}

		[Fact]
		public void WordParagraphsAreTranslatedWithTheirFormatting() {
			string letter = Path.Combine(mFolder, "letter.docx");
			// The second paragraph has a bold "quick" between plain runs. Space = Preserve keeps
			// the spaces at the edges of those runs in the w:t elements.
			using (WordprocessingDocument doc = WordprocessingDocument.Create(letter, WordprocessingDocumentType.Document))
				doc.AddMainDocumentPart().Document = new W.Document(new W.Body(new W.Paragraph(new W.Run(new W.Text("Dear Anna,"))), new W.Paragraph(
					new W.Run(new W.Text("Thanks for the ") { Space = SpaceProcessingModeValues.Preserve }),
					new W.Run(new W.RunProperties(new W.Bold()), new W.Text("quick")),
					new W.Run(new W.Text(" answer.") { Space = SpaceProcessingModeValues.Preserve }))));
			LingoProject project = Generate(letter);

			IUrl file = project.CollectFiles().Single();
			Assert.Equal(2, project.LookupSegmentCount(file));
			TranslationUnit unit = XliffFile.GetXliff(file).TranslationUnits[1];
			Assert.Equal("Thanks for the quick answer.", unit.Source.DisplayString);
			// The bold run shows up as the first tag of the second unit.
			Assert.Equal("<span rid=\"2\">", unit.Source.TokenizedString.Tags[0].Content);

			using (WordprocessingDocument doc = WordprocessingDocument.Open(TranslateAndExport(project, file, "letter.docx"), false)) {
				W.Paragraph[] paragraphs = doc.MainDocumentPart.Document.Body.Elements<W.Paragraph>().ToArray();
				AssertScrambled("Dear Anna,", paragraphs[0].InnerText);
				AssertScrambled("Thanks for the quick answer.", paragraphs[1].InnerText);
				// Exactly one bold run must remain, and its 5 characters match the length of
				// "quick".
				W.Run bold = paragraphs[1].Elements<W.Run>().Single(r => r.RunProperties?.Bold != null);
				Assert.Equal(5, bold.InnerText.Length);
			}
		}

		[Fact]
		public void PowerPointRunsAreTranslatedWithTheirFormatting() {
			string deck = Path.Combine(mFolder, "deck.pptx");
			using (PresentationDocument doc = PresentationDocument.Create(deck, PresentationDocumentType.Presentation)) {
				PresentationPart pres = doc.AddPresentationPart();
				// The deck is a minimal presentation: one slide master and one slide, related as
				// rId1 and rId2. The ids are the lowest that Open XML allows for a slide master
				// (2147483648) and for a slide (256). The size is 10 by 7.5 inches at 914400 EMU
				// per inch.
				pres.AddNewPart<SlideMasterPart>("rId1").SlideMaster = new P.SlideMaster(new P.CommonSlideData(new P.ShapeTree()), new P.TextStyles(new P.BodyStyle()));
				pres.AddNewPart<SlidePart>("rId2").Slide = new P.Slide(new P.CommonSlideData(new P.ShapeTree(
					new P.NonVisualGroupShapeProperties(), new P.GroupShapeProperties(), new P.Shape(new P.ShapeProperties(), new P.TextBody(new A.BodyProperties(),
					new A.Paragraph(new A.Run(new A.RunProperties(), new A.Text("Hello ")), new A.Run(new A.RunProperties { Bold = true }, new A.Text("world"))))))));
				pres.Presentation = new P.Presentation(new P.SlideMasterIdList(new P.SlideMasterId { Id = 2147483648U, RelationshipId = "rId1" }),
					new P.SlideIdList(new P.SlideId { Id = 256U, RelationshipId = "rId2" }), new P.SlideSize { Cx = 9144000, Cy = 6858000 });
			}
			LingoProject project = Generate(deck);

			IUrl file = project.CollectFiles().Single();
			Assert.Equal(1, project.LookupSegmentCount(file));
			// The plain and bold runs join into a single unit.
			Assert.Equal("Hello world", XliffFile.GetXliff(file).TranslationUnits.Single().Source.DisplayString);

			using (PresentationDocument doc = PresentationDocument.Open(TranslateAndExport(project, file, "deck.pptx"), false)) {
				A.Run[] runs = doc.PresentationPart.SlideParts.Single().Slide.Descendants<A.Run>().ToArray();
				AssertScrambled("Hello world", string.Concat(runs.Select(r => r.Text.Text)));
				// The bold run keeps 5 characters, the length of "world".
				Assert.Equal(5, runs.Single(r => r.RunProperties.Bold?.Value == true).Text.Text.Length);
			}
		}

		[Fact]
		public void DitaXliffContributorWordfastAndMimicFilesAreTranslated() {
			const string xliff = "<xliff version=\"1.2\" xmlns=\"urn:oasis:names:tc:xliff:document:1.2\"><file original=\"a.txt\" source-language=\"en-US\" datatype=\"plaintext\"><body>"
				+ "<trans-unit id=\"a\"><source>Open the lid.</source></trans-unit><trans-unit id=\"b\"><source>Close it.</source></trans-unit></body></file></xliff>";
			// Write does not create folders, so the subfolders come first.
			Directory.CreateDirectory(Path.Combine(mFolder, "docs", "sub"));
			Directory.CreateDirectory(Path.Combine(mFolder, "maps"));
			// setup.dita is not passed to Generate. The test expects the map's topicref to bring
			// it in, with two units: its title and its paragraph.
			Write("maps/setup.dita", "<!DOCTYPE topic PUBLIC \"-//OASIS//DTD DITA Topic//EN\" \"topic.dtd\"><topic id=\"s\"><title>Setup</title><body><p>Plug it in.</p></body></topic>");
			LingoProject project = Generate(Write("docs/strings.xlf", xliff), Write("maps/guide.ditamap", "<map><title>Guide</title><topicref href=\"setup.dita\"/></map>"),
				Write("docs/page.mcdoc", "<html><body><p>Hello.</p></body></html>"), Write("docs/job.txml", "<txml><translatable><segment><source>Next.</source></segment></translatable></txml>"),
				Write("docs/sub/intro.mcmovie", "<CaptureMovie><Frame><Caption>Click here.</Caption></Frame></CaptureMovie>"));

			// Five files are given and six expected. Sorting the strings makes the check
			// independent of CollectFiles' order.
			Assert.Equal(new[] { "guide.ditamap 1", "intro.mcmovie 1", "job.txml 1", "page.mcdoc 1", "setup.dita 2", "strings.xlf 2" },
				project.CollectFiles().Select(f => f.Name + " " + project.LookupSegmentCount(f)).OrderBy(s => s));
			IUrl strings = project.CollectFiles().Single(f => f.Name == "strings.xlf");
			Assert.Equal(new[] { "Open the lid.", "Close it." }, XliffFile.GetXliff(strings).TranslationUnits.Select(u => u.Source.DisplayString));

			var exported = new System.Xml.XmlDocument();
			// The multi-file export lands under out/P, with strings.xlf at its top level.
			exported.Load(Path.Combine(TranslateAndExport(project, strings, "P"), "strings.xlf"));
			System.Xml.XmlNodeList targets = exported.GetElementsByTagName("target");
			Assert.Equal(2, targets.Count);
			AssertScrambled("Open the lid.", targets[0].InnerText);

			// File > Update Project from the unchanged first file keeps the map from the other folder and its topic, and translates a new topic
			Write("docs/valve.dita", "<topic id=\"v\"><title>Valve</title><body><p>Turn it.</p></body></topic>");
			// Only valve.dita is new, so the count is 1. The six files already in the project
			// stay, for a total of 7.
			Assert.Equal(1, Update(project, Path.Combine(mFolder, "docs", "strings.xlf")));
			Assert.Equal(7, project.CollectFiles().Count);
			Assert.Equal(2, project.LookupSegmentCount(project.CollectFiles().Single(f => f.Name == "valve.dita")));
		}

		// File > Update Project from the newer original; the number of new files
		private int Update(LingoProject project, string newer) {
			using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
			using (var update = new ProjectDiffProgressDialog(project, new Url(newer), null)) {
				timer.Tick += OnTick;
				timer.Start();
				update.Run(null);
				return update.NewFiles;
			}
		}

		// a zip of the entries (name, text)
		private string Zip(string name, params string[] entries) {
			// Entries come in pairs, a name then its text, which is why the loop steps by 2.
			string path = Path.Combine(mFolder, name);
			using (ZipArchive zip = System.IO.Compression.ZipFile.Open(path, ZipArchiveMode.Create))
				for (int i = 0; i < entries.Length; i += 2)
					using (var writer = new StreamWriter(zip.CreateEntry(entries[i]).Open()))
						writer.Write(entries[i + 1]);
			return path;
		}

		[Fact]
		public void BundleBecomesAProjectOfItsXliffFilesAndItsUpdateListsANewMalformedFile() {
			const string xliff = "<xliff version=\"1.2\" xmlns=\"urn:oasis:names:tc:xliff:document:1.2\"><file original=\"guide.htm\" source-language=\"en-US\" datatype=\"xml\">"
				+ "<body><trans-unit id=\"1\"><source>Welcome.</source></trans-unit></body></file></xliff>";
			// The bundle holds one XLIFF under Target and a statistics report at its root.
			LingoProject project = Generate(Zip("returned.zip", "Target/guide.htm.xlf", xliff, "Statistics.html", "<html><body><p>1 file</p></body></html>"));

			IUrl file = project.CollectFiles().Single(); // the report comes with the bundle, not to be translated
			Assert.Equal("guide.htm.xlf", file.Name);
			Assert.Equal(1, project.LookupSegmentCount(file));
			// The zip and the report are both kept in the target folder, but the report gets no
			// XLIFF of its own.
			Assert.True(project.TargetFolder.AddFile("returned.zip").DoesFileExist());
			Assert.True(project.TargetFolder.AddFile("Statistics.html").DoesFileExist());
			Assert.False(project.TargetFolder.AddFile("Statistics.html.xlf").DoesFileExist());

			// The newer bundle adds a malformed broken.xml. It counts as the one new file and is
			// listed with 0 units.
			Assert.Equal(1, Update(project, Zip("newer.zip", "Target/guide.htm.xlf", xliff, "Target/broken.xml", "<topic<body>")));
			Assert.Equal(new[] { "broken.xml 0", "guide.htm.xlf 1" }, project.CollectFiles().Select(f => f.Name + " " + project.LookupSegmentCount(f)).OrderBy(s => s));
		}

		[Fact]
		public void InDesignStoriesAreTranslatedAndPackedBack() {
			string idml = Path.Combine(mFolder, "doc.idml");
			// The minimal IDML has a designmap naming one story. Its first paragraph is "Close the
			// door " plus a bold "gently" carrying a Leading property of 12, then "."; its second
			// is "Open the " plus a bold "valve".
			using (ZipArchive zip = System.IO.Compression.ZipFile.Open(idml, ZipArchiveMode.Create)) {
				foreach (string[] entry in new[] { new[] { "designmap.xml", "<Document><idPkg:Story xmlns:idPkg=\"urn:p\" src=\"Stories/Story_u1.xml\"/></Document>" },
					new[] { "Stories/Story_u1.xml", "<idPkg:Story xmlns:idPkg=\"urn:p\"><Story Self=\"u1\"><ParagraphStyleRange>\n\t<CharacterStyleRange><Content>Close the door </Content>"
					+ "</CharacterStyleRange>\n\t<CharacterStyleRange FontStyle=\"Bold\"><Properties><Leading type=\"unit\">12</Leading></Properties><Content>gently</Content>"
					+ "</CharacterStyleRange><CharacterStyleRange><Content>.</Content></CharacterStyleRange></ParagraphStyleRange>"
					+ "<ParagraphStyleRange><CharacterStyleRange><Content>Open the </Content></CharacterStyleRange><CharacterStyleRange FontStyle=\"Bold\"><Content>valve</Content>"
					+ "</CharacterStyleRange></ParagraphStyleRange></Story></idPkg:Story>" } })
					using (var writer = new StreamWriter(zip.CreateEntry(entry[0]).Open()))
						writer.Write(entry[1]);
			}
			LingoProject project = Generate(idml);

			IUrl story = project.CollectFiles().Single();
			// The package is unpacked into a folder named after it, doc, and the story keeps its
			// path there.
			Assert.Equal(Path.Combine("doc", "Stories", "Story_u1.xml"), story.ToRelative(project.TargetFolder).ToFileSystemPath());
			Assert.Equal(2, project.LookupSegmentCount(story));
			Assert.Equal("Close the door gently.", XliffFile.GetXliff(story).TranslationUnits[0].Source.DisplayString);

			// taglessFrom 2 gives the second paragraph a translation without tags.
			string exported = Path.Combine(TranslateAndExport(project, story, "P", 2), "doc.idml");
			// The unpacked doc folder must not be left beside the repacked doc.idml.
			Assert.False(Directory.Exists(Path.Combine(Path.GetDirectoryName(exported), "doc")));
			using (ZipArchive zip = System.IO.Compression.ZipFile.OpenRead(exported)) {
				var doc = new System.Xml.XmlDocument();
				using (Stream stream = zip.GetEntry("Stories/Story_u1.xml").Open())
					doc.Load(stream);
				// Text under Properties is skipped so the Leading value 12 doesn't join the
				// paragraph's text.
				AssertScrambled("Close the door gently.", string.Concat(doc.SelectNodes("//ParagraphStyleRange[1]//text()[not(ancestor::Properties)]").Cast<System.Xml.XmlNode>().Select(c => c.Value)));
				// The bold Content keeps 6 characters, the length of "gently".
				Assert.Equal(6, doc.SelectSingleNode("//CharacterStyleRange[@FontStyle='Bold']/Content").InnerText.Length);
				// the translation without tags stands in the paragraph's first Content, none outside the Content elements
				AssertScrambled("Open the valve", doc.SelectSingleNode("//ParagraphStyleRange[2]//Content").InnerText);
				// Only whitespace may stand directly in the range elements; all translated text
				// must be inside Content.
				Assert.Empty(doc.SelectNodes("//ParagraphStyleRange/text() | //CharacterStyleRange/text()").Cast<System.Xml.XmlNode>().Where(t => t.Value.Trim().Length > 0));
				Assert.Equal("12", doc.SelectSingleNode("//Leading").InnerText);
				Assert.NotNull(zip.GetEntry("designmap.xml"));
			}
		}

		// a MIF 2015 document of the paragraphs, each a ParaLine's statements
		private string WriteMif(string name, params string[] paragraphs) {
			// Every paragraph becomes a Para tagged Body with a single ParaLine holding the given
			// statements. MIF strings open with a backquote and close with a straight quote.
			return Write(name, "<MIFFile 2015> # Generated by hand\n<TextFlow <TFTag `A'>\n"
				+ string.Concat(paragraphs.Select(p => " <Para <PgfTag `Body'>\n  <ParaLine <TextRectID 8> " + p + ">\n > # end of Para\n")) + "> # end of TextFlow\n");
		}

		[Fact]
		public void MifParagraphsAreTranslatedWithTheirFontChanges() {
			// In a MIF string, \q is the escape for a straight quote, so the first paragraph reads
			// "It's open.".
			IUrl mif = new Url(WriteMif("doc.mif", "<String `It\\qs open.'>",
				"<String `Close the door '> <Font <FTag `'> <FWeight `Bold'> <FLocked No> > <String `gently'> <Font <FTag `'> <FLocked No> > <String `.'> <Char HardReturn>"));
			LingoProject project = Generate(mif.ToFileSystemPath());
			// LackingFrame may show a message box, which the timer answers.
			using (var timer = new System.Windows.Forms.Timer { Interval = 100 }) {
				timer.Tick += OnTick;
				timer.Start();
				Assert.False(new Dialog().LackingFrame(mif));
			}

			IUrl file = project.CollectFiles().Single();
			Assert.Equal(2, project.LookupSegmentCount(file));
			TranslationUnit unit = XliffFile.GetXliff(file).TranslationUnits[1];
			Assert.Equal("Close the door gently.", unit.Source.DisplayString);
			// Each Font statement becomes an opening tag that the next Font closes, and the hard
			// return becomes an empty Char tag.
			Assert.Equal(new[] { "<Font rid=\"2\">", "</Font>", "<Font rid=\"4\">", "<Char rid=\"6\"/>", "</Font>" }, unit.Source.TokenizedString.Tags.Select(t => t.Content));

			IList<ITokenizedString> paragraphs = new MifDocument(new Url(TranslateAndExport(project, file, "doc.mif"))).GetFormattedParagraphs();
			AssertScrambled("It's open.", paragraphs[0].DisplayString);
			AssertScrambled("Close the door gently.", paragraphs[1].DisplayString);
			// Splitting on the tag markers leaves the bold text at index 1. Its 6 characters match
			// "gently".
			Assert.Equal(6, paragraphs[1].ComparisonString.Split(TagHelpers.Markers.ToCharArray())[1].Length);
		}

		[Fact]
		public void MifBookBringsItsChapters() {
			WriteMif("chapter1.mif", "<String `Turn it on.'>");
			// The book names its chapter by a path relative to itself. The project holds the
			// chapter, not the book.
			LingoProject project = Generate(Write("manual.mif", "<Book 2015>\n<BookComponent <FileName `<c\\>chapter1.mif'> <DeriveType NonGeneratable> >\n"));

			IUrl chapter = project.CollectFiles().Single();
			Assert.Equal("chapter1.mif", chapter.Name);
			Assert.Equal(1, project.LookupSegmentCount(chapter));
		}

		[Fact]
		public void MalformedXmlShowsInTheFileListAndOpensInTheFixXmlEditor() {
			const string bad = "<html><body><p>One.</body></html>";
			// bad.xml and bad.htm leave their p unclosed, and broken.xml has a broken start tag.
			// Only good.htm is well-formed.
			LingoProject project = Generate(Write("bad.xml", bad), Write("bad.htm", bad), Write("good.htm", "<html><body><p>Two.</p></body></html>"), Write("broken.xml", "<doc<p>Rake the leaves.</p></doc>"));

			using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
			using (var editor = new LingoMdiEditor()) {
				timer.Tick += OnTick;
				timer.Start();
				editor.Init();
				editor.Show();
				Assert.True(editor.OpenContainedEditor(project.SourceUrl));
				Assert.True(CommandRouter.TryInvoke(editor, editor, new ViewOpenFileListCommand()));
				var list = (LingoFileBrowser)editor.FindPaneView("FileList");
				((IUIUpdateConsumer)list).InitiateUpdate();
				// The third column of each row holds the file's unit count.
				Assert.Equal(new[] { "bad.htm 0", "bad.xml 0", "broken.xml 0", "good.htm 1" }, list.ListView.Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.SubItems[2].Text).OrderBy(s => s));

				foreach (string name in new[] { "bad.xml", "bad.htm", "broken.xml" }) {
					list.ListView.SelectedItems.Clear();
					list.ListView.Items.Cast<ListViewItem>().Single(i => i.Text == name).Selected = true;
					if (name == "bad.htm") // the pane's Open button
						list.ToolStrips.Values.SelectMany(s => s.Items.Cast<ToolStripItem>()).Single(i => i.Text == "&Open").PerformClick();
					else // a double-click
						Assert.True(CommandRouter.TryInvoke(list, list, new ViewOpenSelectionCommand()));
					// The text editor opened last is taken as the one for this file. It must show
					// the source file's original text.
					LingoTextEditor fix = editor.ContainedEditors.OfType<LingoTextEditor>().Last();
					Assert.Equal(project.SourceFolder.AddFile(name).ToFileSystemPath(), fix.CurrentUrl.ToFileSystemPath());
					Assert.Equal(File.ReadAllText(Path.Combine(mFolder, name)), fix.TextBox.Text);
				}
				// fixed and saved, broken.xml gets its units and opens for translating
				LingoTextEditor fixer = editor.ContainedEditors.OfType<LingoTextEditor>().Last();
				fixer.TextBox.Text = "<doc><p>Rake the leaves.</p></doc>";
				Assert.True(fixer.Save());
				// After saving, the list shows broken.xml with its one unit.
				Assert.Equal("1", list.ListView.Items.Cast<ListViewItem>().Single(i => i.Text == "broken.xml").SubItems[2].Text);
				Assert.IsType<LingoXliffEditor>(LingoEditor.CreateEditor(project.TargetFolder.AddFile("broken.xml"), project));
				Assert.True(editor.CloseCurrentProject());
				// Messages are pumped for up to 2 seconds until closing the project empties the
				// list.
				for (DateTime until = DateTime.Now.AddSeconds(2); list.ListView.Items.Count > 0 && DateTime.Now < until; Thread.Sleep(20))
					System.Windows.Forms.Application.DoEvents();
				Assert.Empty(list.ListView.Items);
			}
		}

		[Fact]
		public void AlignReadsATextPair() {
			// Each file's second segment is compared, so the result pairs "Press OK." with its
			// French line.
			Assert.Equal(new[] { "Press OK.", "Appuyez sur OK." }, Align(Write("notes.txt", "The printer is ready.\nPress OK.\n"),
				Write("notes-fr.txt", "L'imprimante est prête.\nAppuyez sur OK.\n")).Select(s => s[1].DisplayString));
		}

		[Fact]
		public void AlignReadsAMifPair() {
			Assert.Equal(new[] { "Press OK.", "Appuyez sur OK." }, Align(WriteMif("notes.mif", "<String `Ready.'>", "<String `Press OK.'>"),
				WriteMif("notes-fr.mif", "<String `Prête.'>", "<String `Appuyez sur OK.'>")).Select(s => s[1].DisplayString));

			// books whose chapters are named relative to them: a pair a chapter
			foreach (string fr in new[] { "", "-fr" }) {
				// The loop writes the same two chapters and a book for each language, the French
				// ones with the -fr suffix.
				WriteMif("ch1" + fr + ".mif", "<String `One.'>", "<String `Two.'>");
				WriteMif("ch2" + fr + ".mif", "<String `One.'>", "<String `Two.'>", "<String `Three.'>");
				Write("manual" + fr + ".mif", "<Book 2015>\n<BookComponent <FileName `<c\\>ch1" + fr + ".mif'> <DeriveType NonGeneratable> >\n"
					+ "<BookComponent <FileName `<c\\>ch2" + fr + ".mif'> <DeriveType NonGeneratable> >\n");
			}
			// Each chapter pair yields a source file and a target file: ch1 with 2 segments each,
			// then ch2 with 3 each.
			Assert.Equal(new[] { 2, 2, 3, 3 }, Align(Path.Combine(mFolder, "manual.mif"), Path.Combine(mFolder, "manual-fr.mif")).Select(s => s.Count));
		}

		// the segment files of the pairs that Align's new project wizard makes of a source and a target file, a pair after the other
		private AlignSegmentFile[] Align(string source, string target) {
			string name = Path.GetFileNameWithoutExtension(source);
			var wizard = new NewAlignProjectWizardDialog { SourceProject = new Url(source), TargetProject = new Url(target) };
			// The wizard's answers are set in its PropertyBag before its pages are walked.
			wizard.PropertyBag["attribute_SourceLanguage"] = "en-US";
			wizard.PropertyBag["attribute_TargetLanguage"] = "fr-FR";
			wizard.PropertyBag["attribute_Folder"] = Path.Combine(mFolder, "out");
			wizard.PropertyBag["attribute_Name"] = name;
			wizard.Show();
			foreach (string page in new[] { "SelectLanguage", "Folder", "Finish" })
				Assert.True(wizard.SelectPage(page));
			wizard.FinishButton.PerformClick();
			// Finish runs the alignment. Messages are pumped until the wizard hides, for at most
			// 60 seconds.
			for (DateTime until = DateTime.Now.AddSeconds(60); wizard.Visible && DateTime.Now < until; Thread.Sleep(20))
				System.Windows.Forms.Application.DoEvents();

			using (var project = new AlignProject()) {
				project.Load(new Url(Path.Combine(mFolder, "out", name + ".lialignf", name + ".lialign")));
				// Each pair is flattened to its source file, then its target file, so pairs sit
				// side by side in the array.
				return project.FilePairs().SelectMany(p => new[] { p.Key, p.Value }).Select(u => new AlignSegmentFile(u)).ToArray();
			}
		}
	}
}
