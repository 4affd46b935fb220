using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

using TELTATRO.CoreKit;
using TELTATRO.MifKit;
using TELTATRO.MsPowerPointInteropKit;
using TELTATRO.MsWordInteropKit;
using TELTATRO.TextUtilitiesKit;
using TELTATRO.XmlKit;

namespace TELTATRO.XliffKit {
	/// <summary>
	/// The internal XLIFF 1.2 file of an original file "name.ext": "name.ext.xlf", with the skeleton "name.ext.skl" (the
	/// original with each translatable text replaced by a reference to its trans-unit); an original that is XLIFF itself
	/// has a copy and no skeleton; a text, Word, PowerPoint or MIF document has a copy of itself as skeleton (a deck's with its runs'
	/// ids in place of their text). Restore writes the original back from them (scrambled in trial mode).
	/// </summary>
	public class XliffFile {
		/// <summary>The extension of internal XLIFF files.</summary>
		public const string Extension = "xlf";
		/// <summary>The extensions of XLIFF files.</summary>
		public const string ExtensionList = "xlf;xliff";
		/// <summary>The extension of skeleton files.</summary>
		public const string SkeletonExtension = "skl";
		/// <summary>The extensions of the documents that are not XML: text (a unit a line), Word, PowerPoint and MIF (a unit a paragraph).</summary>
		internal const string DocumentExtensionList = "txt;docx;pptx;mif";

		private const string XliffNamespace = "urn:oasis:names:tc:xliff:document:1.2";
		private const char AttributeMark = '\uE110';
		private static readonly Regex smAttributeUnitRegex = new Regex(AttributeMark + "([^" + AttributeMark + "]*)" + AttributeMark);
		private static readonly string[] smTextAttributes = { "alt", "title" };
		private static readonly string[] smSkippedElements = { "script", "style" };
		private const string RunIdFormat = "[#{0}#]";
		private static readonly Regex smRunIdRegex = new Regex(@"\[#([0-9]+)#\]");
		private static readonly Regex smLineRegex = new Regex(@"^([ \t]*)(\S.*?)([ \t\r]*)$", RegexOptions.Multiline);

		private readonly XmlDocument mDocument;

		private XliffFile(IUrl url, XmlDocument document) {
			SourceUrl = url;
			mDocument = document;
			TranslationUnits = document.SelectNodes("//*[local-name()='trans-unit']").Cast<XmlElement>().Select((e, i) => new TranslationUnit(e, i + 1)).ToList();
		}

		#region Properties

		/// <summary>The XLIFF file itself.</summary>
		public IUrl SourceUrl { get; }

		/// <summary>The file the XLIFF was made from.</summary>
		public IUrl Original {
			get { return SourceUrl.RemoveExtension(); }
		}

		/// <summary>The skeleton file.</summary>
		public IUrl Skeleton {
			get { return SourceUrl.ToExtension(SkeletonExtension); }
		}

		/// <summary>The trans-units in document order.</summary>
		public IList<TranslationUnit> TranslationUnits { get; }

		/// <summary>The number of trans-units.</summary>
		public int Count {
			get { return TranslationUnits.Count; }
		}

		#endregion

		#region Loading and generating

		/// <summary>The internal XLIFF of url ("url.xlf") or of its property file ("url.props.xlf", as for an image), or null.</summary>
		public static XliffFile GetXliff(IUrl url) {
			foreach (IUrl original in new[] { url, FileSystem.Shared.GetFilePropertyFile(url) }) {
				IUrl internalUrl = original.AddExtension(Extension);
				if (internalUrl.DoesFileExist()) return new XliffFile(internalUrl, LoadXml(internalUrl));
			}
			return null;
		}

		/// <summary>
		/// As GetXliff(url), but first makes the internal XLIFF and skeleton of the XML file url (of its property file if url
		/// is not XML but has one) if there is none: each element holding text becomes a trans-unit (its child elements inline
		/// tags; an InDesign paragraph is one with its character ranges as tags), as do alt and title attributes; so do each line of
		/// a text file and each paragraph of a Word, PowerPoint or MIF document (its formatted runs, or font changes and other inline
		/// statements, tags). The text is divided into sentence segments by the SRX rules of sourceLanguage. An XLIFF file gets a
		/// copy as its internal XLIFF.
		/// </summary>
		public static XliffFile GetXliff(IUrl url, string sourceLanguage, string targetLanguage) {
			XliffFile xliff = GetXliff(url);
			if (xliff != null) return xliff;

			IUrl properties = FileSystem.Shared.GetFilePropertyFile(url);
			if (!XmlDocumentWrapper.IsXmlFile(url) && properties.DoesFileExist()) url = properties;
			if (XmlDocumentWrapper.GetFileType(url) == KnownXmlFileType.XliffFile) {
				xliff = new XliffFile(url.AddExtension(Extension), LoadXml(url));
				xliff.Save();
				return xliff;
			}
			XmlDocument skeleton = url.HasExtensionIn(DocumentExtensionList) ? null : LoadXml(url);
			XmlDocument document = new XmlDocument { PreserveWhitespace = true };
			document.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?><xliff version=\"1.2\" xmlns=\"" + XliffNamespace + "\" xmlns:TorbeTra=\"" +
				XmlDocumentWrapper.TorbeTraURI + "\"><file datatype=\"xml\"><header><skl><external-file/></skl></header><body/></file></xliff>");
			XmlElement file = (XmlElement)document.DocumentElement.FirstChild;
			file.SetAttribute("original", url.Name);
			file.SetAttribute("source-language", sourceLanguage ?? string.Empty);
			if (targetLanguage != null) file.SetAttribute("target-language", targetLanguage);
			((XmlElement)file.SelectSingleNode("//*[local-name()='external-file']")).SetAttribute("href", url.AddExtension(SkeletonExtension).Name);
			List<ITokenizedString> sources = new List<ITokenizedString>();
			if (skeleton == null)
				ExtractDocument(url, url.AddExtension(SkeletonExtension), (XmlElement)file.LastChild, sources);
			else
				Extract(skeleton.DocumentElement, (XmlElement)file.LastChild, sources);

			xliff = new XliffFile(url.AddExtension(Extension), document);
			SegmentSplitter splitter = string.IsNullOrEmpty(sourceLanguage) ? null : new SegmentSplitter(sourceLanguage);
			foreach (TranslationUnit unit in xliff.TranslationUnits) {
				ITokenizedString text = sources[unit.Number - 1];
				unit.Source.TokenizedString = text;
				List<string> sentences = splitter == null ? new List<string>() : splitter.Split(text.ComparisonString);
				if (sentences.Count < 2) continue;
				int tag = 0;
				foreach (string sentence in sentences) {
					int count = TagHelpers.TokenRegex.Matches(sentence).Count;
					unit.Source.Add(new Segment(unit, true, new TokenizedString(sentence, text.Tags.Skip(tag).Take(count))));
					tag += count;
				}
			}
			if (skeleton != null) skeleton.Save(xliff.Skeleton.ToFileSystemPath());
			xliff.Save();
			return xliff;
		}

		/// <summary>As GetXliff(url, sourceLanguage, targetLanguage), but null for a file whose XML does not parse (until it is fixed).</summary>
		internal static XliffFile TryGetXliff(IUrl url, string sourceLanguage, string targetLanguage) {
			try {
				return GetXliff(url, sourceLanguage, targetLanguage);
			} catch (XmlException) {
				return null;
			}
		}

		private static XmlDocument LoadXml(IUrl url) {
			XmlDocument doc = new XmlDocument { PreserveWhitespace = true };
			doc.Load(url);
			return doc;
		}

		// makes trans-units of e's translatable text and leaves references to them in its place
		private static void Extract(XmlElement e, XmlElement body, List<ITokenizedString> sources) {
			if (smSkippedElements.Contains(e.LocalName.ToLowerInvariant())) return;
			foreach (XmlAttribute a in e.Attributes.Cast<XmlAttribute>().Where(a => smTextAttributes.Contains(a.LocalName.ToLowerInvariant()) && a.Value.Trim().Length > 0)) {
				string id = AddUnit(body, "x-" + a.LocalName, new TokenizedString(a.Value), sources);
				a.Value = AttributeMark + id + AttributeMark;
			}
			bool story = e.LocalName == "ParagraphStyleRange" && e.SelectSingleNode(".//*[local-name()='ParagraphStyleRange']") == null && e.SelectSingleNode(".//*[local-name()='Content'][normalize-space()]") != null;
			if (!story && !e.ChildNodes.OfType<XmlCharacterData>().Any(n => !(n is XmlComment) && n.Value.Trim().Length > 0)) {
				foreach (XmlElement child in e.ChildNodes.OfType<XmlElement>().ToList()) Extract(child, body, sources);
				return;
			}
			List<ITagToken> tags = new List<ITagToken>();
			StringBuilder sb = new StringBuilder();
			AddContent(e.ChildNodes, sb, tags, story);
			string text = sb.ToString();
			int start = text.Length - text.TrimStart().Length, end = text.TrimEnd().Length;
			string unitId = AddUnit(body, "x-" + e.LocalName, new TokenizedString(text.Substring(start, end - start), tags), sources);
			e.InnerXml = string.Empty;
			if (start > 0) e.AppendChild(e.OwnerDocument.CreateTextNode(text.Substring(0, start)));
			XmlElement reference = (XmlElement)e.AppendChild(e.OwnerDocument.CreateElement("TorbeTra", "tu", XmlDocumentWrapper.TorbeTraURI));
			reference.SetAttribute("id", unitId);
			if (end < text.Length) e.AppendChild(e.OwnerDocument.CreateTextNode(text.Substring(end)));
		}

		// makes trans-units of the lines of a text or the paragraphs of a Word, PowerPoint or MIF document, copying it to skeleton
		private static void ExtractDocument(IUrl url, IUrl skeleton, XmlElement body, List<ITokenizedString> sources) {
			FileSystem.Shared.CopyFile(url, skeleton);
			if (url.HasExtensionIn("docx")) {
				AsposeWrapper word = new AsposeWrapper();
				word.OpenCurrentDocument(url, true);
				foreach (ITokenizedString paragraph in word.GetFormattedParagraphs()) AddUnit(body, "x-paragraph", paragraph, sources);
				word.Quit(false);
			} else if (url.HasExtensionIn("pptx")) {
				PptAspose ppt = new PptAspose();
				ppt.OpenPresentation(skeleton);
				foreach (KeyValuePair<string, ITokenizedString> run in ppt.GetFormattedRuns(RunIdFormat)) AddUnit(body, "x-paragraph", run.Value, sources);
				ppt.CloseAndSave();
			} else if (url.HasExtensionIn("mif")) {
				foreach (ITokenizedString paragraph in new MifDocument(url).GetFormattedParagraphs()) AddUnit(body, "x-paragraph", paragraph, sources);
			} else {
				foreach (Match line in smLineRegex.Matches(File.ReadAllText(url.ToFileSystemPath()))) AddUnit(body, "x-paragraph", new TokenizedString(line.Groups[2].Value), sources);
			}
		}

		private static string AddUnit(XmlElement body, string restype, ITokenizedString source, List<ITokenizedString> sources) {
			string id = (sources.Count + 1).ToString(CultureInfo.InvariantCulture);
			XmlElement unit = (XmlElement)body.AppendChild(body.OwnerDocument.CreateElement("trans-unit", XliffNamespace));
			unit.SetAttribute("id", id);
			unit.SetAttribute("restype", restype);
			unit.AppendChild(body.OwnerDocument.CreateElement("source", XliffNamespace));
			sources.Add(source);
			return id;
		}

		// text as text, elements as tags (a pair, or one self-closing tag if empty), anything else as a placeholder tag; in an InDesign
		// paragraph (story) only Content holds text: the other elements without Content are placeholders, the white space around them is left out
		private static void AddContent(XmlNodeList nodes, StringBuilder sb, List<ITagToken> tags, bool story) {
			foreach (XmlNode node in nodes) {
				XmlElement e = node as XmlElement;
				TagToken tag;
				if (e != null && !(story && e.SelectSingleNode("descendant-or-self::*[local-name()='Content']") == null)) {
					string start = "<" + e.Name + string.Concat(e.Attributes.Cast<XmlAttribute>().Select(a => " " + a.Name + "=\"" + SecurityElement.Escape(a.Value) + "\""));
					int id = tags.Count == 0 ? 1 : tags.Max(t => t.ID) + 1;
					tag = new TagToken(0, start + (e.HasChildNodes ? ">" : "/>"), e.HasChildNodes ? TagType.Opening : TagType.SelfClosing, id);
					tags.Add(tag);
					sb.Append(tag.Marker);
					if (!e.HasChildNodes) continue;
					AddContent(e.ChildNodes, sb, tags, story);
					tag = new TagToken(0, "</" + e.Name + ">", TagType.Closing, id);
				} else if (node is XmlCharacterData && !(node is XmlComment)) {
					if (!story || node.ParentNode.LocalName == "Content" || node.Value.Trim().Length > 0) sb.Append(node.Value);
					continue;
				} else {
					tag = new TagToken(0, node.OuterXml, TagType.Placeholder, tags.Count == 0 ? 1 : tags.Max(t => t.ID) + 1);
				}
				tags.Add(tag);
				sb.Append(tag.Marker);
			}
		}

		#endregion

		#region Saving and restoring

		/// <summary>Writes the trans-units to the XLIFF file.</summary>
		public void Save() {
			if (mDocument.DocumentElement.GetAttribute("xmlns:TorbeTra").Length == 0)
				mDocument.DocumentElement.SetAttribute("xmlns:TorbeTra", XmlDocumentWrapper.TorbeTraURI);
			foreach (TranslationUnit unit in TranslationUnits) unit.Write();
			mDocument.Save(SourceUrl.ToFileSystemPath());
		}

		/// <summary>
		/// Writes the original file from the skeleton with each text replaced by its target (its source where there is no target,
		/// sentence by sentence in a divided unit), a text, Word, PowerPoint or MIF document line by line or paragraph by paragraph;
		/// without skeleton (the original is XLIFF), writes the XLIFF to it. In trial mode (GlobalVariables.InTrial) the letters of
		/// the targets are scrambled.
		/// </summary>
		public void Restore() {
			Random scramble = GlobalVariables.InTrial ? new Random() : null;
			if (!Skeleton.DoesFileExist()) {
				foreach (TranslationUnit unit in TranslationUnits) unit.Write();
				XmlDocument copy = (XmlDocument)mDocument.Clone();
				copy.PreserveWhitespace = true;
				if (scramble != null) {
					foreach (XmlNode text in copy.SelectNodes("//*[local-name()='target']//text()[not(ancestor::*[local-name()='bpt' or local-name()='ept' or local-name()='ph' or local-name()='it'])]"))
						text.Value = Segment.Scramble(text.Value, scramble);
				}
				copy.Save(Original.ToFileSystemPath());
				return;
			}
			if (Original.HasExtensionIn(DocumentExtensionList)) {
				RestoreDocument(TranslationUnits.Select(u => Output(u, scramble, Original.HasExtensionIn("txt"))).ToList());
				return;
			}
			Dictionary<string, TranslationUnit> units = TranslationUnits.ToDictionary(u => u.ID);
			XmlDocument doc = LoadXml(Skeleton);
			foreach (XmlElement reference in doc.GetElementsByTagName("tu", XmlDocumentWrapper.TorbeTraURI).Cast<XmlElement>().ToList()) {
				TranslationUnit unit;
				XmlNode parent = reference.ParentNode;
				if (units.TryGetValue(reference.GetAttribute("id"), out unit)) {
					string markup = Output(unit, scramble, false);
					foreach (XmlNode node in ParseInContext(markup, parent)) parent.InsertBefore(node, reference);
				}
				parent.RemoveChild(reference);
				if (parent.LocalName == "ParagraphStyleRange") MoveStoryText(parent);
			}
			foreach (XmlAttribute a in doc.SelectNodes("//@*").Cast<XmlAttribute>().Where(a => a.Value.IndexOf(AttributeMark) >= 0)) {
				a.Value = smAttributeUnitRegex.Replace(a.Value, m => {
					TranslationUnit unit;
					if (!units.TryGetValue(m.Groups[1].Value, out unit)) return string.Empty;
					return Output(unit, scramble, true);
				});
			}
			doc.Save(Original.ToFileSystemPath());
		}

		// writes the text, Word, PowerPoint or MIF original from its skeleton with the units' outputs in order
		private void RestoreDocument(List<string> outputs) {
			if (Original.HasExtensionIn("docx")) {
				AsposeWrapper word = new AsposeWrapper();
				word.OpenCurrentDocument(Skeleton, false);
				word.ReplaceParagraphTexts(outputs);
				word.SaveCurrentDocumentAs(Original, MsWordWrapper.FileFormat.DocX);
				word.Quit(false);
			} else if (Original.HasExtensionIn("pptx")) {
				PptAspose ppt = new PptAspose();
				ppt.OpenPresentation(Skeleton);
				ppt.ReplaceRunTexts(outputs, smRunIdRegex, TranslationUnits.ToDictionary(u => u.Number, u => u.Source.TokenizedString.Tags.ToList()));
				ppt.CloseAndSave(Original);
			} else if (Original.HasExtensionIn("mif")) {
				MifDocument mif = new MifDocument(Skeleton);
				mif.ReplaceParagraphTexts(outputs);
				mif.Save(Original);
			} else {
				int line = 0;
				File.WriteAllText(Original.ToFileSystemPath(), smLineRegex.Replace(File.ReadAllText(Skeleton.ToFileSystemPath()), m => m.Groups[1].Value + outputs[line++] + m.Groups[3].Value));
			}
		}

		// InDesign shows only the text of Content elements: the text that a target holds outside them (a match without tags gets the
		// source's tags after its text) goes into the nearest Content before it, or the first where there is none before it; the text
		// of placeholders (elements without Content) stays
		private static void MoveStoryText(XmlNode paragraph) {
			XmlNode content = null;
			List<XmlNode> before = new List<XmlNode>();
			foreach (XmlNode node in paragraph.SelectNodes(".//node()").Cast<XmlNode>().ToList()) {
				if (node is XmlElement && node.LocalName == "Content") {
					content = node;
					foreach (XmlNode text in before) content.InsertBefore(text, content.FirstChild);
					before.Clear();
				} else if (node is XmlCharacterData && !(node is XmlComment) && node.ParentNode.LocalName != "Content" && node.ParentNode.SelectSingleNode(".//*[local-name()='Content']") != null) {
					if (content == null) before.Insert(0, node);
					else content.AppendChild(node);
				}
			}
		}

		// the unit's target (each sentence of a divided one, where translated) as Restore writes it, else its source
		private static string Output(TranslationUnit unit, Random scramble, bool plainText) {
			IList<Segment> sources = unit.Source.Segments, targets = unit.Target.Segments;
			if (targets.Count == 0 || targets.Count != sources.Count) {
				bool translated = !unit.Target.TokenizedString.IsEmpty;
				return (translated ? unit.Target : unit.Source).Output(translated ? scramble : null, plainText);
			}
			return string.Concat(sources.Select((s, i) => targets[i].TokenizedString.IsEmpty ? s.Output(null, plainText) : targets[i].Output(scramble, plainText)));
		}

		// the nodes of markup read with the namespace declarations in scope at parent
		private static List<XmlNode> ParseInContext(string markup, XmlNode parent) {
			XmlDocument doc = parent.OwnerDocument;
			XmlNamespaceManager namespaces = new XmlNamespaceManager(doc.NameTable);
			HashSet<string> seen = new HashSet<string>();
			for (XmlNode n = parent; n is XmlElement; n = n.ParentNode) {
				foreach (XmlAttribute a in n.Attributes) {
					string prefix = a.Prefix == "xmlns" ? a.LocalName : a.Name == "xmlns" ? string.Empty : null;
					if (prefix != null && seen.Add(prefix)) namespaces.AddNamespace(prefix, a.Value);
				}
			}
			List<XmlNode> nodes = new List<XmlNode>();
			XmlReaderSettings settings = new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Fragment };
			using (XmlReader reader = XmlReader.Create(new StringReader(markup), settings, new XmlParserContext(doc.NameTable, namespaces, null, XmlSpace.Preserve))) {
				for (XmlNode node = doc.ReadNode(reader); node != null; node = doc.ReadNode(reader)) nodes.Add(node);
			}
			return nodes;
		}

		/// <summary>Deletes the internal XLIFF and skeleton files.</summary>
		public void Cleanup() {
			FileSystem.Shared.TryDeleteFile(SourceUrl, true);
			FileSystem.Shared.TryDeleteFile(Skeleton, true);
		}

		#endregion

		#region Merging

		/// <summary>
		/// Fills the targets from an older XLIFF of the same file: a unit with the same source gets the old translation and status,
		/// else the most similar old source of at least threshold percent gives a fuzzy match. Units already translated are left
		/// unless overwrite is set.
		/// </summary>
		public void ApplyOldXliff(XliffFile oldXliff, double threshold, bool overwrite) {
			List<TranslationUnit> old = oldXliff.TranslationUnits.Where(u => !u.Target.TokenizedString.IsEmpty).ToList();
			foreach (TranslationUnit unit in TranslationUnits.Where(u => overwrite || u.Target.TokenizedString.IsEmpty)) {
				ITokenizedString source = unit.Source.TokenizedString;
				TranslationUnit match = old.FirstOrDefault(u => u.Source.TokenizedString.ComparisonString == source.ComparisonString);
				double percent = 100;
				if (match == null) {
					foreach (TranslationUnit candidate in old) {
						string a = source.DisplayString, b = candidate.Source.DisplayString;
						if (100.0 * Math.Min(a.Length, b.Length) / Math.Max(1, Math.Max(a.Length, b.Length)) < Math.Max(threshold, match == null ? 0 : percent)) continue;
						double similarity = TextSimilarity.Percent(a, b);
						if (similarity >= threshold && (match == null || similarity > percent)) {
							match = candidate;
							percent = similarity;
						}
					}
					if (match == null) continue;
				}
				unit.Target.TokenizedString = source.ApplyTokensTo(match.Target.TokenizedString);
				unit.Target.Status = percent < 100 ? SegmentStatus.FuzzyMatch : match.Target.Status;
				unit.Target.MatchPercent = percent < 100 ? Math.Floor(percent) : match.Target.MatchPercent;
			}
		}

		#endregion
	}
}
