/*
 * Edits an XLIFF translation file as a table of numbered source/target segment pairs. Opening
 * loads the XLIFF into XliffFile and reads spell-check ignored words from its skeleton, then hands
 * a property file or XML URL to the base open. LoadNodes builds one pair per translation unit. The
 * join, split and clear-target commands change those pairs and raise Modified. Save checks the
 * table, updates the project's status and segment count, and writes the XLIFF and the ignored
 * words back to the skeleton before the base save runs.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

using TELTATRO.AppKit;
using TELTATRO.CatapultProjectKit;
using TELTATRO.ControlsKit;
using TELTATRO.CoreKit;
using TELTATRO.LingoControlsKit;
using TELTATRO.LingoProjectKit;
using TELTATRO.LingoTranslationMemoryInterfaceKit;
using TELTATRO.RibbonKit;
using TELTATRO.SpellCheckKit;
using TELTATRO.TextUtilitiesKit;
using TELTATRO.XliffKit;
using TELTATRO.XmlTextKit;
using TELTATRO.XmlTextApi;
using TELTATRO.XmlKit;
using TranslationUnit = TELTATRO.XliffKit.TranslationUnit;

#endregion

namespace TELTATRO.LingoEditorKit
{
	public class LingoXliffEditor : LingoEditor
	{
		protected override void LoadData() {
			LoadNodes();
		}

		protected override void LoadNodes() {
			// The table is cleared before the null check, so a missing XliffFile leaves an empty
			// table and no stale rows from an earlier file.
			SegmentTable.Pairs.Clear();

			if(XliffFile == null) {
				return;
			}

			var pairs = this.HarvestSegmentPairs(XliffFile.TranslationUnits);
			var num = 1;

			// The Select is lazy, so the captured counter numbers pairs 1, 2, 3… in unit order as
			// BindSegments enumerates them. Later code depends on SegNumber minus one being the
			// row index.
			var newPairs = pairs.Select(blob => new SourceTargetPair(num++, blob.Item2, blob.Item3) { XliffTranslationUnit = blob.Item1 });
			
			this.SegmentTable.BindSegments(newPairs, this.SourceLanguage, this.TargetLanguage, true, false, this.TorbeTraSpellCheckEnabled);
			// Selects the first row, at index 0, once the pairs are bound.
			this.SegmentTable.SetSelectedItem(0);
		}

		/// <summary>
		/// Lazily yields each unit with its segmented source and target where present, falling back
		/// to the whole Source and Target otherwise.
		/// </summary>
		private IEnumerable<Tuple<TranslationUnit, Segment, Segment>> HarvestSegmentPairs(IEnumerable<TranslationUnit> units)
		{
			foreach (var unit in units)
			{
				var s = (Segment)(unit.SegSource ?? unit.Source);
				var t = (Segment)(unit.SegTarget ?? unit.Target);

				yield return new Tuple<TranslationUnit, Segment, Segment>(unit, s, t);
			}
		}

		/// <summary>
		/// If the XLIFF fails to load, the error is reported and the method returns early, so
		/// ignored words are not loaded and base.Open1 is not called. A file property file takes
		/// precedence over the URL itself.
		/// </summary>
		protected override void Open1(IUrl url) {
			try {
				XliffFile = XliffFile.GetXliff(Project.GetTargetUrl(url), SourceLanguage, TargetLanguage);
			} catch(Exception ex) {
				UA.ReportException("Failed to load XLIFF for " + url.Name + "\n\n" + ex.Message);
				return;
			}

			LoadIgnoredWords();

			var propUrl = FileSystem.Shared.GetFilePropertyFile(url);
			if(propUrl.DoesFileExist()) {
				base.Open1(propUrl);
			} else if(XmlDocumentWrapper.IsXmlFile(url)) {
				base.Open1(url);
			}
		}

		protected virtual void LoadIgnoredWords() {
			var set = new IgnoredWordsDictionary();

			// Ignored words live in the skeleton, so a missing skeleton leaves
			// SegmentTable.IgnoredWords unchanged.
			if(!XliffFile.Skeleton.DoesFileExist()) {
				return;
			}

			XmlNode root = null;

			// try and find the root element
			if(XmlDocumentWrapper.IsXmlFile(XliffFile.Original)) {
				var doc = new XmlDocument();
				doc.LoadWithoutDocType(XliffFile.Skeleton);
				root = doc.DocumentElement;
			}

			// otherwise check if it's CSS
			else if(XliffFile.Original.HasExtensionIn(CatapultCssFile.ExtensionList)) {
				var css = new CatapultCssFile(null);
				css.Load(XliffFile.Skeleton);
				root = css.XmlRoot;
			}

			// root stays null when the original is neither XML nor a CSS extension, and then the
			// table's ignored words are not replaced.
			if(root == null) {
				return;
			}

			var words = root.GetTorbeTraAttributeString("ignoredWords", String.Empty);
			set.Load(words);
			SegmentTable.IgnoredWords = set;
		}

		protected override void LoadDiff(XmlNode node, DataGridViewRow row) {
			base.LoadDiff(node, row);
		}

		public XliffFile XliffFile { get; protected set; }

		/// <summary>
		/// Caches IsXml so the extension check runs only on the first read.
		/// </summary>
		private bool? mIsXml = null;
		public override bool IsXml {
			get {
				if(mIsXml.HasValue)
					return mIsXml.Value;

				if(StartUpUrl != null) {
					// For example, "css" or "rtf" gives false, while "xml" or any unlisted
					// extension gives true. With no StartUpUrl the result is false.
					switch(StartUpUrl.Extension) {
						case "css":
						case "x-mif":
						case "x-rtf":
						case "rtf":
						case "plaintext":
							mIsXml = false;
							break;
						default:
							mIsXml = true;
							break;
					}
				} else {
					mIsXml = false;
				}

				return mIsXml.Value;
			}
		}

		public bool UseRowNodes {
			get { return true; }
		}

		#region Implementation of IDocEditor

		public override string TypeLabel { get { return "Translation Editor"; } }

		public override IEnumerable<KeyValuePair<SourceTargetPair, ITokenizedString>> SourceSegments {
			get {
				return SegmentTable.Pairs.Cast<SourceTargetPair>().Select(row => new KeyValuePair<SourceTargetPair, ITokenizedString>(row, row.SourceSegment.TokenizedString));
			}
		}

		public override IEnumerable<KeyValuePair<SourceTargetPair, ITokenizedString>> TargetSegments {
			get {
				return SegmentTable.Pairs.Cast<SourceTargetPair>().Select(row => new KeyValuePair<SourceTargetPair, ITokenizedString>(row, row.TargetSegment.TokenizedString));
			}
		}

		#endregion

		#region ECF

		/// <summary>
		/// Builds one suggestion per pair whose trimmed target comparison string is non-empty,
		/// adding the neighbouring source texts as context.
		/// </summary>
		public override IEnumerable<ITranslationSuggestion> Translations {
			get {
				if(XliffFile == null) {
					return new ITranslationSuggestion[0];
				}

				if(SegmentTable == null) {
					throw new NullReferenceException("Segment Table can't be null, yet it is.");
				}
				if(SegmentTable.Pairs == null) {
					throw new NullReferenceException("Segment Table has no segment pairs.");
				}

				//Get the new segment translations that may have gone into the file.
				var pairs = SegmentTable.Pairs.Where((pair) => !String.IsNullOrEmpty(pair.TargetSegment.TokenizedString.ComparisonString.Trim()));
				var num = 0;

				// SegNumber is 1-based, so the previous pair is at index SegNumber-2 and the next
				// at SegNumber. Segment 1 gets an empty previous text, and the last segment
				// (SegNumber == Count) gets an empty next text. num counts only the pairs kept by
				// the filter.
				var tb =
					from pair in pairs
					let curSourceSegment = pair.SourceSegment.TokenizedString
					let curTargetSegment = pair.TargetSegment.TokenizedString
					let prevSourceSegment = pair.SegNumber - 2 >= 0 ? SegmentTable.Pairs[pair.SegNumber - 2].SourceSegment.TokenizedString.DisplayString : ""
					let nextSourceSegment = pair.SegNumber < SegmentTable.Pairs.Count ? SegmentTable.Pairs[pair.SegNumber].SourceSegment.TokenizedString.DisplayString : ""
					select new TranslationSuggestion(curSourceSegment, curTargetSegment, prevSourceSegment, nextSourceSegment, num++, "");

				return tb;
			}
		}

		#endregion

		public LingoXliffEditor(LingoProject proj) : base(proj) {
		}

		protected override void Dispose(bool disposing) {
			base.Dispose(disposing);
			if(disposing) {
				// Drops the XLIFF reference after the base has disposed, so later reads of
				// Translations return an empty array.
				XliffFile = null;
			}
		}

		/// <summary>
		/// During an update pass only the enabled state is set. Otherwise the selection is ordered
		/// by SegNumber, the earliest pair absorbs the source and target of every later one, and
		/// the absorbed rows are then removed from the table.
		/// </summary>
		protected override bool OnEditJoinSegmentsCommand(CommandContext cc) {
			if(cc.InUpdate) {
				cc.Enabled = CanJoinSelection && PaneView.Visible;
				return true;
			}
			
			var selectedPairs = new Queue<SourceTargetPair>(SegmentTable.SelectedRows.OfType<SourceTargetPair>().OrderBy(p => p.SegNumber));

			var firstRow = selectedPairs.Dequeue();
			firstRow.SourceSegment.Join(selectedPairs.Select(pair => pair.SourceSegment));
			firstRow.TargetSegment.Join(selectedPairs.Select(pair => pair.TargetSegment));

			foreach(var pair in selectedPairs) {
				SegmentTable.Pairs.Remove(pair);
			}

			Modified++;

			return true;
		}

		protected override bool OnEditSplitSegmentCommand(CommandContext cc) {
			if(cc.InUpdate) {
				cc.Enabled = SegmentTable != null && SegmentTable.SelectedRows.Count == 1 &&
							 PaneView.Visible && SegmentTable.SourceSegmentEditor != null &&
							 SegmentTable.SelectedSegmentControl != null &&
							 SegmentTable.SelectedSegmentControl.IsSource &&
							 !CurrentUrl.HasExtensionIn("liindexmap;liconceptmap;flaix;flixl");
				return true;
			}

			var tb = SegmentTable.SourceSegmentEditor.TextBox;
			// The split offset counts content only. The loop below moves it right by one for each
			// WYSIWYG tag marker found at or before it, and second moves the search past each
			// marker it finds.
			var splitPos = tb.GetRealOffsetFromContentStart();

			var pair = SegmentTable.SelectedRows.OfType<SourceTargetPair>().Single();
			var source = pair.SourceSegment;
			var target = pair.TargetSegment;

			var thisDoc = new InlineWYSIWYG();
			var second = 0;
			for(var i = 0; i < source.TokenizedString.Tags.Count; i++) {
				if(thisDoc.IdentifyWYSIWYG(source.TokenizedString, i) && (source.TokenizedString.ComparisonString.IndexOf(source.TokenizedString.Tags[i].Marker, second) > -1)
					&& source.TokenizedString.ComparisonString.IndexOf(source.TokenizedString.Tags[i].Marker, second) <= splitPos) {
					splitPos++;
					second = source.TokenizedString.ComparisonString.IndexOf(source.TokenizedString.Tags[i].Marker, second) + 1;
				}
			}

			// The source is restored from this copy when the split would leave either half empty.
			var backup = source.TokenizedString.Clone() as ITokenizedString;

			var s2 = source.Split(splitPos);

			/* Check if any segment will be empty */
			if(s2 == null || s2.TokenizedString.Equals(TokenizedString.Empty) || source.TokenizedString.Equals(TokenizedString.Empty)) {
				UA.ReportException("Segment splitting cannot result in an empty segment");
				source.TokenizedString = backup;
				return true;
			}

			// Both halves keep the original TUID, so they stay linked to the same translation
			// unit.
			s2.TUID = source.TUID;
			
			s2.TokenizedString = s2.TokenizedString.Trim();
			source.TokenizedString = source.TokenizedString.Trim();

			// The target is split at the length of the text rebuilt from its comparison string,
			// and the remainder becomes the new pair's target.
			var t2 = target.Split(XmlNodeCreator.FromXmlText(target.TokenizedString.ComparisonString).Length);
			t2.TUID = source.TUID;

			// The new pair takes the next number and the same XLIFF unit, and is inserted directly
			// after the selected row.
			var newPair = new SourceTargetPair(pair.SegNumber + 1, s2, t2) { XliffTranslationUnit = pair.XliffTranslationUnit };
			SegmentTable.Pairs.Insert(SegmentTable.FirstSelectedRowIndex + 1, newPair);
			Modified++;

			
			return true;
		}

		protected override bool OnEditClearTargetSegmentCommand(CommandContext cc) {
			if(cc.InUpdate) {
				cc.Enabled = CanSelect && PaneView.Visible;
				return true;
			}

			var op = StartOperation(cc.OperationName);
			if(SegmentTable.TargetSegmentEditor != null) {
				// IsModifying and DisableOps hold back editor and table reactions while each
				// selected row's translation and status are reset.
				SegmentTable.TargetSegmentEditor.TextBox.IsModifying = true;
			}
			SegmentTable.DisableOps++;

			try
			{
				foreach (var pair in SegmentTable.SelectedRows.OfType<SourceTargetPair>())
				{
					// SegNumber minus one is the row index, because numbering starts at 1.
					SegmentTable.RunSetOperation(pair.SegNumber - 1, "Translation", TELTATRO.TextUtilitiesKit.TokenizedString.Empty,
						this);
					SegmentTable.RunSetOperation(pair.SegNumber - 1, "SegmentStatus", SegmentStatus.NotStarted, this);
				}
			}
			finally
			{
				if (SegmentTable.TargetSegmentEditor != null)
				{
					SegmentTable.TargetSegmentEditor.TextBox.IsModifying = false;
				}
				// The finally block restores editing state even if a set operation throws. It runs
				// the grouped operation, resets DisableOps to zero rather than decrementing it,
				// and revalidates the current pair.
				op.Run();
				SegmentTable.DisableOps = 0;
				SegmentTable.ValidateCurSegmentPair();
			}
			return true;
		}

		protected override bool OnToolsSpellCheckIgnoredWordsDialogCommand(CommandContext cc) {
			if(cc.InUpdate) {
				// Enabled only when a skeleton file exists, because that is where ignored words
				// are stored.
				cc.Enabled = XliffFile != null && XliffFile.Skeleton != null && XliffFile.Skeleton.DoesFileExist();
				return true;
			}

			return base.OnToolsSpellCheckIgnoredWordsDialogCommand(cc);
		}

		public override bool Save() {
			if(XliffFile != null) {
				//If we're waiting for a status change, catch it before we attempt to save
				if(SegmentTable != null && (!SegmentTable.ValidateCurSegmentPair() || SegmentTable.HasErrors)) {
					UA.ReportException("Segment errors must be corrected before saving");
					return false;
				}
				if(SegmentTable != null && SegmentTable.HasWarnings) {
					if(!UA.ConfirmYesNo("This file has segment warnings. Do you still want to save?")) {
						return false;
					}
				}
				// The first save of a modified file moves its project status from Untranslated to
				// InProgress.
				if(Modified > 0 && Project.GetTranslationStatus(CurrentUrl).Equals(FileTranslationStatus.Untranslated)) {
					Project.SetTranslationStatus(CurrentUrl, FileTranslationStatus.InProgress);
				}
				// The stored segment count is rewritten only when it differs from the row count,
				// for example after a split or join.
				if(Project.LookupSegmentCount(CurrentUrl)!= SegmentTable.Pairs.Count){
					Project.SetFileProperty(CurrentUrl,"segmentCount",SegmentTable.Pairs.Count);
                }
                XliffFile.Save();
				SaveIgnoredWords(XliffFile.Skeleton);
			}
			return base.Save();
		}

		/// <summary>
		/// Writes the table's ignored words into the skeleton as a TorbeTra-namespaced attribute on
		/// its root, using CSS or XML handling chosen by the original name.
		/// </summary>
		protected virtual void SaveIgnoredWords(IUrl ignoredWordHolder) {
			if(!ignoredWordHolder.DoesFileExist()) {
				return;
			}

			// The original file's name is taken as the skeleton's name without its last extension.
			var original = ignoredWordHolder.RemoveExtension();
			if(original.HasExtensionIn(CatapultCssFile.ExtensionList)) {
				// This is CSS, which puts the ignored words in the TorbeTra namespace.
				var css = new CatapultCssFile(null);
				css.Load(ignoredWordHolder);

				if(css.XmlRoot != null) {
					css.XmlRoot.SetTorbeTraAttributeString("ignoredWords", SegmentTable.IgnoredWords.ToString());
					css.Save();
				}

				return;
			}

			if(!XmlDocumentWrapper.IsXmlFile(original)) {
				return;
			}

			// put it in the TorbeTra namespace
			var ns = System.Xml.Linq.XNamespace.Get(XmlDocumentWrapper.TorbeTraURI);
			var name = ns + "ignoredWords";

			var doc = TELTATRO.XmlKit.ExtensionMethods.Load(new System.Xml.Linq.XDocument(), ignoredWordHolder);
			// Declaring the prefix on the root makes the attribute below serialise as
			// TorbeTra:ignoredWords.
			doc.Root.SetAttributeValue(System.Xml.Linq.XNamespace.Xmlns + "TorbeTra", XmlDocumentWrapper.TorbeTraURI);
			doc.Root.SetAttributeValue(name, SegmentTable.IgnoredWords.ToString());
			doc.Save(ignoredWordHolder.ToFileSystemPath());
		}

		public override bool SaveTo(IUrl url) {
			// Only image-extension URLs are written, through their file property file. Any other
			// URL returns true without writing anything.
			if(url.HasExtensionIn(LingoProject.ImageExtensionList)) {
				// Don't change the type of the underlying file
				IUrl projURL = FileSystem.Shared.GetFilePropertyFile(url);
				return base.SaveTo(projURL); // Save the real doc
			}

			return true;
		}

		/// <summary>
		/// With no loaded Document, the result is an empty stream instead of a call to the base.
		/// </summary>
		public override MemoryStream SaveToMemory(IUrl url) {
			if(Document != null)
				return base.SaveToMemory(url);

			return new MemoryStream();
		}
	}
}
