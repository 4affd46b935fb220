using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.TextUtilitiesKit;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace TELTATRO.MsWordInteropKit {
	/// <summary>
	/// Word documents without Microsoft Word: here they are read and written through DocumentFormat.OpenXml, not Aspose.Words.
	/// </summary>
	public class AsposeWrapper : MsWordWrapper {
		WordprocessingDocument mDocument;
		IUrl mUrl;
		bool mChanged;

		/// <summary>Whether docx files can be written: always, the writer ships with the program.</summary>
		public bool IsMinimumDocxVersionInstalled(Dialog dlg) {
			return true;
		}

		/// <summary>Whether doc and rtf files can be handled: never, they need Microsoft Word (the writer reads docx only).</summary>
		public bool IsMinimumWordMLVersionInstalled(Dialog dlg) {
			return false;
		}

		/// <summary>Opens url (a docx) as the current document, held in memory.</summary>
		public override void OpenCurrentDocument(IUrl url, bool readOnly) {
			MemoryStream stream = new MemoryStream();
			// The file is copied into memory and closed, so edits never touch it until a save
			// writes a copy back.
			using (FileStream file = File.OpenRead(url.ToFileSystemPath())) file.CopyTo(stream);
			mDocument = WordprocessingDocument.Open(stream, !readOnly);
			mUrl = url;
			mChanged = false;
		}

		/// <summary>Joins neighbouring text runs of the current document that have the same formatting.</summary>
		public void JoinRunsWithSameFormatting() {
			// ToList takes a snapshot because runs are removed while looping. Text moves forward
			// into the next run, so a chain collapses into its last run: "a", "b", "c" with equal
			// formatting end as one run "abc".
			foreach (W.Run run in mDocument.MainDocumentPart.Document.Descendants<W.Run>().ToList()) {
				W.Run next = run.NextSibling() as W.Run;
				if (run.Parent == null || next == null || !IsText(run) || !IsText(next) || FormatOf(run) != FormatOf(next)) continue;
				next.GetFirstChild<W.Text>().Text = string.Concat(run.Elements<W.Text>().Select(t => t.Text)) + next.GetFirstChild<W.Text>().Text;
				// Without Preserve, spaces at the edges of the joined text would be dropped.
				next.GetFirstChild<W.Text>().Space = SpaceProcessingModeValues.Preserve;
				run.Remove();
				mChanged = true;
			}
		}

		/// <summary>
		/// The text of each paragraph of the current document that has some (in the body, tables included), as tagged text: a run
		/// formatted unlike the paragraph's first text run is a span, a run holding more than text (a tab, a picture) a run tag,
		/// each with its number (rid) among the paragraph's runs.
		/// </summary>
		public IList<ITokenizedString> GetFormattedParagraphs() {
			return TextParagraphs().Select(p => {
				List<W.Run> runs = p.Elements<W.Run>().ToList();
				// First cannot throw: TextParagraphs keeps only paragraphs with a text run.
				string format = FormatOf(runs.First(IsText));
				// rid is the 1-based index among all of the paragraph's runs. For example, plain
				// "Hi ", bold "you" and a tab give "Hi <span rid="2">you</span><run rid="3"/>".
				return (ITokenizedString)TokenizedString.CreateFromTagged(string.Concat(runs.Select((r, i) => !IsText(r) ? "<run rid=\"" + (i + 1) + "\"/>" :
					FormatOf(r) == format ? new XText(r.InnerText).ToString() : "<span rid=\"" + (i + 1) + "\">" + new XText(r.InnerText) + "</span>")));
			}).ToList();
		}

		/// <summary>
		/// Replaces, in order, the runs of the paragraphs <see cref="GetFormattedParagraphs"/> reads by replacements, tagged text as
		/// XML: its text in runs formatted as the paragraph's first text run or as the span's run, its run tags the runs they stand for.
		/// </summary>
		public void ReplaceParagraphTexts(IList<string> replacements) {
			List<W.Paragraph> paragraphs = TextParagraphs().ToList();
			// Extra paragraphs or replacements on either side are left as they are.
			for (int i = 0; i < paragraphs.Count && i < replacements.Count; i++) {
				List<W.Run> runs = paragraphs[i].Elements<W.Run>().ToList();
				// This is taken before the removal, so new runs go where the old ones stood. Null
				// means the runs began the paragraph.
				OpenXmlElement previous = runs[0].PreviousSibling();
				runs.ForEach(r => r.Remove());
				foreach (XNode node in XElement.Parse("<p>" + replacements[i] + "</p>", LoadOptions.PreserveWhitespace).Nodes()) {
					XElement e = node as XElement;
					// Plain text takes the format of the first text run. A run tag's rid is turned
					// back into a 0-based index.
					W.Run run = runs[e == null ? runs.FindIndex(IsText) : int.Parse(e.Attribute("rid").Value) - 1];
					if (IsText(run)) {
						// Text runs are cloned, so one run's format can serve several pieces.
						// Other runs are reinserted as the original element.
						run = (W.Run)run.CloneNode(true);
						run.RemoveAllChildren<W.Text>();
						run.AppendChild(new W.Text(e == null ? ((XText)node).Value : e.Value) { Space = SpaceProcessingModeValues.Preserve });
					}
					previous = previous == null ? paragraphs[i].PrependChild(run) : paragraphs[i].InsertAfter(run, previous);
				}
			}
			mChanged = true;
		}

		// the paragraphs with text in their runs
		IEnumerable<W.Paragraph> TextParagraphs() {
			// Whitespace-only paragraphs are skipped here and in ReplaceParagraphTexts alike,
			// which keeps both lists in the same order.
			return mDocument.MainDocumentPart.Document.Body.Descendants<W.Paragraph>().Where(p => p.Elements<W.Run>().Any(r => IsText(r) && r.InnerText.Trim().Length > 0));
		}

		static bool IsText(W.Run run) {
			// A run holding only properties and no text is not text.
			return run.ChildElements.All(e => e is W.RunProperties || e is W.Text) && run.GetFirstChild<W.Text>() != null;
		}

		static string FormatOf(W.Run run) {
			// Formatting is compared by its serialized XML, so equal properties written in a
			// different order count as different.
			return run.RunProperties == null ? "" : run.RunProperties.OuterXml;
		}

		/// <summary>Marks every run of the current document, and the document's default, as written in language.</summary>
		public override void SetDocumentLanguage(string language) {
			// Properties are prepended because they must be a run's first child.
			foreach (W.Run run in mDocument.MainDocumentPart.Document.Descendants<W.Run>()) {
				(run.RunProperties ?? run.PrependChild(new W.RunProperties())).Languages = new W.Languages { Val = language };
			}
			W.Styles styles = mDocument.MainDocumentPart.StyleDefinitionsPart?.Styles;
			W.RunPropertiesBaseStyle defaults = styles?.DocDefaults?.RunPropertiesDefault?.RunPropertiesBaseStyle;
			if (defaults != null) defaults.Languages = new W.Languages { Val = language };
			mChanged = true;
		}

		/// <summary>Saves the current document to url: as docx, or as filtered HTML (well-formed: paragraphs, headings, tables, formatted spans).</summary>
		public override void SaveCurrentDocumentAs(IUrl url, FileFormat format) {
			if (format == FileFormat.DocX) {
				if (mDocument.DocumentType != WordprocessingDocumentType.Document) mDocument.ChangeDocumentType(WordprocessingDocumentType.Document);
				// Clone writes a copy to the path. Disposing it closes that file, while the
				// document stays in memory.
				mDocument.Clone(url.ToFileSystemPath()).Dispose();
				mChanged = false;
				return;
			}
			XmlWriterSettings settings = new XmlWriterSettings { Encoding = new UTF8Encoding(false), OmitXmlDeclaration = true };
			using (XmlWriter w = XmlWriter.Create(url.ToFileSystemPath(), settings)) {
				w.WriteStartElement("html");
				w.WriteStartElement("head");
				w.WriteStartElement("meta");
				w.WriteAttributeString("http-equiv", "Content-Type");
				w.WriteAttributeString("content", "text/html; charset=utf-8");
				w.WriteEndElement();
				w.WriteElementString("title", url.NameWithoutExtension);
				w.WriteEndElement();
				w.WriteStartElement("body");
				WriteBlocks(w, mDocument.MainDocumentPart.Document.Body);
				w.WriteEndElement();
				w.WriteEndElement();
			}
		}

		static void WriteBlocks(XmlWriter w, OpenXmlElement parent) {
			foreach (OpenXmlElement e in parent.ChildElements) {
				if (e is W.Paragraph) {
					string style = ((W.Paragraph)e).ParagraphProperties?.ParagraphStyleId?.Val?.Value ?? "";
					// This maps Heading1 to Heading9 onto h1 to h9. "Heading10" has nine
					// characters and becomes p.
					w.WriteStartElement(style.Length == 8 && style.StartsWith("Heading") && char.IsDigit(style[7]) ? "h" + style[7] : "p");
					foreach (W.Run run in e.Descendants<W.Run>()) WriteRun(w, run);
					w.WriteEndElement();
				} else if (e is W.Table) {
					w.WriteStartElement("table");
					foreach (W.TableRow row in e.Elements<W.TableRow>()) {
						w.WriteStartElement("tr");
						foreach (W.TableCell cell in row.Elements<W.TableCell>()) {
							w.WriteStartElement("td");
							WriteBlocks(w, cell);
							w.WriteEndElement();
						}
						w.WriteEndElement();
					}
					w.WriteEndElement();
				} else if (e is W.SdtBlock) {
					WriteBlocks(w, ((W.SdtBlock)e).SdtContentBlock);
				}
			}
		}

		static void WriteRun(XmlWriter w, W.Run run) {
			W.RunProperties p = run.RunProperties;
			StringBuilder style = new StringBuilder();
			// A toggle with no value means on.
			if (p?.Bold != null && (p.Bold.Val == null || p.Bold.Val.Value)) style.Append("font-weight:bold;");
			if (p?.Italic != null && (p.Italic.Val == null || p.Italic.Val.Value)) style.Append("font-style:italic;");
			if (p?.Underline?.Val != null && p.Underline.Val.Value != W.UnderlineValues.None) style.Append("text-decoration:underline;");
			if (p?.Color?.Val != null && p.Color.Val.Value != "auto") style.Append("color:#" + p.Color.Val.Value + ";");
			// Sizes are in half-points, so "21" gives "10.5pt". The invariant culture keeps the
			// decimal point.
			if (p?.FontSize?.Val != null) style.Append("font-size:" + (int.Parse(p.FontSize.Val.Value) / 2.0).ToString(CultureInfo.InvariantCulture) + "pt;");
			if (style.Length > 0) {
				w.WriteStartElement("span");
				w.WriteAttributeString("style", style.ToString());
			}
			foreach (OpenXmlElement e in run.ChildElements) {
				if (e is W.Text) w.WriteString(((W.Text)e).Text);
				else if (e is W.TabChar) w.WriteString("\t");
				else if (e is W.Break || e is W.CarriageReturn) {
					w.WriteStartElement("br");
					w.WriteEndElement();
				}
			}
			if (style.Length > 0) w.WriteEndElement();
		}

		/// <summary>Ends the session: with saveChanges, changes not yet saved go to the document's file first.</summary>
		public override void Quit(bool saveChanges) {
			if (mDocument == null) return;
			// The save goes back to the file that was opened, as docx.
			if (saveChanges && mChanged) SaveCurrentDocumentAs(mUrl, FileFormat.DocX);
			mDocument.Dispose();
			mDocument = null;
		}
	}
}
