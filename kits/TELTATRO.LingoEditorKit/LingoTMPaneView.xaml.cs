namespace TELTATRO.LingoEditorKit
{
	using System;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Threading;
    using TELTATRO.AppKit;
	using TELTATRO.ControlsKit;
	using TELTATRO.CoreKit;
	using TELTATRO.LingoControlsKit;
	using TELTATRO.LingoProjectKit;
	using TELTATRO.LingoTranslationMemoryInterfaceKit;
	using TELTATRO.SpellCheckKit;
	using TELTATRO.TextUtilitiesKit;
	using TELTATRO.XmlKit;
	using TELTATRO.XmlTextKit;
	using Application = TELTATRO.AppKit.Application;

	/// <summary>
	/// Pane view that displays translation units in a grid with source and
	/// target language selection.
	/// </summary>
	public partial class LingoTMPaneView : BaseLingoGVPaneView, INotifyPropertyChanged
	{
		/// <summary>
		/// Gets or sets the number subtracted from the index of the segment
		/// displayed in the active segment window
		/// </summary>
		/// <remarks>
		/// This is used to display the correct segment number when there are
		/// more than one pane in a view.
		/// </remarks>
		public int Offset { get; set; }

		// INTERFACE
		//*****************************************************************************
		#region Interface

		/// <summary>
		/// Gets an available xml languages manager
		/// </summary>
		/// <value>An available xml languages manager</value>
		public XmlLanguageManager AvailableLanguages { get { return XmlLanguageManager.Shared; } }

		#endregion
		//*****************************************************************************

		/// <summary>
		/// The row index that represents the first selected segment
		/// </summary>
		/// <value>An index</value>
		public override int FirstSelectedRowIndex
		{
			get
			{
				if (lvTUs.SelectedItems.Count == 1)
				{
					if (lvTUs.SelectedItem != null && this.TranslationUnits != null)
					{
						// Index is 1-based and the pane's Offset is removed. For example, Index 12
						// with Offset 10 gives row 1.
						return ((TranslationUnit)lvTUs.SelectedItem).Index - 1 - this.Offset;
					}
				}
				else if ((this.lvTUs.SelectedItems.Count > 1) && this.SourceSegmentEditor != null)
				{
					// With several rows selected, the list's own SelectedIndex is returned without
					// the Offset adjustment.
					return this.lvTUs.SelectedIndex;
				}

				// With no selection this returns 0, not -1, so callers guarding against negative
				// indexes still act on row 0.
				return 0;
			}
		}

		private int prevSourceIndex;
		private int prevTargetIndex;

		/// <summary>
		/// The row index that represents the selected segment
		/// </summary>
		/// <value>An index</value>
		public int SelectedRowIndex
		{
			get
			{
				if (lvTUs.SelectedItems.Count == 1)
				{
					return lvTUs.SelectedIndex;
				}
				else if ((this.lvTUs.SelectedItems.Count > 1) && this.SourceSegmentEditor != null)
				{
					// With several rows selected, the row is the one holding the source segment
					// editor, not the first selected row.
					ListViewItem item = this.SourceSegmentEditor.FindAncestor<ListViewItem>();

					return this.translationUnits.IndexOf((TranslationUnit)item.DataContext);
				}

				return 0;
			}
		}

		/// <summary>
		/// Initializes a new instance of the LingoTMPaneView class
		/// </summary>
		public LingoTMPaneView()
			: this(null, null, null)
		{
		}

        /// <summary>
        /// Initializes a new instance of the LingoTMPaneView class
        /// </summary>
        /// <param name="sourceHandler">Source segment was changed with the event handler</param>
        /// <param name="targetHandler">Target segment was changed with the event handler</param>
        /// <param name="sourceTargetSelectionChanged">Source or target segments had selection changed</param>
        public LingoTMPaneView(TokenizedStringChangeHandler sourceHandler,
                               TokenizedStringChangeHandler targetHandler,
                               SelectionChangedHandler sourceTargetSelectionChanged)
            : base(
            sourceHandler,
            targetHandler,
            sourceTargetSelectionChanged)
		{
			this.TranslationUnits = new MTObservableCollection<TranslationUnit>();
			this.IgnoredWords = new IgnoredWordsDictionary();

			this.InitializeComponent();

			// The view is its own DataContext, so XAML bindings resolve against properties such as
			// AvailableLanguages and TranslationUnits.
			this.DataContext = this;

			this.lvTUs.SizeChanged += mSegments_SizeChanged;
			this.lvTUs.SelectionChanged += this.mSegments_SelectionChanged;

			this.previouslySelectedIndex = 0;
			this.Offset = 0;

            this.SetListView(lvTUs);
        }

        /// <summary>
        /// Sets the value and notifies the sentence that the value changed
        /// </summary>
        /// <param name="index">The index of the segment</param>
        /// <param name="property">The property that we are setting</param>
        /// <param name="updated">The new value</param>
        public override void RunSetOperation(int index, string property, object updated, LingoEditor edit)
        {
			// The change is recorded as an undoable operation first. With a null editor, no
			// operation is recorded and only the direct write below happens.
			if (edit != null)
			{
				DialogPropertyPath path = new DialogPropertyPath("row", index, "attribute", property);
				Operation operation = edit.StartOperation("Set " + property);
				PropertyBag bag = new PropertyBag();
				bag[path] = updated;
				PropertyChange pc = new PropertyChange(edit, bag);
				operation.AddChange(pc);
				operation.TryRunWithUI();
			}
                
            // While DisableOps is nonzero, only the operation is started and the unit is not
            // written here.
            if (this.DisableOps != 0)
            {
                return;
            }

            // Cell 0 holds the source and cell 1 the translation. Any other property name changes
            // nothing here.
            switch (property)
            {
                case "Source":
                    this.TranslationUnits[index][0].TokenizedString =
                        (ITokenizedString)updated;
                    break;
                case "Translation":
                    this.TranslationUnits[index][1].TokenizedString =
                        (ITokenizedString)updated;
                    break;
                default:
                    break;
            }
        }

		#region Events

		/// <summary>
		/// Handler for the size changed event that fires when the size 
		/// of the listview changes
		/// Resize columns relative to the listview in size before
		/// </summary>
		/// <param name="sender">The object calling the event</param>
		/// <param name="e">Additional event arguments</param>
		protected override void mSegments_SizeChanged(
			object sender, 
			SizeChangedEventArgs e)
		{
			// With no units, the column widths are left as they are.
			if (this.translationUnits.Count > 0)
			{
				GridView gridView = this.lvTUs.View as GridView;

				// Row Number Column, 6 px for each character
				double rowCol = 15 + 6 * (TranslationUnits.Count.ToString().Length);

				// Initial presets for other rows
				double sourceLangCol = 85;
				double targetLangCol = 85;

				// Percentages the rest of source and target should parcel
				double sourceTargetSplit = .5075; 
				double targetRestSplit = .5075;

				/** Window size adjustments **/
				double remainingWindowSpace = 
					(this.lvTUs.ActualWidth
					- SystemParameters.VerticalScrollBarWidth
					- (rowCol + sourceLangCol + targetLangCol));

				// When the fixed columns and scroll bar fill the list, no width is changed.
				if (remainingWindowSpace > 0)
				{
					// Row number column
					gridView.Columns[0].Width = rowCol;

					// Source Lang
					gridView.Columns[1].Width = sourceLangCol;

					gridView.Columns[2].Width = 
						(remainingWindowSpace) * targetRestSplit;

					// Target Lang
					gridView.Columns[3].Width = targetLangCol;

					gridView.Columns[4].Width =
						(remainingWindowSpace) * sourceTargetSplit;
				}
			}
		}

		/// <summary>
		/// Handler for the selection changed event that fires when a 
		/// selection happens in the listview
		/// </summary>
		/// <param name="sender">The object calling the event</param>
		/// <param name="e">Additional event arguments</param>
		protected override void mSegments_SelectionChanged(
			object sender, 
			SelectionChangedEventArgs e)
		{
            base.mSegments_SelectionChanged(sender, e);

			// adjust the stored index by the offset of this pane
			this.previouslySelectedIndex -= this.Offset;
        }
        private void cbSourceLanguage_SelectionChanged(object sender,
                                                       SelectionChangedEventArgs e)
        {
            // A combo box's first selection (items added, none removed) is ignored. Only a switch
            // from one language to another is handled.
            if (e.AddedItems.Count == e.RemovedItems.Count)
            {
                ListViewItem item = ((ComboBox)sender).FindAncestor<ListViewItem>();

                // If the edited row is not part of a multiple selection, the selection collapses
                // to that row. The change then applies to it alone rather than to every selected
                // row.
                if (lvTUs.SelectedItems.Count == 1 || !lvTUs.SelectedItems.Contains(item.DataContext))
                {
                    lvTUs.SelectedItems.Clear();
                    item.IsSelected = true;
                }

                for (int i = 0; i < lvTUs.SelectedItems.Count; ++i)
                {
                    // One handler serves both language combo boxes, and the sender's name picks
                    // the branch.
                    if (((ComboBox)sender).Name == "cbSourceLanguage")
                    {
                        Editor edit = Application.Shared.PrimaryEditor.FindActiveEditor();

                        if (((TranslationUnit)lvTUs.SelectedItems[i]).SourceLanguage != ((((ComboBox)sender).SelectedValue) as XmlLanguage).Code)
                        {
                            if (edit != null)
                            {
                                // Modified rises only when the chosen code differs from the unit's
                                // current source language.
                                edit.Modified++;
                            }
                            ((TranslationUnit)lvTUs.SelectedItems[i]).SourceLanguage = ((((ComboBox)sender).SelectedValue) as XmlLanguage).Code;
                            ((TranslationUnit)lvTUs.SelectedItems[i])[0].DisplayLanguage = ((((ComboBox)sender).SelectedValue) as XmlLanguage);
                        }

                        Editor edit2 = Application.Shared.PrimaryEditor.FindActiveEditor();

                        if (edit2 != null)
                        {
                             edit2.UpdateUI();
                        }

                        Application.Shared.PrimaryEditor.UpdateUI();
                    }
                    else
                    {
                        Editor edit = Application.Shared.PrimaryEditor.FindActiveEditor();

                        // The target branch compares against the last stored combo index instead
                        // of the unit's language.
                        if (this.prevTargetIndex != ((ComboBox)sender).SelectedIndex)
                        {
                            edit.Modified++;
                        }

                        this.prevTargetIndex = ((ComboBox)sender).SelectedIndex;

                        edit.Update();

                        Application.Shared.PrimaryEditor.UpdateUI();
                    }
                }
            }
        }

        public override void Dispose()
        {
            this.lvTUs = null;
        }
		#endregion
	}
}
