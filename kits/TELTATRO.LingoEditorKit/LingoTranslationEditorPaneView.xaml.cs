/*
 * Presents source/target segment pairs from the Pairs collection in a WPF list view, filters them
 * by plain text or regular expression, and marks rows with tag problems. Per-segment tag checks
 * (ReportTagProblem) drive a warning image. Whole translation-unit checks (ValidateTU) drive an
 * error image and can also parse the unit's target text as XML. mHasWarnings and mHasErrors are
 * kept in step only by comparing an image's old and new visibility, so they count rows whose
 * images are currently shown. segmentErrors remembers failing units so imgWarning_Loaded can show
 * their errors again when a row container is rebuilt. RunSetOperation records an undoable edit and
 * then, unless DisableOps is set, applies the value straight to Pairs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;

using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.LingoControlsKit;
using TELTATRO.LingoProjectKit;
using TELTATRO.LingoTranslationMemoryInterfaceKit;
using TELTATRO.SpellCheckKit;
using TELTATRO.TextUtilitiesKit;
using TELTATRO.XliffKit;
using TELTATRO.XmlKit;
using XColor = System.Windows.Media.Color;

namespace TELTATRO.LingoEditorKit
{
    /// <summary>
    /// The GridView for the Lingo Translation Editor.
    /// </summary>
    public partial class LingoTranslationEditorPaneView : BaseLingoGVPaneView, INotifyPropertyChanged
    {
        /// <summary>
        /// Starts true and is cleared once the first row receives keyboard focus in
        /// ItemContainerGenerator_StatusChanged, so later container rebuilds leave focus alone.
        /// </summary>
        bool mSetFirstSegFocus;
        /// <summary>
        /// Number of rows whose imgError is visible; HasErrors reports true while it is above zero.
        /// </summary>
        int mHasErrors = 0;
        /// <summary>
        /// Number of rows whose warning image is visible. It is raised and lowered by
        /// ReportTagProblem and lowered by SetErrorVisibility when an error replaces a warning.
        /// </summary>
        int mHasWarnings = 0;
        /// <summary>
        /// When false, ValidateTU returns true without checking anything.
        /// </summary>
        bool mIsXML;
        /// <summary>
        /// Maps a unit's TUID, parsed as an int, to the indexes in Pairs of that unit's rows after
        /// a failed ValidateTU. Only the first failing row list is stored, and the entry is removed
        /// when the unit validates.
        /// </summary>
        Dictionary<int, List<int>> segmentErrors = new Dictionary<int, List<int>>();

        public override bool HasErrors
        {
            get { return mHasErrors > 0; }
        }
        public override bool HasWarnings
        {
            get { return mHasWarnings > 0; }
        }

        #region Constructors, overrides and destructors
        /// <summary>
        /// Passes null handlers and isXml false, so this view never runs the XML unit checks.
        /// </summary>
        public LingoTranslationEditorPaneView()
            : this(null, null, null, false)
        {
        }

        public LingoTranslationEditorPaneView(
			TokenizedStringChangeHandler sourceHandler,
			TokenizedStringChangeHandler targetHandler,
			SelectionChangedHandler sourceTargetSelectionChanged, bool isXml)
            : base(sourceHandler, targetHandler, sourceTargetSelectionChanged)
        {
            // Pairs and IgnoredWords are created before InitializeComponent and before DataContext
            // is set, so they already exist when the markup is loaded and bound.
            Pairs = new MTObservableCollection<SourceTargetPair>();
            IgnoredWords = new IgnoredWordsDictionary();
            mIsXML = isXml;
            InitializeComponent();

            // Bindings in the markup resolve against this view's own properties, such as Pairs.
            this.DataContext = this;

            lvSegments.SizeChanged += new SizeChangedEventHandler(mSegments_SizeChanged);
            lvSegments.SelectionChanged += new SelectionChangedEventHandler(mSegments_SelectionChanged);
            // With 0 as the starting value, the first selection change to any other row validates
            // row 0.
            previouslySelectedIndex = 0;
            SetListView(lvSegments);

            // The following will (only) be set to false when the first segment is 
            // rendered. After that, we don't want to reset the focus when segments 
            // are filters, updated, or added.
            mSetFirstSegFocus = true;

            // The button images come from "resources:" URLs, which are converted to System.Uri for
            // BitmapImage.
            imgApplyFilter.Source = new BitmapImage(new Url("resources:Images/Buttons/BeginSearch.png").ToSystemUri());
            imgClearFilter.Source = new BitmapImage(new Url("resources:Images/Buttons/ClearSearch.png").ToSystemUri());
            miAdvancedFilter.Icon = new System.Windows.Controls.Image()
            {
                Source = new BitmapImage(new Url("resources:Images/Buttons/AdvanceFilter.png").ToSystemUri())
            };

            // Row containers exist only after generation, so focusing the first segment has to
            // wait for this event.
            lvSegments.ItemContainerGenerator.StatusChanged += new EventHandler(ItemContainerGenerator_StatusChanged);
        }

        /// <summary>
        /// This is an attempt to fix the MT empty grid issue
        /// </summary>
        private void ItemContainerGenerator_StatusChanged(object sender, EventArgs e)
        {
			// Once containers are generated and no segment control is selected, this finds row 0's
			// TokenizedTextBoxView that matches "View" and IsTargetFE, and focuses its TextBox. If
			// anything throws before the flag is cleared, the flag stays set and the next
			// generation tries again.
			try
			{

				if (lvSegments.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
				{
					if (SelectedSegmentControl == null && mSetFirstSegFocus)
					{
						ItemContainerGenerator igc = lvSegments.ItemContainerGenerator;
						ListViewItem lvItem = (ListViewItem)igc.ContainerFromIndex(0);
						TokenizedTextBoxView sourceView = GetDescendantByType(lvItem, typeof(TokenizedTextBoxView), "View", IsTargetFE) as TokenizedTextBoxView;
						if (sourceView != null)
							Keyboard.Focus(sourceView.TextBox);

						mSetFirstSegFocus = false;
					}
				}
			}
			catch (Exception)
			{
				// catch for possibliliy of lvSegment being null.
			}
        }

        #endregion

        #region Event processing


        /// <summary>
        /// Fix the flow direction for the source and target filter boxes
        /// when a new language pair is loaded.
        /// </summary>
        protected override void LanguageChanged()
        {
            // Each filter box takes its direction from the language's IsRightToLeft. A null
            // language, or one XmlLanguageManager does not know, leaves that box's direction
            // unchanged.
            if (SourceLanguage != null && XmlLanguageManager.Shared[SourceLanguage] != null)
                tbSourceFilter.FlowDirection =
                    XmlLanguageManager.Shared[SourceLanguage].IsRightToLeft ?
                        System.Windows.FlowDirection.RightToLeft : System.Windows.FlowDirection.LeftToRight;
            if (TargetLanguage != null && XmlLanguageManager.Shared[TargetLanguage] != null)
                tbTargetFilter.FlowDirection =
                    XmlLanguageManager.Shared[TargetLanguage].IsRightToLeft ?
                        System.Windows.FlowDirection.RightToLeft : System.Windows.FlowDirection.LeftToRight;
        }

        /// <summary>
        /// Apply the filter menu options to filter the list view.
        /// </summary>
        protected void FilterView(object sender, RoutedEventArgs e)
        {
            ICollectionView view;
            // Both boxes must match for a row to stay. An empty box matches everything
            // (Contains("") and an empty Regex are both true), so source "cat" with an empty
            // target keeps every row whose source contains "cat".
            if (tbSourceFilter.Text != "" || tbTargetFilter.Text != "")
            {
                view = CollectionViewSource.GetDefaultView(Pairs);
                try
                {
                    // The lambdas read the text boxes each time they run rather than copying the
                    // text, and the regex branches build a new Regex for every item checked. An
                    // invalid pattern throws when the view evaluates the filter, and the empty
                    // catch ignores it.
                    if (cbUseRegex.IsChecked)
                    {
                        if (!cbCaseSensitive.IsChecked)
                            view.Filter = item => ((new Regex(tbSourceFilter.Text, RegexOptions.IgnoreCase)).IsMatch(((SourceTargetPair)item).SourceSegment.DisplayString) && (new Regex(tbTargetFilter.Text, RegexOptions.IgnoreCase)).IsMatch(((SourceTargetPair)item).TargetSegment.DisplayString));
                        else
                            view.Filter = item => ((new Regex(tbSourceFilter.Text)).IsMatch(((SourceTargetPair)item).SourceSegment.DisplayString) && (new Regex(tbTargetFilter.Text)).IsMatch(((SourceTargetPair)item).TargetSegment.DisplayString));

                    }
                    else if (cbCaseSensitive.IsChecked)
                        view.Filter = item => (((SourceTargetPair)item).SourceSegment.DisplayString.Contains(tbSourceFilter.Text) && ((SourceTargetPair)item).TargetSegment.DisplayString.Contains(tbTargetFilter.Text));
                    else
                        view.Filter = item => (((SourceTargetPair)item).SourceSegment.DisplayString.ToLowerInvariant().Contains(tbSourceFilter.Text.ToLowerInvariant()) && ((SourceTargetPair)item).TargetSegment.DisplayString.ToLowerInvariant().Contains(tbTargetFilter.Text.ToLowerInvariant()));
                    // GetDefaultView returns the same shared view of Pairs each time, so the
                    // filter set here stays on that view until it is cleared.
                    lvSegments.ItemsSource = view;
                }
                catch
                {
                }
            }
            else
            {
                // With both boxes empty, the filter is removed and every pair is shown again.
                view = CollectionViewSource.GetDefaultView(Pairs);
                view.Filter = null;
                lvSegments.ItemsSource = view;
            }
        }

        /// <summary>
        /// The clear filter button is clicked to remove the filter and return all the segments to the list view.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnClearFilter_Click(object sender, RoutedEventArgs e)
        {
            // Emptying the boxes does not refilter by itself, which is why the filter is then
            // removed from the view directly.
            tbSourceFilter.Text = "";
            tbTargetFilter.Text = "";

            ICollectionView view = CollectionViewSource.GetDefaultView(Pairs);
            view.Filter = null;
            lvSegments.ItemsSource = view;
        }

        // This method updates the error canvas visibility for the pair being processed.
        protected bool ReportTagProblem(ITokenizedString s, ITokenizedString t, System.Windows.Controls.Image error, System.Windows.Controls.Canvas errorCan)
        {
            // targets are allowed to have the same tags as the source, or target is empty.
            if (s.MatchesTagsWith(t) || t == TokenizedString.Empty || t.DisplayString == "")
            {
                // The tags match or the target is empty. The warning is shown only for a non-empty
                // target that is ill-formed while the source is well-formed; this is the only case
                // that returns true.
                if ((!t.IsWellFormed) && s.IsWellFormed && t != TokenizedString.Empty && t.DisplayString != "")
                {
					// Counting only the change from Hidden to Visible keeps mHasWarnings from
					// growing when the same row is checked again.
					if (error.Visibility == System.Windows.Visibility.Hidden)
					{
						mHasWarnings++;
					}

                    error.Visibility = System.Windows.Visibility.Visible;
                    errorCan.Visibility = System.Windows.Visibility.Visible;

                    return true;
                }
                // For an empty target, ReportTagProblem hides the warning and returns false, and
                // the counter drops only if the warning had been shown.
                if (error.Visibility == System.Windows.Visibility.Visible)
					mHasWarnings--;
                error.Visibility = System.Windows.Visibility.Hidden;
                errorCan.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                // No need for a supply a UI update. It's handled in mSegments_SelectionChanged.
                if (error.Visibility == System.Windows.Visibility.Hidden)
                {
                    // A tag mismatch shows the warning and still returns false. Only the Hidden to
                    // Visible change is counted, so a Collapsed image is never counted.
                    mHasWarnings++;
                }
                error.Visibility = System.Windows.Visibility.Visible;
                errorCan.Visibility = System.Windows.Visibility.Visible;
            }
            return false;
        }

        /// <summary>
        /// To validate and update UI for a translation unit. This function is called when selectionindex
        /// is changed and the change is validated.
        /// To validate the three cases of tags, we need to verify its start tag and end tags are matched,
        /// same as its siblings, is not self-closing. Errors and warnings are processeced as per segment 
        /// (instead of TU), it is the sum of all the warnings and errors within a TU to report to the main
        /// xliff window.
        /// </summary>
        /// <param name="itemIndex">Current selected item in the list view</param>
        /// <returns>true if the TU is valid, false otherwise</returns>
        protected bool ValidateTU(int itemIndex)
        {
            // Only XML content is checked; for other content every unit counts as valid.
            if (!mIsXML)
                return true;
            List<int> theRows = new List<int>();
            try
            {
                string divStrTargetTu = "";
                bool valid = true;
                int i = itemIndex;
                bool hasStartEnd = false;
                // Steps back to the unit's first row. Example: rows 3, 4 and 5 share one TUID and
                // itemIndex is 5, so i ends at 3.
                for (; i > 0 && Pairs[i].TargetSegment.TUID == Pairs[i - 1].TargetSegment.TUID; i--) ;
                int totalStartTagsInSourceNotSelfCloseTags = 0;
                int totalEndTagsInSourceNotSelfCloseTags = 0;
                // Walks the unit's rows from i. The else-if branch is reached only when TUIDs
                // differ, so the loop stops at the first row of another unit.
                for (int j = i; j < Pairs.Count; j++)
                {
                    if (Pairs[j].TargetSegment.TUID == Pairs[itemIndex].TargetSegment.TUID)
                    {
                        if (String.IsNullOrEmpty(divStrTargetTu))
                        {
                            // The unit's full target text is taken from its first row and is later
                            // used for the XML parse.
                            divStrTargetTu = Pairs[j].XliffTranslationUnit.Translation;
                        }
                        // check the start and end in each segment
                        foreach (TELTATRO.TextUtilitiesKit.ITagToken t in Pairs[j].TargetSegment.TokenizedString.Tags)
                        {
                            // For each end tag, the scan looks for its start partner. If a partner
                            // is found at a later Location, the end comes before its start and
                            // hasStartEnd is set. A partner in correct order stops the inner scan.
                            if (t.Type == TagType.End)
                            {
                                foreach (TELTATRO.TextUtilitiesKit.ITagToken start in Pairs[j].TargetSegment.TokenizedString.Tags)
                                {
                                    if (start.IsPartnerOf(t) && ((ISubTagToken)t).Location < ((ISubTagToken)start).Location)
                                    {
                                        // end tag must not before start tag
                                        hasStartEnd = true;
                                    }
                                    else if (start.IsPartnerOf(t))
                                    {
                                        break;
                                    }
                                }
                                continue;
                            }
                            // Gathers start tags that open after t, dropping any that are closed
                            // by end tags further on before t's own end. Example: target
                            // <a><b></a></b> leaves [b] when t's partner </a> is reached, so b
                            // overlaps a.
                            if (t.Type == TagType.Start)
                            {
                                // if all the tags between t's end partner are not self close tag, also not agree
                                // with source language, set error. Note self close tags are ignored.
                                List<ITagToken> tags = new List<ITagToken>();
                                bool addtag = false;
                                foreach (TELTATRO.TextUtilitiesKit.ITagToken tb in Pairs[j].TargetSegment.TokenizedString.Tags)
                                {
                                    if (tb == t)
                                    {
                                        addtag = true;
                                    }
                                    else if (addtag)
                                    {
                                        if (tb.Type == TagType.Start)
                                        {
                                            tags.Add(tb);
                                        }
                                        else if (tb.Type == TagType.End && ((ISubTagToken)tb).Location > ((ISubTagToken)t).Location && !tb.IsPartnerOf(t))
                                        {
                                            for (int k = 0; k < tags.Count; k++)
                                            {
                                                if (tags[k].IsPartnerOf(tb))
                                                {
                                                    tags.RemoveAt(k);
                                                    k--;
                                                }
                                            }
                                        }
                                        else if (tb.IsPartnerOf(t))
                                        {
                                            break;
                                        }
                                    }
                                }
                                // Leftover starts count only if some source tag is their partner,
                                // so overlaps in tags that do not appear in the source are not
                                // flagged.
                                bool agreeWithSource = false;
                                for (int k = 0; k < tags.Count; k++)
                                {
                                    for (int l = 0; l < Pairs[j].SourceSegment.TokenizedString.Tags.Count; l++)
                                    {
                                        if (Pairs[j].SourceSegment.TokenizedString.Tags[l].IsPartnerOf(tags[k]))
                                        {
                                            agreeWithSource = true;
                                            break;
                                        }
                                    }
                                    if (agreeWithSource)
                                        break;
                                }
                                if (tags.Count > 0)
                                {
                                    if (agreeWithSource)
                                        hasStartEnd = true;
                                }
                            }
                        }
                        // Every row of the unit is recorded so that errors are shown or hidden on
                        // all of them together.
                        theRows.Add(j);
                        // process start tag end tag per Segment
                        for (int iTag = 0; iTag < Pairs[j].SourceSegment.TokenizedString.Tags.Count; iTag++)
                        {
                            if (Pairs[j].SourceSegment.TokenizedString.Tags[iTag].Type == TagType.Start)
                            {
                                totalStartTagsInSourceNotSelfCloseTags++;
                            }
                            else if (Pairs[j].SourceSegment.TokenizedString.Tags[iTag].Type == TagType.End)
                            {
                                totalEndTagsInSourceNotSelfCloseTags++;
                            }
                        }
                    }
                    else if (Pairs[j].TargetSegment.TUID != Pairs[itemIndex].TargetSegment.TUID || Pairs[j].TargetSegment.OutputContent != "")
                        break;
                }
                // On a structural problem every row of the unit shows the error and the unit is
                // remembered. TUIDs must parse as ints here, and only XmlException is caught by
                // this method.
                if (hasStartEnd)
                {
                    SetErrorVisibility(theRows, Visibility.Visible);
                    if (!segmentErrors.ContainsKey(int.Parse(Pairs[itemIndex].TargetSegment.TUID)))
                        segmentErrors.Add(int.Parse(Pairs[itemIndex].TargetSegment.TUID), theRows);
                    return false;
                }
                if (valid)
                {
                    // walking tags verification by Lingo CE. It is significant as C# can't parse such XML fragment.
                    if (totalStartTagsInSourceNotSelfCloseTags == totalEndTagsInSourceNotSelfCloseTags)
                    {
                        // Removes every substring that starts with "<Lingo" and runs to the next
                        // ">", then wraps the text in a <d> root so several top-level nodes can
                        // parse. A parse failure goes to the XmlException catch.
                        Regex rgx = new Regex("<Lingo.*?>");
                        divStrTargetTu = rgx.Replace(divStrTargetTu, "");
                        XElement.Parse(string.Format("<d>{0}</d>", divStrTargetTu));
                    }
                }
                // On success the unit's rows are cleared of errors and the unit is dropped from
                // segmentErrors.
                SetErrorVisibility(theRows, Visibility.Hidden);
                if (segmentErrors.ContainsKey(int.Parse(Pairs[itemIndex].TargetSegment.TUID)))
                {
                    segmentErrors.Remove(int.Parse(Pairs[itemIndex].TargetSegment.TUID));
                }
                return true;
            }
            catch (System.Xml.XmlException)
            {
                // if XML parse failed, output the failure message.
                SetErrorVisibility(theRows, Visibility.Visible);
                // A failed parse marks the rows the same way as a structural error and returns
                // false.
                if (!segmentErrors.ContainsKey(int.Parse(Pairs[itemIndex].TargetSegment.TUID)))
                    segmentErrors.Add(int.Parse(Pairs[itemIndex].TargetSegment.TUID), theRows);
            }
            return false;

        }
        #endregion
     
        private void SetAcceptedVisibility(TELTATRO.XliffKit.Segment segment)
        {
            SetAcceptedVisibility(segment, segment.Status);
        }

        /// <summary>
        /// ApprovedTranslation sets Accepted and NeedsTranslation clears it. Every other status
        /// leaves Accepted as it was.
        /// </summary>
        private void SetAcceptedVisibility(TELTATRO.XliffKit.Segment segment, TELTATRO.XliffKit.SegmentStatus segmentStatus)
        {
            if (segmentStatus == SegmentStatus.ApprovedTranslation)
            {
                segment.Accepted = true;
            }
            else if (segmentStatus == SegmentStatus.NeedsTranslation)
            {
                segment.Accepted = false;
            }
        }

        /// <summary>
        /// Rows without a realized container (ContainerFromItem returns null) are skipped and do
        /// not change the counters. The tooltip tells a multi-row unit apart from a single segment.
        /// </summary>
        private void SetErrorVisibility(List<int> theRows, Visibility visible)
        {
            ItemContainerGenerator igc = lvSegments.ItemContainerGenerator;
            for (int i = 0; i < theRows.Count; i++)
            {
                ListViewItem lvItem = (ListViewItem)igc.ContainerFromItem(Pairs[theRows[i]]);
                if (lvItem != null)
                {
                    System.Windows.Controls.Image error = GetDescendantByType(lvItem, typeof(System.Windows.Controls.Image), "imgError") as System.Windows.Controls.Image;
                    if (theRows.Count > 1)
                    {
                        error.ToolTip = "TU tag error";
                    }
                    else
                    {
                        error.ToolTip = "Segment tag error";
                    }
                    System.Windows.Controls.Canvas cvsError = GetDescendantByType(lvItem, typeof(System.Windows.Controls.Canvas), "cvsError") as System.Windows.Controls.Canvas;
                    // mHasErrors changes only when the error image actually switches between
                    // Visible and Hidden.
                    if (error.Visibility == Visibility.Visible && visible == Visibility.Hidden)
                    {
                        mHasErrors--;
                    }
                    else if (visible == Visibility.Visible && error.Visibility == Visibility.Hidden)
                    {
                        mHasErrors++;
                    }
                    System.Windows.Controls.Image warning = GetDescendantByType(lvItem, typeof(System.Windows.Controls.Image), "imgWarning") as System.Windows.Controls.Image;
                    error.Visibility = visible;
                    // Showing an error hides the row's warning and uncounts it. Hiding an error
                    // leaves the warning as it is, and the canvas stays visible if the warning is
                    // still shown.
                    if (warning.Visibility == Visibility.Visible && visible == Visibility.Visible)
                        mHasWarnings--;
                    warning.Visibility = visible == Visibility.Visible ? Visibility.Hidden : warning.Visibility;
                    cvsError.Visibility = warning.Visibility == Visibility.Visible ? Visibility.Visible : visible;
                }
            }
        }

        /// <summary>
        /// When an editor is given, this first records an undoable "Set &lt;property&gt;" operation
        /// at path row/index/attribute/property and runs it with UI. The value is then written into
        /// Pairs only while DisableOps is zero.
        /// </summary>
        public override void RunSetOperation(int index, string property, object updated, LingoEditor edit)
        {
            if (edit != null)
            {
                DialogPropertyPath path = new DialogPropertyPath(new object[] { "row", index, "attribute", property });
                Operation operation = edit.StartOperation("Set " + property);
                PropertyBag bag = new PropertyBag();
                bag[path] = updated;
                PropertyChange change = new PropertyChange(edit, bag);
                operation.AddChange(change);
                operation.TryRunWithUI();
            }
            if (DisableOps != 0)
                return;

            switch (property)
            {
                case "Source":
                    {
                        // The changed segment is assigned back to the pair so that the pair's
                        // SourceSegment setter receives it.
                        TELTATRO.XliffKit.Segment source = Pairs[index].SourceSegment;
                        source.TokenizedString = (ITokenizedString)updated;
                        Pairs[index].SourceSegment = source;
                        break;
                    }
                case "Translation":
                    {
                        TELTATRO.XliffKit.Segment target = Pairs[index].TargetSegment;
                        target.TokenizedString = (ITokenizedString)updated;
                        Pairs[index].TargetSegment = target;
                        break;
                    }
                case "SegmentStatus":
                    {
                        // Accepted is updated before any early return, but only Approved and
                        // NeedsTranslation change it.
                        SegmentStatus status = (SegmentStatus)updated;
                        SetAcceptedVisibility(Pairs[index].TargetSegment, status);
                        // Statuses other than approve or reset cannot replace ContextMatch, and
                        // ExactMatch can be replaced only by ContextMatch. Example: setting
                        // Translated on an ExactMatch row returns with nothing changed.
                        if (status != SegmentStatus.ApprovedTranslation && status != SegmentStatus.NeedsTranslation)
                        {
                            // locked segments keep their status unless approved or reset
                            if (Pairs[index].TargetSegment.Status == SegmentStatus.ContextMatch)
                                return;
                            if (Pairs[index].TargetSegment.Status == SegmentStatus.ExactMatch && status != SegmentStatus.ContextMatch)
                                return;
                        }
                        Pairs[index].TargetSegment.Status = status;
                        // The match percent is raised to at least 100 for ExactMatch or
                        // Translated, and to at least 101 for ContextMatch. Example: Translated at
                        // 85 set to ContextMatch becomes ContextMatch at 101. NeedsTranslation
                        // resets it to 0.
                        if (Pairs[index].TargetSegment.Status == SegmentStatus.ExactMatch || Pairs[index].TargetSegment.Status == SegmentStatus.Translated)
                        {
                            if (Pairs[index].TargetSegment.MatchPercent < 100)
                                Pairs[index].TargetSegment.MatchPercent = 100;
                        }
                        if (Pairs[index].TargetSegment.Status == SegmentStatus.ContextMatch && Pairs[index].TargetSegment.MatchPercent < 101)
                            Pairs[index].TargetSegment.MatchPercent = 101;
                        if (status == SegmentStatus.NeedsTranslation)
                            Pairs[index].TargetSegment.MatchPercent = 0;
                        break;
                    }
            }
        }

        protected override void mSegments_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // The active editor refreshes its UI on every selection change, before any validation
            // runs.
            TELTATRO.AppKit.Editor activeEditor = TELTATRO.AppKit.Application.Shared.PrimaryEditor.FindActiveEditor();
            if (activeEditor != null)
                activeEditor.UpdateUI();

            ItemContainerGenerator igc = lvSegments.ItemContainerGenerator;
            // When selection moves to a different row and the previous index is inside Pairs, the
            // row being left has its warning and its unit rechecked before the base handler runs.
            if (lvSegments.SelectedIndex > -1 && lvSegments.SelectedIndex != previouslySelectedIndex && previouslySelectedIndex > -1 && previouslySelectedIndex < Pairs.Count)
            {
                ListViewItem lvItem = (ListViewItem)igc.ContainerFromItem(Pairs[previouslySelectedIndex]);
                if (lvItem != null)
                {
                    System.Windows.Controls.Image warning = GetDescendantByType(lvItem, typeof(System.Windows.Controls.Image), "imgWarning") as System.Windows.Controls.Image;
                    System.Windows.Controls.Canvas cvsError = GetDescendantByType(lvItem, typeof(System.Windows.Controls.Canvas), "cvsError") as System.Windows.Controls.Canvas;
                    ReportTagProblem(Pairs[previouslySelectedIndex].SourceSegment.TokenizedString, Pairs[previouslySelectedIndex].TargetSegment.TokenizedString, warning, cvsError);
                    ValidateTU(previouslySelectedIndex);
                }
            }
            base.mSegments_SelectionChanged(sender, e);
        }

        /// <summary>
        /// Returns ValidateTU's result, or true when nothing is selected or the selected row has no
        /// container.
        /// </summary>
        public override bool ValidateCurSegmentPair()
        {
            if (lvSegments.SelectedIndex > -1)
            {
                ItemContainerGenerator igc = lvSegments.ItemContainerGenerator;
                ListViewItem lvItem = (ListViewItem)igc.ContainerFromIndex(lvSegments.SelectedIndex);
                if (lvItem != null)
                {
                    System.Windows.Controls.Image warning = GetDescendantByType(lvItem, typeof(System.Windows.Controls.Image), "imgWarning") as System.Windows.Controls.Image;
                    System.Windows.Controls.Canvas cvsError = GetDescendantByType(lvItem, typeof(System.Windows.Controls.Canvas), "cvsError") as System.Windows.Controls.Canvas;
                    ReportTagProblem(Pairs[previouslySelectedIndex].SourceSegment.TokenizedString, Pairs[previouslySelectedIndex].TargetSegment.TokenizedString, warning, cvsError);
                    return ValidateTU(previouslySelectedIndex);
                }
            }
            return true;
        }

        private void tbTargetFilter_KeyDown(object sender, KeyEventArgs e)
        {
            // Return applies the filter. FilterView ignores its event arguments, so passing null
            // is enough.
            if (e.Key == Key.Return)
            {
                FilterView(sender, null);
            }
        }

        /// <summary>
        /// Runs when a row's warning image loads. It recomputes that pair's warning and Accepted
        /// flag, and shows the stored errors again if the pair's unit is in segmentErrors. Any
        /// exception, such as a non-numeric TUID, is ignored.
        /// </summary>
        private void imgWarning_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
				System.Windows.Controls.Image img = sender as System.Windows.Controls.Image;
				SourceTargetPair pair = img.DataContext as SourceTargetPair;

				Canvas errorCanvas = GetDescendantByType(img.Parent as Grid, typeof(Canvas), "cvsError") as Canvas;
                ReportTagProblem(pair.SourceSegment.TokenizedString, pair.TargetSegment.TokenizedString, img, errorCanvas);
                SetAcceptedVisibility(pair.TargetSegment);
                if (segmentErrors.ContainsKey(int.Parse(pair.TargetSegment.TUID)))
                {
                    SetErrorVisibility(segmentErrors[int.Parse(pair.TargetSegment.TUID)], Visibility.Visible);
                }
            }
            catch
            { }
        }

        // Clean up...
        public override void Dispose()
        {
            // lvSegments is set to null before the base class is disposed.
            lvSegments = null;
            base.Dispose();
        }
    }
}
