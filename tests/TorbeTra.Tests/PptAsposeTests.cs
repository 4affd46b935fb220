/*
 * Builds a one-slide PowerPoint deck with the Open XML SDK, reads its formatted runs through
 * PptAspose, writes a German translation back, and then inspects the saved slide XML directly. The
 * deck is opened twice, with CloseAndSave ending each pass. The tag contents read in the first
 * pass are fed back into the second pass, so the bold run is rebuilt from its own tags.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using TELTATRO.CoreKit;
using TELTATRO.MsPowerPointInteropKit;
using TELTATRO.TextUtilitiesKit;
using Xunit;
using A = DocumentFormat.OpenXml.Drawing;
using P = DocumentFormat.OpenXml.Presentation;

namespace TorbeTra.Tests {
	/// <summary>
	/// Job K2: PptAspose (through the Aspose.Slides stand-in) pulls formatted runs from a deck and writes translations back.
	/// </summary>
	public class PptAsposeTests : IDisposable {
		/// <summary>
		/// Each instance gets its own file name, because xUnit makes a new instance per test;
		/// Dispose removes the file after each test.
		/// </summary>
		private readonly string mDeck = Path.Combine(Path.GetTempPath(), "deck-" + Guid.NewGuid().ToString("N") + ".pptx");

		public void Dispose() {
			File.Delete(mDeck);
		}

		/// <summary>
		/// The relationship ids rId1 and rId2 given to the master and slide parts must match the
		/// ids in the SlideMasterIdList and SlideIdList below. The deck has one shape with one
		/// paragraph holding two en-US runs: "Hello " plain and "world" bold.
		/// </summary>
		private void MakeDeck() {
			using (PresentationDocument doc = PresentationDocument.Create(mDeck, PresentationDocumentType.Presentation)) {
				PresentationPart pres = doc.AddPresentationPart();
				SlideMasterPart master = pres.AddNewPart<SlideMasterPart>("rId1");
				master.SlideMaster = new P.SlideMaster(new P.CommonSlideData(new P.ShapeTree()), new P.TextStyles(new P.BodyStyle()));
				SlidePart slide = pres.AddNewPart<SlidePart>("rId2");
				slide.Slide = new P.Slide(new P.CommonSlideData(new P.ShapeTree(
					new P.NonVisualGroupShapeProperties(), new P.GroupShapeProperties(),
					new P.Shape(new P.ShapeProperties(), new P.TextBody(new A.BodyProperties(), new A.Paragraph(
						new A.Run(new A.RunProperties { Language = "en-US" }, new A.Text("Hello ")),
						new A.Run(new A.RunProperties { Language = "en-US", Bold = true }, new A.Text("world"))))))));
				pres.Presentation = new P.Presentation(
					new P.SlideMasterIdList(new P.SlideMasterId { Id = 2147483648U, RelationshipId = "rId1" }),
					new P.SlideIdList(new P.SlideId { Id = 256U, RelationshipId = "rId2" }),
					new P.SlideSize { Cx = 9144000, Cy = 6858000 });
			}
		}

		[Fact]
		public void PullsRunsAndWritesTranslationsBack() {
			MakeDeck();
			PptAspose ppt = new PptAspose();
			ppt.OpenPresentation(new Url(mDeck));
			// The single entry joins both runs into one tokenized string. Only the bold run
			// carries formatting, so the first tag opens a styled span for it.
			ITokenizedString run = ppt.GetFormattedRuns("[#{0}#]").Single().Value;
			Assert.Equal("Hello world", run.DisplayString);
			Assert.Equal("<span rid=\"2\" style=\"font-weight:bold;\">", run.Tags[0].Content);
			ppt.CloseAndSave();

			ppt = new PptAspose();
			ppt.OpenPresentation(new Url(mDeck));
			ppt.DefaultLanguage = new CultureInfo("de-DE");
			var tags = new Dictionary<int, List<ITagToken>> { { 1, run.Tags.ToList() } };
			// The original opening and closing tag contents wrap "Welt", so the translation keeps
			// two runs and the second stays bold.
			ppt.ReplaceRunTexts(new List<string> { "Hallo " + run.Tags[0].Content + "Welt" + run.Tags[1].Content }, new Regex(@"\[#([0-9]+)#\]"), tags);
			ppt.CloseAndSave();

			using (PresentationDocument doc = PresentationDocument.Open(mDeck, false)) {
				A.Run[] runs = doc.PresentationPart.SlideParts.Single().Slide.Descendants<A.Run>().ToArray();
				Assert.Equal(new[] { "Hallo ", "Welt" }, runs.Select(r => r.Text.Text));
				// The first run must come back with no Bold attribute at all, not with Bold set to
				// false.
				Assert.Equal(new bool?[] { null, true }, runs.Select(r => r.RunProperties.Bold?.Value));
				// The assertion expects "de" on every run, not the "de-DE" set as DefaultLanguage.
				Assert.All(runs, r => Assert.Equal("de", r.RunProperties.Language.Value));
			}
		}
	}
}
