using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.LingoControlsKit;
using TELTATRO.LingoTranslationMemoryInterfaceKit;
using TELTATRO.SpellCheckKit;
using TELTATRO.LingoProjectKit;
using TELTATRO.TextUtilitiesKit;
using TELTATRO.XliffKit;

using Application = System.Windows.Application;
using Keyboard = System.Windows.Input.Keyboard;
using Point = System.Windows.Point;
using TreeView = System.Windows.Controls.TreeView;
using TranslationUnit = TELTATRO.LingoTranslationMemoryInterfaceKit.TranslationUnit;
using TELTATRO.XmlKit;

namespace TELTATRO.LingoEditorKit
{
    public abstract partial class BaseLingoGVPaneView : UserControl, IDisposable
    {
        #region Event Handlers
        /// <summary>
        /// Allows the caller to register for this event
        /// </summary>
        protected event TokenizedStringChangeHandler SourceTokenizedStringChange;
        /// <summary>
        /// Allows the caller to register for this event
        /// </summary>
        protected event TokenizedStringChangeHandler TargetTokenizedStringChange;
        /// <summary>
        /// Allows the caller to register for this event
        /// </summary>
        protected event SelectionChangedHandler SourceTargetSelectionChanged;
        #endregion
        protected readonly System.Windows.Media.SolidColorBrush activeBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(178,34,34));
        #region Private Data Members
        private ListView mSegments;
        private IResponder mResponder;

        //the index of the segment on which the cursor focus was brought to the last chunk of scrollable list
        protected int previouslySelectedIndex = 0;
        //this variable stores the border color that needs to be returned when focus is lost from segment pane
        protected Brush inactiveBrush;
        protected Thickness inactiveThickness;

        private bool mCanSpellCheck;
        protected TokenizedTextBox findBox = new TokenizedTextBox();
        /// <summary>
        /// True while that column of the current find row still has to be loaded into the search
        /// box.
        /// </summary>
        private bool mFindSource = true;
        private bool mFindTarget = true;
        /// <summary>
        /// Lower bound of the wrap-around pass in Find; BindTUs resets it to 0.
        /// </summary>
        private int mFindIndex;
        //a find all operation waits until after find all is done
        private int mDisableOps;

        private string mSourceLanguage;
        private string mTargetLanguage;
        private bool mLoading;
        protected MTObservableCollection<SourceTargetPair> pairs;
        protected MTObservableCollection<TranslationUnit> translationUnits;
        private BitmapSource mAcceptedImage;
        private BitmapSource mErrorImage;
        private BitmapSource mWarningImage;

        /// <summary>
        /// Extra filter applied to a name and type match in GetDescendantByType.
        /// </summary>
        public delegate bool PropertyLookup(FrameworkElement fe);
        #endregion

        #region Properties
        public abstract void RunSetOperation(int index,string property,object updated,LingoEditor edit);

        /// <summary>
        /// The source language of the view (empty if no input file)
        /// </summary>
        public string SourceLanguage
        {
            get { return mSourceLanguage; }
            protected set 
            { 
                mSourceLanguage = value;
                LanguageChanged();
            }
        }
        /// <summary>
        /// The target language of the view (empty if no Target Segments in the input)
        /// </summary>
        public string TargetLanguage
        {
            get { return mTargetLanguage; }
            protected set
            {
                mTargetLanguage = value;
                LanguageChanged();
            }
        }

        /// <summary>
        /// Called when the source or target language changes: views adapt to the languages here.
        /// </summary>
        protected virtual void LanguageChanged()
        {
        }

        public bool CanSpellCheck
        {
            get
            {
                return this.mCanSpellCheck;
            }
            set
            {
                this.mCanSpellCheck = value;
                this.RaisePropertyChanged("CanSpellCheck");
            }
        }


        /// <summary>
        /// The responder chain object used for dispatching AppKit commands
        /// </summary>
        public IResponder Responder
        {
            // Resolved on first read and cached; a null result is looked up again on the next
            // read.
            get
            {
                if (mResponder != null)
                    return mResponder;
                else
                {
                    mResponder = CommandRouter.FindResponder();
                    return mResponder;
                }
            }
        }

        /// <summary>
        /// The Pairs that will be displayed in the grid. 
        /// </summary>
        public MTObservableCollection<SourceTargetPair> Pairs
        {
            get { return this.pairs; }
            // The old collection is detached before the swap so its changes no longer renumber
            // pairs. Assigning the same instance raises nothing.
            set
            {
                if (this.pairs == value) return;
                if (this.pairs != null)
                    this.pairs.CollectionChanged -= this.PairsOnCollectionChanged;
                this.pairs = value;
                this.RaisePropertyChanged("Pairs");
                if (this.pairs != null)
                    this.pairs.CollectionChanged += this.PairsOnCollectionChanged;
            }
        }

        /// <summary>
        /// The Translation Units that will be displayed in the grid.
        /// </summary>
        public MTObservableCollection<TranslationUnit> TranslationUnits
        {
            get { return this.translationUnits; }
            set
            {
                this.translationUnits = value;
                this.RaisePropertyChanged("TranslationUnits");
            }
        }
        /// <summary>
        /// The index of the currently selected row. Equal to the highest indexed row when multi-select
        /// </summary>
        public virtual int FirstSelectedRowIndex
        {
            get 
            {
                // With one row selected, returns its SegNumber - 1. With several, returns the row
                // holding SourceSegmentEditor, or the selected item when there is no editor.
                // Returns -1 when nothing is selected or the editor's row holds no pair.
                if (mSegments.SelectedItems.Count == 1)
                {
                    if (mSegments.SelectedItem != null && Pairs != null)
                        return ((SourceTargetPair)mSegments.SelectedItem).SegNumber - 1; //segments are stored 1-based whereas the row index stored 0-based
                }
                else if (mSegments.SelectedItems.Count > 1)
                {
                    if (SourceSegmentEditor != null)
                    {
                        ListViewItem lei = Extensions_DependencyObject.FindAncestor<ListViewItem>(SourceSegmentEditor);
                        if (lei.DataContext is SourceTargetPair)
                            return ((SourceTargetPair)lei.DataContext).SegNumber - 1; //segments are stored 1-based whereas the row index stored 0-based
                    }
                    else
                        return ((SourceTargetPair)mSegments.SelectedItem).SegNumber - 1; //segments are stored 1-based whereas the row index stored 0-based
                }
                return -1;
            }
        }
        public System.Collections.IList SelectedRows { get { return mSegments.SelectedItems; } }
        public int ColumnCount { get { return ((GridView)mSegments.View).Columns.Count; } }
        public int RowCount { get { return mSegments.Items.Count; } }

        public int PrevFindIndex
        {
            get;
            protected set;
        }

        public int DisableOps
        {
            get { return this.mDisableOps; }
            set { this.mDisableOps = value; }
        }

        /// <summary>
        /// The TokenizedTextBoxView object for the source pane
        /// </summary>
        public TokenizedTextBoxView SourceSegmentEditor { get; protected set; }

        /// <summary>
        /// The TokenizedTextBoxView object for the target pane
        /// </summary>
        public TokenizedTextBoxView TargetSegmentEditor { get; protected set; }

        private string mIgnoredWordsList;
        /// <summary>
        /// String that represents all words that are currently being ignored by the spellchecker
        /// </summary>
        public string IgnoredWordsList 
        {
            get 
            {
                return mIgnoredWordsList;
            }
            // Loaded into the dictionary that is current at the time; assigning IgnoredWords later
            // does not reload this string.
            set
            {
                mIgnoredWordsList = value;
                mIgnoredWords.Load(mIgnoredWordsList);
            }
        }


        private IgnoredWordsDictionary mIgnoredWords;
        /// <summary>
        /// List of all words that are currently being ignored by the spellchecker
        /// </summary>
        public IgnoredWordsDictionary IgnoredWords
        {
            get
            {
                return mIgnoredWords;
            }
            set
            {
                mIgnoredWords = value;
                this.RaisePropertyChanged("IgnoredWords");
            }
        }


        /// <summary>
        /// The image used to denote that a segment has been accepted
        /// </summary>
        public BitmapSource AcceptedImage
        {
            get
            {
                // Built on first read and cached for the life of the view. The error and warning
                // images follow the same rule.
                if (mAcceptedImage == null)
                {
                    var icon = (System.Drawing.Bitmap)ApplicationResources.Shared.ExternalImageManager.GetTransparentImage(new Url("resources:Images/CheckMarkSmall.bmp"));
                    mAcceptedImage = Imaging.CreateBitmapSourceFromHBitmap(
                                icon.GetHbitmap(),
                                IntPtr.Zero,
                                Int32Rect.Empty,
                                BitmapSizeOptions.FromEmptyOptions());
                }
                return mAcceptedImage;
            }
        }
        /// <summary>
        /// The image used to denote that a segment has an error
        /// </summary>
        public BitmapSource ErrorImage
        {
            get
            {
                if (mErrorImage == null)
                {
                    var icon = (System.Drawing.Bitmap)ApplicationResources.Shared.ExternalImageManager.GetTransparentImage(new Url("resources:Images/error.png"));
                    mErrorImage = Imaging.CreateBitmapSourceFromHBitmap(
                                icon.GetHbitmap(),
                                IntPtr.Zero,
                                Int32Rect.Empty,
                                BitmapSizeOptions.FromEmptyOptions());
                }
                return mErrorImage;
            }
        }
        /// <summary>
        /// The image used to denote that a segment has a warning
        /// </summary>
        public BitmapSource WarningImage
        {
            get
            {
                if (mWarningImage == null)
                {
                    var icon = (System.Drawing.Bitmap)ApplicationResources.Shared.ExternalImageManager.GetTransparentImage(new Url("resources:Images/warning.png"));
                    mWarningImage = Imaging.CreateBitmapSourceFromHBitmap(
                                icon.GetHbitmap(),
                                IntPtr.Zero,
                                Int32Rect.Empty,
                                BitmapSizeOptions.FromEmptyOptions());
                }
                return mWarningImage;
            }
        }

        private TokenizedTextBoxView mSelectedSegmentControl;

        public TokenizedTextBoxView SelectedSegmentControl
        {
            get { return this.mSelectedSegmentControl; }
            private set 
            { 
                this.mSelectedSegmentControl = value;
                this.ReloadStyles = true;
            }
        }

        private bool mNoUI;
        public bool NoUI
        {
            get { return this.mNoUI; }
            set { this.mNoUI = value; }
        }

        private bool mReloadStyles;
        public bool ReloadStyles
        {
            get { return mReloadStyles; }
            set { mReloadStyles = value; }
        }

        public virtual bool HasErrors
        {
            get { return false; }
        }

        public virtual bool HasWarnings
        {
            get { return false; }
        }

        #endregion
        #region Functions

        protected BaseLingoGVPaneView()
            : this(null, null, null)
        {
        }


        /// <summary>
        /// The handlers are assigned, replacing any earlier subscribers. PrevFindIndex -1 means
        /// there is no previous hit, so the first Find starts at mFindIndex.
        /// </summary>
        protected BaseLingoGVPaneView(TokenizedStringChangeHandler sourceHandler, TokenizedStringChangeHandler targetHandler, SelectionChangedHandler sourceTargetSelectionChanged)
        {
            this.mIgnoredWords = new IgnoredWordsDictionary();
            this.SourceTokenizedStringChange = sourceHandler;
            this.TargetTokenizedStringChange = targetHandler;
            this.SourceTargetSelectionChanged = sourceTargetSelectionChanged;
            this.PrevFindIndex = -1;
        }

        /// <summary>
        /// Get a tokenized texbox inside a frameworkelement using the name and a specified lookup option
        /// </summary>
        /// <param name="element"></param>
        /// <param name="type"></param>
        /// <param name="name"></param>
        /// <param name="propertyLookup"></param>
        /// <returns></returns>
        public static Visual GetDescendantByType(Visual element,Type type,string name,PropertyLookup propertyLookup = null)
        {
            if (element == null)
                return null;
            if (element.GetType() == type)
            {
                FrameworkElement fe = element as FrameworkElement;
                if (fe != null && fe.Name == name)
                    if (null == propertyLookup || propertyLookup(fe))
                        return fe;
            }
            Visual foundElement = null;
            // Applying the template first puts templated children into the visual tree so they can
            // be walked.
            if (element is FrameworkElement)
            {
                (element as FrameworkElement).ApplyTemplate();
            }

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                Visual visual = VisualTreeHelper.GetChild(element, i) as Visual;
                foundElement = GetDescendantByType(visual,type,name,propertyLookup);
                if (null != foundElement)
                    break;
            }
            return foundElement;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Must be called before the members that use mSegments, none of which check it for null.
        /// </summary>
        protected void SetListView(ListView lvSeg)
        {
            mSegments = lvSeg;
        }

        public virtual void SelectAll() { mSegments.SelectAll(); }
        public virtual void UpdateTableLayout() { mSegments.UpdateLayout(); }
        public virtual bool ValidateCurSegmentPair() { return true; }
        #endregion

        /// <summary>
        /// Moves to the next row, wrapping from the last row to 0. With nextAccepted, accepted rows
        /// are skipped; the search wraps again when the last row is accepted, and stops if it comes
        /// back to the current row. Example: with 5 rows, row 1 selected and rows 2 and 3 accepted,
        /// row 4 is selected. Without pairs, the index simply advances by one with no wrapping.
        /// </summary>
        public void MoveSelectedIndexForward(bool nextAccepted)
        {
            if ((Pairs != null) && (Pairs.Count > 0))
            {
                int nextSegmentIndex = (this.mSegments.SelectedIndex + 1 < this.Pairs.Count) ? this.mSegments.SelectedIndex + 1 : 0;
                while (nextSegmentIndex + 1 < this.pairs.Count
                           && (this.Pairs[nextSegmentIndex].TargetSegment.Status == SegmentStatus.Accepted && (nextAccepted && nextSegmentIndex != this.mSegments.SelectedIndex)))
                {
                    nextSegmentIndex++;
                    if (this.Pairs[nextSegmentIndex].TargetSegment.Status == SegmentStatus.Accepted && nextSegmentIndex + 1 == this.pairs.Count && nextSegmentIndex != this.mSegments.SelectedIndex)
                    { nextSegmentIndex = 0; }
                    if (nextSegmentIndex == this.mSegments.SelectedIndex)
                    { break; }
                }
                this.SetSelectedItem(nextSegmentIndex);
            }
            else
                SetSelectedItem(mSegments.SelectedIndex + 1);
        }

        /// <summary>
        /// Mirror of MoveSelectedIndexForward: moves to the previous row, wrapping from 0 to the
        /// last row, with the same skipping rules. Without pairs, the index simply decreases by
        /// one.
        /// </summary>
        public void MoveSelectedIndexBackward(bool nextAccepted)
        {
            if ((Pairs != null) && (Pairs.Count > 0))
            {
                int prevSegmentIndex = (this.mSegments.SelectedIndex - 1 >= 0) ? this.mSegments.SelectedIndex - 1 : this.Pairs.Count - 1;
                while (prevSegmentIndex - 1 >= 0
                           && (this.Pairs[prevSegmentIndex].TargetSegment.Status == SegmentStatus.Accepted && (nextAccepted && prevSegmentIndex != this.mSegments.SelectedIndex)))
                {
                    prevSegmentIndex--;

                    if (this.Pairs[prevSegmentIndex].TargetSegment.Status == SegmentStatus.Accepted && prevSegmentIndex == 0 && prevSegmentIndex != this.mSegments.SelectedIndex)
                    { prevSegmentIndex = this.Pairs.Count - 1; }
                    if (prevSegmentIndex == this.mSegments.SelectedIndex)
                    { break; }
                }
                this.SetSelectedItem(prevSegmentIndex);
            }
            else
                SetSelectedItem(mSegments.SelectedIndex - 1);

        }

        /// <summary>
        /// Provides a PropertyChanged event and
        /// a protected RaisePropertyChanged function to raise it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string p)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(p));
        }
        #region Private Methods
        /// <summary>
        /// Expects five columns: number, source, target, comment and status. The bind methods also
        /// call this with null arguments. Pairs must be non-null. Nothing is resized when there are
        /// no pairs or the pane is shorter than 100.
        /// </summary>
        protected virtual void mSegments_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (this.Pairs.Count < 1 || this.ActualHeight < 100)
                return;

            GridView gridView = (this.mSegments.View as GridView);

            //the width should allow prepreview pair index number
            double segNumColWidth = 15 + 6 * this.Pairs.Count.ToString(CultureInfo.InvariantCulture).Length;
            double statusColWidth = 40;
            double commentColWidth = 37;
            //get the available width for to the source and target columns
            double remainingWidth = mSegments.ActualWidth - SystemParameters.VerticalScrollBarWidth - (segNumColWidth + commentColWidth + statusColWidth);

            double srcWidth, tgtWidth; 

            {
                double ZoomSourceRatio = 0.5;
                srcWidth = (remainingWidth) * ZoomSourceRatio;
                tgtWidth = (remainingWidth) * (1.0 - ZoomSourceRatio);

            }

            gridView.Columns[0].Width = segNumColWidth;
            // When the pane is too narrow for the fixed columns, the source and target widths are
            // left unchanged.
            if (remainingWidth > 0)
            {
                gridView.Columns[1].Width = srcWidth;
                gridView.Columns[2].Width = tgtWidth;
            }
            gridView.Columns[3].Width = commentColWidth;
            gridView.Columns[4].Width = statusColWidth;

        }
        #endregion

        #region Methods
        /// <summary>
        /// Let the caller bind SourceTargetPairs to this component
        /// </summary>
        /// <param name="pears">a collection of segment (source/target) pairs</param>
        /// <param name="sourceLanguage">the language of the source segments</param>
        /// <param name="targetLanguage">the language of the target segments</param>
        /// <param name="sourceReadOnly">default is false (allow editing)</param>
        /// <param name="targetReadOnly">default is false (allow editing)</param>
        public void BindSegments(IEnumerable<SourceTargetPair> pears, string sourceLanguage,string targetLanguage, bool sourceReadOnly,bool targetReadOnly, bool canSpellCheck)
        {
            //ignore listview selection changed events when localizations are made
            try
            {
                // mLoading stops PairsOnCollectionChanged from renumbering the incoming pairs, and
                // the finally block clears it even if binding throws. Pairs must be non-null.
                this.mLoading = true;
                this.Pairs.Clear();
                this.Pairs.AddRange(pears);
                if (!NoUI)
                {
                    this.CanSpellCheck = canSpellCheck;
                    // Each language setter calls LanguageChanged, so it runs twice here.
                    this.SourceLanguage = sourceLanguage;
                    this.TargetLanguage = targetLanguage;
                    GridView mygrid = (this.mSegments.View as GridView);
                    mygrid.Columns[1].Header = XmlLanguageManager.Shared.GetFullName(this.SourceLanguage);
                    mygrid.Columns[2].Header = XmlLanguageManager.Shared.GetFullName(this.TargetLanguage);
                    this.mSegments_SizeChanged(null, null);
                }
            }
            finally
            { this.mLoading = false; }
        }

        public void BindTUs(List<TranslationUnit> tus)
        {
            //ignore listview selection changed events when localizations are made
            try
            {
                this.mLoading = true;
                // Find positions restart at row 0. The units are appended to the existing
                // collection, not replacing it.
                this.mFindIndex = 0;
                this.PrevFindIndex = 0;
                this.TranslationUnits.AddRange(tus);
                if (!NoUI)
                {
                    this.mSegments_SizeChanged(null, null);
                }
            }
            finally
            {
                this.mLoading = false;
            }
        }


        /// <summary>
        /// a dedicated comment even is associated with the segment pane, the other two panes allow editing.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Comment_Click(object sender, RoutedEventArgs e)
        {
            // The row is matched by reference to the clicked button's pair. The "comment"
            // notification is sent even when no row matches.
            ListViewItem lei = Extensions_DependencyObject.FindAncestor<ListViewItem>((Button)sender);
            for (int i = 0; i < mSegments.Items.Count; ++i)
            {
                if (mSegments.Items[i] == (SourceTargetPair)lei.DataContext)
                {
                    //first select the clicked one and the comment editor should show in the selection changed
                    SetSelectedItem(i);

                    break;

                }
            }
            if (this.SourceTargetSelectionChanged != null)
                this.SourceTargetSelectionChanged("comment");
           
        }

        public void SetSelectedItem(int index)
        {
            // Does nothing when NoUI is set. Otherwise selects the row, scrolls it into view and
            // moves keyboard focus to the target editor.
            if (!NoUI)
            {
                //first select the clicked one and the comment editor should show in the selection changed
                mSegments.SelectedIndex = index;
                mSegments.ScrollIntoView(mSegments.SelectedItem);
                if (TargetSegmentEditor != null)
                {
                    Keyboard.ClearFocus();
                    Keyboard.Focus(TargetSegmentEditor.TextBox);
                }
            }
        }

        /// <summary>
        /// Keeps SegNumber a 1-based sequence as rows are added or removed. On Add, only the first
        /// new item is used, and every other pair at or above its number moves up by one. Example:
        /// inserting a pair numbered 3 into 1..5 turns the old 3, 4 and 5 into 4, 5 and 6. On
        /// Remove, pairs above the highest removed number move down by one each. Example: removing
        /// 3 from 1..5 turns 4 and 5 into 3 and 4. Removals are renumbered even while loading.
        /// </summary>
        protected virtual void PairsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            if (notifyCollectionChangedEventArgs.Action == NotifyCollectionChangedAction.Add)
            {
                // During BindSegments the incoming pairs already carry their numbers, so they are
                // left as they are.
                if (!this.mLoading)
                {
                    var newp = notifyCollectionChangedEventArgs.NewItems[0] as SourceTargetPair;
                    var newPairs = this.Pairs.Except(new[] { newp }).Where(pair => pair.SegNumber >= newp.SegNumber);
                    foreach (var pair in newPairs)
                    {
                        pair.SegNumber += 1;
                    }
                }
            }
            else if (notifyCollectionChangedEventArgs.Action == NotifyCollectionChangedAction.Remove)
            {
                var lastIndex = notifyCollectionChangedEventArgs.OldItems.Cast<SourceTargetPair>().OrderByDescending(oldItem => oldItem.SegNumber).Select(oldItem => oldItem.SegNumber).First();
                var newPairs = this.Pairs.Where(pair => pair.SegNumber > lastIndex);
                foreach (var pair in newPairs)
                {
                    pair.SegNumber -= 1;
                }
            }
        }

        /// <summary>
        /// Clear the selection from the list view
        /// </summary>
        public void ClearSelection()
        {
            mSegments.SelectedIndex = -1;
        }

        //SEGMENT SELECTED
        protected virtual void mSegments_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            //create a wrapper for the container generator
            ItemContainerGenerator g = mSegments.ItemContainerGenerator;

            // Finds the editors of the selected row and makes them SourceSegmentEditor and
            // TargetSegmentEditor, moving the change handlers onto them. Nothing happens when no
            // row is selected.
            if (mSegments.SelectedIndex < 0)
                return;

            //get the lei via the datacontext
            ListViewItem lei = (ListViewItem)g.ContainerFromIndex(mSegments.SelectedIndex);

            // When the row has no generated container, the lookups return null editors.
            TokenizedTextBoxView edit = (GetDescendantByType(lei, typeof(TokenizedTextBoxView), "View", IsSourceFE) as TokenizedTextBoxView);
            TokenizedTextBoxView edit2 = (GetDescendantByType(lei, typeof(TokenizedTextBoxView), "View", IsTargetFE) as TokenizedTextBoxView);
            
            int i = 1;
            int curLeiNum = 0;
            //loop to find the container for the selected segment
            while (edit != null && edit2 != null && !edit.IsKeyboardFocusWithin && !edit2.IsKeyboardFocusWithin && mSegments.SelectedItems.Count > 1 && i <= mSegments.SelectedItems.Count)
            {
                // With several rows selected and neither editor focused, selected items are tried
                // from the last one backwards until a row with a focused editor is found.
                // curLeiNum keeps that item's position for previouslySelectedIndex below.
                lei = (ListViewItem)g.ContainerFromItem(mSegments.SelectedItems[mSegments.SelectedItems.Count - i]);
                curLeiNum = mSegments.SelectedItems.Count - i;
                //then find the editors (source and target)
                edit = (GetDescendantByType(lei, typeof(TokenizedTextBoxView), "View", IsSourceFE) as TokenizedTextBoxView);
                edit2 = (GetDescendantByType(lei, typeof(TokenizedTextBoxView), "View", IsTargetFE) as TokenizedTextBoxView);
                ++i;
            }
            //if we found the control then...
            if (this.SourceTokenizedStringChange != null && edit != null)
            {
                //remove and add (make sure we never double add)
                edit.TextBox.TokenizedStringChange -= this.SourceTokenizedStringChange;
                edit.TextBox.TokenizedStringChange += this.SourceTokenizedStringChange;
            }
            if (this.TargetTokenizedStringChange != null && edit2 != null)
            {
                //remove and add (make sure we never double add)
                edit2.TextBox.TokenizedStringChange -= this.TargetTokenizedStringChange;
                edit2.TextBox.TokenizedStringChange += this.TargetTokenizedStringChange;
            }
            // The editors being left have their highlighted range collapsed to its start.
            if (SourceSegmentEditor != null && SourceSegmentEditor != edit)
                SourceSegmentEditor.TextBox.Selection.Select(SourceSegmentEditor.TextBox.Selection.Start, SourceSegmentEditor.TextBox.Selection.Start);
            if (TargetSegmentEditor != null && TargetSegmentEditor != edit2)
                TargetSegmentEditor.TextBox.Selection.Select(TargetSegmentEditor.TextBox.Selection.Start, TargetSegmentEditor.TextBox.Selection.Start);
            SourceSegmentEditor = edit;
            TargetSegmentEditor = edit2;

            // The border of whichever editor lacks focus is captured as the inactive style. This
            // happens once for the life of the view, and the focus handler restores it when an
            // editor loses focus.
            if (inactiveBrush == null && SourceSegmentEditor != null)
            {
                inactiveBrush = TargetSegmentEditor.TextBox.IsKeyboardFocusWithin ? SourceSegmentEditor.TextBox.BorderBrush : TargetSegmentEditor.TextBox.BorderBrush;
                inactiveThickness = TargetSegmentEditor.TextBox.IsKeyboardFocusWithin ? SourceSegmentEditor.TextBox.BorderThickness : TargetSegmentEditor.TextBox.BorderThickness;

            }

            // Stored 0-based, so SegNumber or Index 7 gives 6. Without the multi-select loop,
            // curLeiNum 0 picks the first selected item.
            if (Pairs != null)
                previouslySelectedIndex = ((SourceTargetPair)mSegments.SelectedItems[curLeiNum]).SegNumber - 1;
            else
                previouslySelectedIndex = ((TranslationUnit)mSegments.SelectedItems[curLeiNum]).Index - 1;

            if (this.SourceTargetSelectionChanged != null)
                this.SourceTargetSelectionChanged(null);
        }
        #endregion

        /// <summary>
        /// Only receives elements already filtered to TokenizedTextBoxView by GetDescendantByType;
        /// any other element would throw.
        /// </summary>
        public static bool IsSourceFE(FrameworkElement fe)
        {
            return (fe as TokenizedTextBoxView).IsSource;
        }
        public static bool IsTargetFE(FrameworkElement fe)
        {
            return !(fe as TokenizedTextBoxView).IsSource;
        }

        /// <summary>
        /// Does nothing for an editor without a context menu. The border stays active while the
        /// editor's context menu is open or focused, so opening the menu does not revert it.
        /// </summary>
        protected void tbFocused_IsKeyboardFocusWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

            TokenizedTextBoxView tbView = (TokenizedTextBoxView)sender;
            if (tbView.TextBox.ContextMenu != null)
            {
                if (tbView.IsKeyboardFocusWithin || tbView.TextBox.ContextMenu.IsOpen || tbView.TextBox.ContextMenu.IsFocused)
                {

                    tbView.TextBox.BorderBrush = activeBrush;
                    tbView.TextBox.BorderThickness = new Thickness(1.1);
                    tbView.TextBox.Margin = new Thickness(-0.1);
                    //if keyboard key is pressed, keep selection otherwise remove other selections
                    bool shiftSelection = false;
                    // A plain focus, with no Ctrl or Shift held and the menu neither open nor
                    // loaded, makes this row the only selection. Ctrl keeps the existing
                    // selection; Shift also fills in the rows between.
                    if ((!Keyboard.IsKeyDown(Key.LeftCtrl)) && (!Keyboard.IsKeyDown(Key.RightCtrl))
                                                               && (!Keyboard.IsKeyDown(Key.LeftShift)) && (!Keyboard.IsKeyDown(Key.RightShift))
                                                               && (!tbView.TextBox.ContextMenu.IsOpen) && (!tbView.TextBox.ContextMenu.IsLoaded))
                        mSegments.SelectedItems.Clear();
                    else if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                        shiftSelection = true;

                    ListViewItem lei = Extensions_DependencyObject.FindAncestor<ListViewItem>(tbView);
                    lei.IsSelected = true;
                    if (shiftSelection)
                    {
                        // Rows from the SelectedValue row toward the last selected item are added,
                        // stepping one row at a time in that direction.
                        int i1 = mSegments.Items.IndexOf(mSegments.SelectedItems[mSegments.SelectedItems.Count - 1]);
                        int step = mSegments.Items.IndexOf(mSegments.SelectedValue) < mSegments.Items.IndexOf(mSegments.SelectedItems[mSegments.SelectedItems.Count - 1]) ? 1 : -1;
                        for (int i = mSegments.Items.IndexOf(mSegments.SelectedValue) + step; (i < i1 && step == 1) || (i >= i1 && step == -1); i = i + step)
                        {
                            mSegments.SelectedItems.Add(mSegments.Items[i]);
                        }
                    }
                    // Setting this also sets ReloadStyles.
                    SelectedSegmentControl = tbView;

                }
                else
                {
                    //When the segment losses focus, the border brush needs to become the original color
                    tbView.TextBox.BorderBrush = inactiveBrush;
                    tbView.TextBox.BorderThickness = inactiveThickness;
                    tbView.TextBox.Margin = new Thickness(0, 0, 0, 0);

                    // When focus moved to this control itself, the editor's row is deselected.
                    if (this.IsFocused)
                    {
                        ListViewItem lei2 = Extensions_DependencyObject.FindAncestor<ListViewItem>(tbView);
                        lei2.IsSelected = false;
                    }
                }
            }
        }

        #region IDisposable Members

        public virtual void Dispose()
        {
            mSegments = null;
            SourceTokenizedStringChange = null;
            TargetTokenizedStringChange = null;
            SourceTargetSelectionChanged = null;
        }

        #endregion

        #region Find and Replace

        public FindSelection Find(FindAndReplaceContext fc)
        {
            FindSelection retVal = Find(fc, findBox, true, null);
            return retVal;
        }
        /// <summary>
        /// Searches row by row for the next match, checking the source column before the target
        /// column. It starts at PrevFindIndex, or at mFindIndex when there is no previous hit. On a
        /// hit, PrevFindIndex becomes that row and the consumed column flag stays false, so the
        /// next call resumes inside the same text instead of reloading it. When no hit is found,
        /// PrevFindIndex is reset to -1 and null is returned.
        /// </summary>
        public FindSelection Find(FindAndReplaceContext fc, TokenizedTextBox searchbox,bool UIscroll,FindSelection prevFound)
        {
            //get length of the list
            int loopLength = (Pairs != null && this.Pairs.Count > 0) ? ((this.PrevFindIndex < this.mFindIndex) && this.PrevFindIndex >= 0 ? this.mFindIndex : this.Pairs.Count) : ((this.PrevFindIndex < mFindIndex) && this.PrevFindIndex >= 0 ? this.mFindIndex : this.TranslationUnits.Count);
            int startIndex =  (this.PrevFindIndex > -1 ? this.PrevFindIndex : this.mFindIndex ); 
            //selectedrange is really only used for the sources segment pane, so decide which pane key initialized.
            var tbSource = SourceSegmentEditor;
            bool presetSearchSource = tbSource != null ? tbSource.IsSource : false;
            for (int index = startIndex; index < loopLength; ++index)
            {
                // The source column is searched only while the target column of this row has not
                // been started, so after a target hit the resumed search skips the source.
                if (mFindTarget)
                {
                    bool sourceFindFlag = false;
                    // The source text is loaded only when a row is first entered. When resuming on
                    // the row of the previous hit, the box keeps its text so the search continues
                    // past the earlier match.
                    if (mFindSource || PrevFindIndex != index)
                    {
                        searchbox.TokenizedString = (Pairs != null && this.Pairs.Count > 0 ? Pairs[index].SourceSegment.TokenizedString : this.TranslationUnits[index][0].TokenizedString);
                        sourceFindFlag = true;
                        mFindSource = false;
                    }
                    // A non-scrolling search resumes at the end offset of prevFound (its last
                    // FromPath entry). A scrolling search passes null and lets the box continue
                    // from its own position.
                    TextPointer targetPointer = sourceFindFlag ? searchbox.Document.ContentStart : (UIscroll || prevFound == null ? null : searchbox.Document.ContentStart.GetPositionAtOffset(prevFound.NodeRange.FromPath[prevFound.NodeRange.FromPath.Count-1]));
                    searchbox.IsSource = presetSearchSource;
                    FindSelection foundInSource = searchbox.Find(fc, UIscroll, targetPointer);
                    if (foundInSource != null)
                    {
                        if (UIscroll)
                        {
                            foundInSource.ColumnName = "Source";
                            SetSelectedItem(index); //this line scrolls the view down if necessary
                            HighlightFindSelection(foundInSource);
                            this.PrevFindIndex = index;
                            return foundInSource;
                        }
                    }
                    if (foundInSource != null && !UIscroll)//this should make the loop never return the same instance of a FindSelection again.
                    {
                        this.PrevFindIndex = index;
                        return foundInSource;
                    }
                }

                //for the second iteration, handle Target
                bool bTargetFind = false;
                if (mFindTarget || PrevFindIndex != index)
                {
                    searchbox.TokenizedString = (Pairs != null && this.Pairs.Count > 0 ? Pairs[index].TargetSegment.TokenizedString : this.TranslationUnits[index][1].TokenizedString);
                    bTargetFind = true;
                    mFindTarget = false;
                }
                TextPointer targPointer = bTargetFind ? searchbox.Document.ContentStart : (UIscroll || prevFound == null ? null : searchbox.Document.ContentStart.GetPositionAtOffset(prevFound.NodeRange.FromPath[prevFound.NodeRange.FromPath.Count-1])); 
                searchbox.IsSource = false;
                FindSelection foundInTarget = searchbox.Find(fc, UIscroll, targPointer);
                if (foundInTarget != null)
                {
                    if (UIscroll)
                    {
                        SetSelectedItem(index); //this line scrolls the view down if necessary
                        foundInTarget.ColumnName = "Target";
                        HighlightFindSelection(foundInTarget);
                        this.PrevFindIndex = index;
                        return foundInTarget;
                    }
                }
                if (foundInTarget != null && !UIscroll)//this should make the loop never return the same instance of a FindSelection again.
                {
                    this.PrevFindIndex = index;
                    return foundInTarget;
                }
                // After the last row, the range is cut to mFindIndex and the index restarts at 0,
                // because the loop increment turns -1 into 0. Since loopLength then equals
                // mFindIndex, this happens at most once per call, and with mFindIndex 0 the loop
                // ends here.
                if (index == loopLength - 1 && loopLength != mFindIndex)
                {// reached the end of list, wrap around to the beggining.. as long as there are no selections (i.e. not equal this.mFindIndex)
                    loopLength = mFindIndex;
                    index = -1;
                }
                // Both columns are pending again for the next row.
                mFindSource = true; //reset
                mFindTarget = true;
            }
            PrevFindIndex = -1;
            // A fresh box, so the next search starts from an empty state.
            findBox = new TokenizedTextBox(); //reset findBox
            return null; // didn't find the Search String anywhere
        }
        /// <summary>
        /// Replaces matches in every row's source and target. With pairs, a column whose editor is
        /// read-only is skipped; translation units are always replaced. Returns the total of both
        /// columns.
        /// </summary>
        public int ReplaceAll(FindAndReplaceContext fc)
        {
            // Without a current editor, the read-only flags below cannot be read, so row 0 is
            // selected and the selection handler is run directly to pick up its editors.
            if (SourceSegmentEditor == null)
            { 
                SetSelectedItem(0);
                this.mSegments_SelectionChanged(null, null);
            }

            bool isSourceformReadonly = (SourceSegmentEditor != null) ? SourceSegmentEditor.IsReadOnly : false;
            bool isTargetformReadonly = (TargetSegmentEditor != null) ? TargetSegmentEditor.IsReadOnly : false;

            int stop = Pairs != null ? Pairs.Count : TranslationUnits.Count;
            int targetReplaceCount = 0; //total count of replacements
            int sourceReplaceCount = 0; //total count of replacements
            int repCount = 0; //total count of replacements
            findBox = new TokenizedTextBox();
            findBox.IsParsing = true;
            Editor editor = TELTATRO.AppKit.Application.Shared.PrimaryEditor.FindActiveEditor(); //dependency to editor
            // Each changed cell is written through RunSetOperation while this operation is open;
            // the operation is run once, after the loop.
            Operation mainOp = editor.StartOperation("Set Translation");

            // IsModifying stays true on both editors for the whole loop and is cleared before
            // mainOp runs.
            if (SourceSegmentEditor != null) SourceSegmentEditor.TextBox.IsModifying = true;
            if (TargetSegmentEditor != null) TargetSegmentEditor.TextBox.IsModifying = true;
            // Raised while replacing. It is set back to 0 at the end rather than decremented, so a
            // count raised elsewhere is cleared as well.
            ++this.DisableOps;


            for (int i = 0; i < stop; i++)
            {
                if (TranslationUnits != null || (Pairs.Count > 0 && !isSourceformReadonly))
                {
                    findBox.TokenizedString = (Pairs != null ? Pairs[i].SourceSegment.TokenizedString : this.TranslationUnits[i][0].TokenizedString);
                    findBox.IsParsing = true;
                    repCount = findBox.ReplaceAll(fc);

                    sourceReplaceCount = sourceReplaceCount + repCount;
                    // Only rows with at least one replacement get a set operation.
                    if (repCount > 0)
                        RunSetOperation(i, "Source", findBox.ParseParagraphGuts(), editor as LingoEditor);
                }
                if (TranslationUnits != null || (Pairs.Count > 0 && !isTargetformReadonly))
                {
                    findBox.TokenizedString = TokenizedString.Empty;
                    findBox.TokenizedString = (Pairs != null ? Pairs[i].TargetSegment.TokenizedString : this.TranslationUnits[i][1].TokenizedString);
                    findBox.IsParsing = true; //make sure not to call the UI/controller notification of change when modifying the contents of a registered Tokenized Text Box event!!
                    repCount = findBox.ReplaceAll(fc);
                    targetReplaceCount = targetReplaceCount + repCount;
                    if (repCount > 0)
                        RunSetOperation(i, "Translation", findBox.ParseParagraphGuts(),editor as LingoEditor);
                }

            }

            if (SourceSegmentEditor != null)
            {
                SourceSegmentEditor.TextBox.IsModifying = false;
            }
            if (TargetSegmentEditor != null)
            {
                TargetSegmentEditor.TextBox.IsModifying = false;
            }

                mainOp.Run();
          
                this.DisableOps = 0;

            return targetReplaceCount + sourceReplaceCount;
        }



        /// <summary>
        /// Collects every match into fc.ResultsPane. Find is called repeatedly without scrolling,
        /// and each hit is fed back as prevFound so the search resumes past it.
        /// </summary>
        public void FindAll(IUrl projectURL,FindAndReplaceContext fc)
        {
            TokenizedTextBox tbox = new TokenizedTextBox();
            FindSelection found = this.Find(fc, tbox, false, null);
            if (found == null)
                return; //nothing found

            FindSelection nextInst = found;
            do
            {
                nextInst.ColumnName = (mFindTarget)?"Source":"Target";//opposite because the ToggleFindSource preceded this call
                nextInst.Element = PrevFindIndex; //store the segment to be focused upon, upon calling the left mouse double click when viewing the View-> FindResultsPanelWindow

                FindInFileEntry entry = new FindInFileEntry(){Url = projectURL };
                // The context shown is up to ten offsets either side of the match, clamped to the
                // document. Example: a match at offsets 3..8 in a 20-offset document shows offsets
                // 0..18.
                int startPtr = Math.Max(0,nextInst.NodeRange.FromPath[0]-10);
                int endPtr = Math.Min(tbox.Document.ContentStart.GetOffsetToPosition(tbox.Document.ContentEnd),nextInst.NodeRange.FromPath[nextInst.NodeRange.FromPath.Count-1]+10);
                string msg = new TextRange(tbox.Document.ContentStart.GetPositionAtOffset(startPtr), tbox.Document.ContentStart.GetPositionAtOffset(endPtr)).Text;
                // PrevFindIndex 4 is shown as "<5>...".
                entry.FindContext = "<" + (PrevFindIndex + 1) + ">..." + msg + "...";  //for lingo purposes, start the segment count (pair count) at 1 as internal segment names are stored this way as well
                entry.FindSelection = nextInst;
                // let the FindResultsPane do its job
                fc.ResultsPane.BeginInvoke(new AddEntryInvoker(fc.ResultsPane.AddEntry), new object[] {entry });
                // The loop ends when Find returns null, or when it returns the first hit's range
                // again while mFindSource is true.
                nextInst = Find(fc, tbox, false, nextInst); //find the next instance, UI scroll is false, pass in the previous selection instance

            } while ((nextInst != null) && (nextInst.NodeRange.Equals(found.NodeRange) == false || mFindSource == false)); //continue until the search has wrapped around back to the original selection

        }
        #endregion
        public void HighlightFindSelection(FindSelection fs)
        {
            // The first and last FromPath entries are used as offsets from ContentStart for the
            // start and end of the match. The other column's selection is collapsed to its start
            // so only one column shows a highlight.
            if (fs.ColumnName == "Source")
            {
                if (SourceSegmentEditor == null)
                {
                    // When the editor has not been captured yet, it is looked up in the selected
                    // row's container.
                    ListViewItem lei = (ListViewItem)mSegments.ItemContainerGenerator.ContainerFromIndex(mSegments.SelectedIndex);
                    SourceSegmentEditor = GetDescendantByType(lei, typeof(TokenizedTextBoxView), "View", IsSourceFE) as TokenizedTextBoxView;
                }
                if (TargetSegmentEditor != null)
                    TargetSegmentEditor.TextBox.Selection.Select(TargetSegmentEditor.TextBox.CaretPosition.DocumentStart, TargetSegmentEditor.TextBox.CaretPosition.DocumentStart);

                if (SourceSegmentEditor != null)
                {
                    SourceSegmentEditor.TextBox.Selection.Select(
                        SourceSegmentEditor.TextBox.Document.ContentStart.GetPositionAtOffset(fs.NodeRange.FromPath[0]),
                        SourceSegmentEditor.TextBox.Document.ContentStart.GetPositionAtOffset(fs.NodeRange.FromPath[fs.NodeRange.FromPath.Count - 1]));
                }
            }
            else
            {
                if (TargetSegmentEditor == null)
                {
                    ListViewItem lei = (ListViewItem)mSegments.ItemContainerGenerator.ContainerFromIndex(mSegments.SelectedIndex);
                    TargetSegmentEditor = GetDescendantByType(lei, typeof(TokenizedTextBoxView), "View", IsTargetFE) as TokenizedTextBoxView;
                }
                //make sure to first set the target selection range (scroll down) before source selection range (sets focus on the source doc text box). otherwise only last word found is set on screen
                if (SourceSegmentEditor != null)
                    SourceSegmentEditor.TextBox.Selection.Select(SourceSegmentEditor.TextBox.CaretPosition.DocumentStart, SourceSegmentEditor.TextBox.CaretPosition.DocumentStart);
                if (TargetSegmentEditor != null)
                {
                    TargetSegmentEditor.TextBox.Selection.Select(TargetSegmentEditor.TextBox.Document.ContentStart.GetPositionAtOffset(fs.NodeRange.FromPath[0]),
                                                                    TargetSegmentEditor.TextBox.Document.ContentStart.GetPositionAtOffset(fs.NodeRange.FromPath[fs.NodeRange.FromPath.Count - 1]));
                    //sanitity check that selection text is uniform and of correct offsets
                    if (TargetSegmentEditor.TextBox.Selection.Text != fs.Phrase)
                    {//abandon found selection flag and search for it the old fashioned way (the streaming way)
                        // When the offsets do not select exactly fs.Phrase, the selection is
                        // collapsed and the box searches for the phrase itself.
                        TargetSegmentEditor.TextBox.Selection.Select(TargetSegmentEditor.TextBox.Selection.Start, TargetSegmentEditor.TextBox.Selection.Start);
                        TargetSegmentEditor.TextBox.Find(new FindAndReplaceContext(fs.Phrase, true));
                    }
                }
            }
        }

    }
}
