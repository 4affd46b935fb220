/*
 * Shows the concepts of a termbase in a data grid with one column per language. For the selected
 * concept, an editor panel shows the concept-wide fields plus one tab per language holding
 * per-term controls. Edits go straight into the Concept, Term, Definition and related entity
 * objects of the data context, either when keys are released or when combo box selections change.
 * Grid deletions mark concepts as deleted there. The grid is rebuilt from a fresh
 * DataTableWithConcept on each refresh. Its selection drives TermDatagrid_SelectionChanged, which
 * unhooks the editor handlers from the old item, finds the TermbaseItem for the new concept,
 * reloads the panel and hooks the handlers again. CurrentItem, TermbaseItems and the remembered
 * concept, language and phrase are shared by these paths, and the remembered values must be set
 * before the grid selection changes so the reload picks the right concept, tab and phrase.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Objects;

using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.LingoTermbaseKit;
using TELTATRO.LingoTermbaseKit.GeneratedDatabaseModel;
using TELTATRO.XmlKit;
using System.Windows.Controls.Primitives;

namespace TELTATRO.LingoTermbaseKit
{
	/// Interaction logic for LingoTermbaseTermDisplay.xaml
	public partial class LingoTermbaseTermDisplay : UserControl
	{
		/// <summary>
		/// Set only while RefillDataGrid swaps the grid's ItemsSource, so
		/// TermDatagrid_SelectionChanged ignores the selection events raised by the rebinding
		/// itself; the callers choose a row afterwards.
		/// </summary>
		private bool isUpdatingItemSource = false;		
		
		public ITermbaseAdminController TermbaseAdminController { get; set; }
		public System.Xml.XmlNode EntryNode { get; set; }
		
		public ITermbase Termbase { get; set; }
		
		/// <summary>
		/// Yields the data context only when Termbase is the concrete Termbase class; for a null
		/// Termbase or any other ITermbase implementation it returns null.
		/// </summary>
		public LingoTermbaseDataContextLite TermbaseDataContext
		{
			get 
			{ 
				if ( Termbase as Termbase != null)
				{
					return (Termbase as Termbase).TermbaseDataContext;
				}
				return null; 
			}
		}
		
		/// <summary>
		/// Concepts shown by UpdateDataGridFiltered; it starts as every concept of the data context
		/// and is replaced by OnApplyFilterTriggered and OnClearFilterButtonClick.
		/// </summary>
		public List<Concept> FilteredConcepts { get; set; }
		
		/// <summary>
		/// View over TermbaseItem summaries of every concept in the data context; UpdateDataGrid
		/// rebuilds it from all concepts even when the grid shows a filtered subset, so lookups by
		/// concept can still find any concept.
		/// </summary>
		public ICollectionView TermbaseItems { get; protected set; }
		/// <summary>
		/// Item whose concept is loaded into the editor panel; every edit handler writes into
		/// CurrentItem.Concept or its terms, so it must be non-null while the panel is editable.
		/// </summary>
		public TermbaseItem CurrentItem { get; set; }
		/// <summary>
		/// Backing table of the grid; each row is a DataRowWithConcept carrying its concept, so
		/// grid index i maps back to TermDataTable.Rows[i].Concept as long as the view keeps table
		/// order.
		/// </summary>
		public DataTableWithConcept TermDataTable { get; set; }

		public Editor BaseEditor { get; set; }
		
		/// <summary>
		/// Concept to select after the next grid refresh; while it is non-null,
		/// TermDatagrid_SelectionChanged loads this concept instead of the row the grid reports.
		/// </summary>
		private Concept memConcept = null;
		/// <summary>
		/// Language name and phrase remembered with it; after a load they choose the tab whose
		/// Header is this name and the phrase inside that tab.
		/// </summary>
		private string memLanguage = null;
		private string memPhrase = null;
		
		/// <summary>
		/// Header of the trailing tab that opens the add-language dialog when selected;
		/// mTabControl_SelectionChanged compares headers to it by value.
		/// </summary>
		private string TabAddHeader { get { return "+"; } }
		/// <summary>
		/// Last language tab chosen, restored when the add-language dialog is cancelled or names a
		/// language that already has a tab.
		/// </summary>
		private TabItem PreviouslySelectedTab { get; set; }	

		/// <summary>
		/// Order matters: the grid is filled only after InitializeComponent has created
		/// TermDataGrid, and the SelectionChanged handler is attached after that first fill, so the
		/// first row's editor load is done by hand below. With a null tb nothing is filled,
		/// CurrentItem stays null and LoadCurrentItemToTermbaseEditor only clears the tabs.
		/// </summary>
		public LingoTermbaseTermDisplay(ITermbase tb)
		{
			DataContext = this;
			
			if (tb != null)
			{
				Termbase = tb;
				TermbaseItems = CollectionViewSource.GetDefaultView(this.Summarize(Termbase.Concepts));
			}
			
			InitializeComponent();
			if (Termbase != null)
			{
				UpdateDataGrid(Termbase.Concepts);
			}
			TermDataGrid.SelectionChanged += new SelectionChangedEventHandler (TermDatagrid_SelectionChanged);
			
			// With no selected row the cast yields null, CurrentItem becomes null and the load
			// below just clears the tab control.
			CurrentItem = SelectedItemInTermbaseItems(TermDataGrid.SelectedItem as DataRowView);
			LoadCurrentItemToTermbaseEditor(CurrentItem);

			if (Termbase != null)
			{
				// The part-of-speech list is filled once per control, sorted by Code and showing
				// Name after a blank first entry; the per-term lists are refilled each time a tab
				// is built.
				InitComboBoxItem(mPartOfSpeechComboBox, TermbaseDataContext.PartOfSpeeches,
				                 context => context.Code, context => context.Name);
				
				FilteredConcepts = TermbaseDataContext.Concepts.ToList();
			}
			imgApplyFilter.Source = new BitmapImage(new TELTATRO.CoreKit.Url("resources:/Images/Buttons/BeginSearch.png").ToSystemUri());
			imgClearFilter.Source = new BitmapImage(new TELTATRO.CoreKit.Url("resources:/Images/Buttons/ClearSearch.png").ToSystemUri());
		}

		/// <summary>
		/// Rebuilds the grid from every concept of the data context, ignoring FilteredConcepts;
		/// which row ends up selected is left to the grid.
		/// </summary>
		public void UpdateDataGridUnFiltered()
		{
            if (Termbase != null)
            {
				UpdateDataGrid(TermbaseDataContext.Concepts.ToList<Concept>());
            }
		}
		
		/// <summary>
		/// Rebuilds the grid from FilteredConcepts, so the current search filter stays in effect.
		/// </summary>
		public void UpdateDataGridFiltered() 
		{
            if (Termbase != null)
            {
                UpdateDataGrid(FilteredConcepts);
            }
        }
        /// <summary>
        /// Clearing the selection before choosing index 0 makes the assignment a real selection
        /// change, so TermDatagrid_SelectionChanged loads the first row; an empty grid is left with
        /// nothing selected.
        /// </summary>
        public void UpdateDataGridFilteredAndSelectFirstOrNone()
        {
            UpdateDataGridFiltered();
            
            TermDataGrid.UnselectAll();
            
            if (TermDataGrid.Items.Count > 0) { TermDataGrid.SelectedIndex = 0; }
        }
        public void UpdateDataGridUnfilteredAndSelectFirstOrNone()
        {
            // With exactly one row the selection is cleared while isUpdatingItemSource is false,
            // so, when no concept is remembered, TermDatagrid_SelectionChanged runs with no row,
            // sets CurrentItem to null and clears the tabs before the refill.
            if (TermDataGrid.Items.Count == 1) { TermDataGrid.UnselectAll(); }

            UpdateDataGridUnFiltered();

            TermDataGrid.UnselectAll();

            if (TermDataGrid.Items.Count > 0) { TermDataGrid.SelectedIndex = 0; }
        }

        /// <summary>
        /// Selects the first row whose concept has a term with phraseOne and a term with phraseTwo;
        /// one term satisfies both when the phrases are equal, and comparison is case-sensitive.
        /// For "cat" and "Katze", a row holding only "cat" is skipped with the flags reset, and the
        /// next row holding both is selected. If no row matches, the selection stays as the refill
        /// left it.
        /// </summary>
        public void UpdateDataGridAndSelectWithPhrases(string phraseOne, string phraseTwo)
        {
            if (Termbase != null)
            {
				UpdateDataGrid(TermbaseDataContext.Concepts.ToList<Concept>());
            }
			
			bool foundRightLanguageOne = false;
			bool foundRightLanguageTwo = false;

            // The table row index is used directly as the grid's SelectedIndex.
            for (int i = 0; i < TermDataTable.Rows.Count; i++)
            {
                foreach (Term t in (TermDataTable.Rows[i] as DataRowWithConcept).Concept.ConceptTerms)
                {
                    if (t.Phrase == phraseOne) { foundRightLanguageOne = true; }
                    if (t.Phrase == phraseTwo) { foundRightLanguageTwo = true; }
                }
				
				if ( foundRightLanguageOne == true)
				{
					if ( foundRightLanguageTwo == true )
					{
						TermDataGrid.UnselectAll();
						TermDataGrid.SelectedIndex = i;
						return;
					}
				}
				
				foundRightLanguageOne = false;
				foundRightLanguageTwo = false;
            }
        }
        /// <summary>
        /// Concepts are compared by reference; the grid is refilled from all concepts first, so a
        /// newly added concept gets its row. A concept whose summary lists no language gets no row,
        /// and then nothing is selected.
        /// </summary>
        public void UpdateDataGridAndSelectWithConcept(Concept c)
        {
            if (Termbase != null)
            {
				UpdateDataGrid(TermbaseDataContext.Concepts.ToList<Concept>());
            }
			
			for ( int i = 0; i < TermDataTable.Rows.Count; i++)
			{
				if ( (TermDataTable.Rows[i] as DataRowWithConcept).Concept == c )
				{
					TermDataGrid.SelectedIndex = i;
					return;
				}
			}				
        }
		/// <summary>
		/// The concepts argument decides the grid's columns and rows, while TermbaseItems is always
		/// rebuilt from every concept in the data context.
		/// </summary>
		private void UpdateDataGrid(IEnumerable concepts)
		{

            if (Termbase != null)
            {
                TermbaseItems = CollectionViewSource.GetDefaultView(this.Summarize(TermbaseDataContext.Concepts));
            }
			
            List<string> languageStrings = GetLanguageFromConcepts(concepts);
			RefillDataGrid(ref languageStrings, concepts);
		}
		
		/// <summary>
		/// Each call builds a new table with one string column per language name and one row per
		/// summarized concept, then rebinds the grid to its DefaultView.
		/// </summary>
		private void RefillDataGrid(ref List<string> languageStrings, IEnumerable concepts)
		{
			TermDataTable = new DataTableWithConcept(); 
			var summaries = this.Summarize(concepts);
			
			foreach (string langString in languageStrings)
			{
				TermDataTable.Columns.Add(langString, typeof(string));
			}
			
			//fill in data table
			foreach (TermbaseItem item in summaries)
			{
				// Concepts whose summary lists no language get no row, so they are absent from the
				// grid and table row indexes skip them.
				if (item.ConceptLanguages.Count > 0)
				{
					DataRowWithConcept row = TermDataTable.GetNewRow();
					row.Concept = item.Concept;
					
					foreach (Tuple<string, string> pair in item.TermLanguagePairStrings)
					{
						// The first element of each pair is used as the column name, so it has to
						// be one of the language names added above; DataRow's string indexer
						// throws ArgumentException for an unknown column.
						row[pair.Item1] = pair.Item2;
					}
					TermDataTable.Rows.Add(row);
				}
			}
			
			isUpdatingItemSource = true;
			TermDataGrid.ItemsSource = TermDataTable.DefaultView;
			isUpdatingItemSource = false;
		}
		
		/// <summary>
		/// DeleteObject only marks each selected concept as deleted in the object context; the row
		/// leaves the store when the context's changes are saved. The grid is then rebuilt from all
		/// concepts, dropping any filter, and its first row is selected. Unlike the Delete key
		/// handler, this does not refresh the command UI.
		/// </summary>
		public void DeleteSelectedRowAndUpdate()
		{
			if (TermDataGrid.SelectedItems != null)
			{		
				foreach (DataRowView drv in TermDataGrid.SelectedItems)
				{
					if (drv != null)
					{
						TermbaseDataContext.Concepts.DeleteObject(((drv.Row as DataRowWithConcept)).Concept);
					}
				}
			    UpdateDataGridUnfilteredAndSelectFirstOrNone();
			}
		}

		/// <summary>
		/// Collects distinct language names in order of first appearance, using a linear search of
		/// the list for each term. For terms in English, German and English again, the result is
		/// English then German, which becomes the grid's column order.
		/// </summary>
		private List<string> GetLanguageFromConcepts(IEnumerable concepts)
		{
			List<string> lstrs = new List<string>();
			bool alreadyAdded = false;

			foreach (Concept item in concepts)
			{
				foreach (Term term in item.ConceptTerms)
				{
					foreach (string lStr in lstrs)
					{
						if (lStr == term.Language.Name)
						{
							alreadyAdded = true;
							break;
						}
					}
					
					if (!alreadyAdded)
					{
						lstrs.Add(term.Language.Name);
					}
					alreadyAdded = false;
				}
			}
			
  			return lstrs;
		}
		
		/// <summary>
		/// Lazy iterator: each enumeration creates new TermbaseItem objects, each with
		/// ti_TermbaseItemChange attached, so two enumerations give different items for the same
		/// concept; the lookups in this class compare the Concept, not the item.
		/// </summary>
		private IEnumerable<TermbaseItem> Summarize(IEnumerable concepts)
		{
			foreach (Concept concept in concepts)
			{
				var ti = new TermbaseItem();
				ti.TermbaseItemChange += new TermbaseItemChangeHandler (ti_TermbaseItemChange);
				ti.Concept = concept;
				yield return ti;
			}
		}
		
		/// <summary>
		/// Any change reported by a summarized item passes BaseEditor to CommandRouter.UpdateUI.
		/// </summary>
		private void ti_TermbaseItemChange(object sender, EventArgs e)
		{
			CommandRouter.UpdateUI(BaseEditor);
		}
		
		/// <summary>
		/// Handles KeyUp from the panel's editable text boxes, including the definition and example
		/// boxes inside the language tabs, and writes the box's whole text into the entity chosen
		/// by the box's Name. Ctrl+S with no other modifier, Tab and bare Shift, Ctrl or Alt return
		/// early; any other key, arrows included, rewrites the value. Every TermbaseItem whose
		/// Concept is CurrentItem.Concept receives the write.
		/// </summary>
		public void TextBoxKeyReleased (object sender, KeyEventArgs e )
		{
			// keys that don't change the text in the text box are ignored
			if ( e.Key == Key.S && Keyboard.Modifiers.HasFlag(ModifierKeys.Control) && !Keyboard.Modifiers.HasFlag(ModifierKeys.Alt) && !Keyboard.Modifiers.HasFlag(ModifierKeys.Shift) && !Keyboard.Modifiers.HasFlag(ModifierKeys.Windows) )
			{
				return;
			}
			
			if ( e.Key == Key.Tab)
			{
				return;
			}
			
			if ( e.Key == Key.LeftShift || e.Key == Key.RightShift || e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl || e.Key == Key.LeftAlt || e.Key == Key.RightAlt)
			{
				return;
			}

			if (sender is TextBox)
			{
				TextBox text = sender as TextBox;			
			
				foreach (TermbaseItem ti in TermbaseItems)
				{	
					if (ti.Concept == CurrentItem.Concept)
					{						
						// Dispatch goes by the sender's Name, so renaming a box in XAML stops its
						// edits from being stored without any error.
						switch (text.Name)
						{
							case "mSubjectTextBox":
							// If the concept has no Subject, one is created and attached on the
							// first keystroke; the typed text becomes its Name.
							AssignFromTextBox<Subject>(text.Text, ti.Concept, 
							                           () => new Subject() ,
							                           c => c.Subject,
							                           (c, sub) => c.Subject = sub,
							                           (sub, str) => sub.Name = str);
								break;
							case "mSourceTextBox":
							// Both the source box and the overall definition box write to the
							// default definition, the one whose Language is null, setting Source
							// and Content respectively.
							AssignDefaultDefinitionFromTextBox(text.Text, ti.Concept, (d, str) => d.Source = str);
							break;
							case "mOverAllDefinitionTextBox":
							AssignDefaultDefinitionFromTextBox(text.Text, ti.Concept, (d, str) => d.Content = str);
							break;
							case "mReferenceDisplayTextTextBox":
							// Reference display text and location share the concept's Xref object;
							// whichever box is typed in first creates it.
							AssignFromTextBox<ExternalReference>(text.Text, ti.Concept, 
							                                    () => new ExternalReference(), 
							                                    c => c.Xref, 
							                                    (c, er) => c.Xref = er, 
							                                    (er, str) => er.DisplayText = str);
							break;
							case "mReferenceLocationTextBox":
							AssignFromTextBox<ExternalReference>(text.Text, ti.Concept, 
							                           () => new ExternalReference() ,
							                           c => c.Xref,
							                           (c, er) => c.Xref = er,
							                           (er, str) => er.Target = str);
								break;
							case "mImageDisplayTextTextBox":
							// The image display text and location boxes share the concept's Image
							// reference in the same way.
							AssignFromTextBox<ExternalReference>(text.Text, ti.Concept,
							                           () => new ExternalReference() ,
							                           c => c.Image,
							                           (c, er) => c.Image = er,
							                           (er, str) => er.DisplayText = str);
								break;
							case "mImageLocationTextBox":
							AssignFromTextBox<ExternalReference>(text.Text, ti.Concept, 
							                           () => new ExternalReference() ,
							                           c => c.Image,
							                           (c, er) => c.Image = er,
							                           (er, str) => er.Target = str);
								break;
							case "mExampleTextBox":
							// The example box must be a TextBoxWithTermInfo so the term it belongs
							// to is known; any other type is ignored.
							if (text as TextBoxWithTermInfo != null)
							{
								AssignExampleFromTextBox(text.Text, ti.Concept, text as TextBoxWithTermInfo);
							}
							break;
							case "mDefinitionTextBox":							
							// The definition box must be a TextBoxWithLanguageInfo so its language
							// is known; any other type is ignored.
							if (text as TextBoxWithLanguageInfo != null)
							{
								AssignDefinitionFromTextBox(text.Text, ti.Concept, text as TextBoxWithLanguageInfo);
							}
							break;
							default:
							break;
						}
					}
				}
			}
		}

		#region Datagrid
		/// <summary>
		/// Writes the selected item's text to Geography of the term the box belongs to, matched by
		/// reference. A null selection leaves Geography unchanged, and the blank entry stores an
		/// empty string.
		/// </summary>
		public void GeographicalComboBoxChanged(object sender, SelectionChangedEventArgs e)
		{			
			var cb = sender as ComboBoxWithTermInfo;

			if (cb == null)	{ return; }

			foreach (Term term in CurrentItem.Concept.ConceptTerms)
			{
				if (term != null && cb.Term != null && term == cb.Term)
				{
					if ((cb.SelectedItem != null) && (term.Geography != cb.SelectedItem.ToString()))
					{
						term.Geography = cb.SelectedItem.ToString();
					}
					break;
				}
			}
		}
		
		/// <summary>
		/// On each key release the typed text is stored, so values not yet in the list are accepted
		/// as typed.
		/// </summary>
		public void GeographicalUsageComboBoxKeyUp(object sender, KeyEventArgs e)
		{
			var cb = sender as ComboBoxWithTermInfo;

			if (cb == null)	{ return; }

			foreach (Term term in CurrentItem.Concept.ConceptTerms)
			{
				if (term != null && cb.Term != null && term == cb.Term)
				{
					if (term.Geography != cb.Text)
					{
						term.Geography = cb.Text;
					}
					break;
				}
			}
		}
		
		/// <summary>
		/// Same as the geography handler, for the term's Source.
		/// </summary>
		public void TermSourceComboBoxChanged(object sender, SelectionChangedEventArgs e)
		{
			var cb = sender as ComboBoxWithTermInfo;

			if (cb == null)	{ return; }

			foreach (Term term in CurrentItem.Concept.ConceptTerms)
			{
				if (term != null && cb.Term != null && term == cb.Term)
				{
					if ( (cb.SelectedItem != null) && (term.Source != cb.SelectedItem.ToString()) )
					{
						term.Source = cb.SelectedItem.ToString();
					}

					break;
				}
			}
		}
		/// <summary>
		/// Stores the typed source text on each key release, as the geography key handler does.
		/// </summary>
		public void TermSourceComboBoxKeyUp(object sender, KeyEventArgs e)
		{
			var cb = sender as ComboBoxWithTermInfo;

			if (cb == null)	{ return; }

			foreach (Term term in CurrentItem.Concept.ConceptTerms)
			{
				if (term != null && cb.Term != null && term == cb.Term)
				{
					if (term.Source != cb.Text)
					{
						term.Source = cb.Text;
					}
					break;
				}
			}
		}
		
		/// <summary>
		/// Maps the selected name to the Project with the same Name, first match winning. No match,
		/// which includes the blank first entry, or no selection sets the term's Project to null.
		/// </summary>
		public void ProjectComboBoxChanged(object sender, SelectionChangedEventArgs e)
		{
			var cb = sender as ComboBoxWithTermInfo;

			if (cb == null)	{ return; }

			foreach (Term term in CurrentItem.Concept.ConceptTerms)
			{
				if (term != null && term == cb.Term)
				{
					if (cb.SelectedItem != null)
					{
						bool hadInList = false;
						foreach (Project proj in TermbaseDataContext.Projects)
						{
							if (proj.Name == (sender as ComboBox).SelectedItem.ToString())
							{
								term.Project = proj;
								hadInList = true;
								break;
							}
						}
						if (!hadInList)
						{
							term.Project = null;
						}
					}
					else
					{
						term.Project = null;
					}
					break;
				}
			}
		}
		
		/// <summary>
		/// When focus leaves the box, the term's Project becomes whatever AcquireProject returns
		/// for the typed text, so typed input is resolved through the data context rather than the
		/// list.
		/// </summary>
		public void ProjectComboBoxLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{			
			var cb = sender as ComboBoxWithTermInfo;

			if (cb == null)	{ return; }

			foreach (Term term in CurrentItem.Concept.ConceptTerms)
			{
				if (term != null && term == cb.Term)
				{
					term.Project = TermbaseDataContext.AcquireProject(cb.Text);
				}
			}
		}
		
		/// <summary>
		/// Same lookup as ProjectComboBoxChanged, against the Customers table.
		/// </summary>
		public void CustomerComboBoxChanged(object sender, SelectionChangedEventArgs e)
		{	
			var cb = sender as ComboBoxWithTermInfo;

			if (cb == null)	{ return; }

			foreach (Term term in CurrentItem.Concept.ConceptTerms)
			{
				if (term != null && term == cb.Term)
				{
					if (cb.SelectedItem != null)
					{
						bool hadInList = false;
						foreach (Customer cust in TermbaseDataContext.Customers)
						{
							if (cust.Name == cb.SelectedItem.ToString())
							{
								term.Customer = cust;
								hadInList = true;
								break;
							}
						}
						if (!hadInList)
						{
							term.Customer = null;
						}
					}
					else
					{
						term.Customer = null;
					}
					break;
				}
			}
		}
		
		/// <summary>
		/// Resolves the typed customer name through AcquireCustomer when focus leaves the box.
		/// </summary>
		public void CustomerComboBoxLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{			
			var cb = sender as ComboBoxWithTermInfo;

			if (cb == null)	{ return; }

			foreach (Term term in CurrentItem.Concept.ConceptTerms)
			{
				if (term != null && term == cb.Term)
				{
					term.Customer = TermbaseDataContext.AcquireCustomer(cb.Text);
				}
			}
		}
		
		/// <summary>
		/// Same lookup pattern, against Usages; blank or unknown names clear the term's Usage.
		/// </summary>
		public void UsageComboBoxChanged(object sender, SelectionChangedEventArgs e)
		{
			var cb = sender as ComboBoxWithTermInfo;

			if (cb == null)	{ return; }

			foreach (Term term in CurrentItem.Concept.ConceptTerms)
			{
				if (term != null && term == cb.Term)
				{
					if (cb.SelectedItem != null)
					{
						bool hadInList = false;
						foreach (Usage usage in TermbaseDataContext.Usages)
						{
							if (usage.Name == cb.SelectedItem.ToString())
							{
								term.Usage = usage;
								hadInList = true;
								break;
							}
						}
						if (!hadInList)
						{
							term.Usage = null;
						}
					}
					else
					{
						term.Usage = null;
					}
					break;
				}
			}
		}
		
		/// <summary>
		/// Same lookup pattern, against Genders.
		/// </summary>
		public void GenderComboBoxChanged(object sender, SelectionChangedEventArgs e)
		{
			var cb = sender as ComboBoxWithTermInfo;

			if (cb == null)	{ return; }

			foreach (Term term in CurrentItem.Concept.ConceptTerms)
			{
				if (term != null && cb.Term == term)
				{
					if (cb.SelectedItem != null)
					{
						bool hadInList = false;
						foreach (Gender gender in TermbaseDataContext.Genders)
						{
							if (gender.Name == cb.SelectedItem.ToString())
							{
								term.Gender = gender;
								hadInList = true;
								break;
							}
						}
						
						if (!hadInList)
						{
							term.Gender = null;
						}
					}
					else
					{
						term.Gender = null;
					}
					break;
				}
			}
		}
		
		/// <summary>
		/// Same lookup pattern, against Locations.
		/// </summary>
		public void LocationComboBoxChanged(object sender, SelectionChangedEventArgs e)
		{
			var cb = sender as ComboBoxWithTermInfo;

			if (cb == null)	{ return; }

			foreach (Term term in CurrentItem.Concept.ConceptTerms)
			{
                if (term != null && cb.Term == term)
				{
					if (cb.SelectedItem != null)
					{
						bool hadInList = false;
						foreach (Location loc in TermbaseDataContext.Locations)
						{
							if (loc.Name == (sender as ComboBox).SelectedItem.ToString())
							{
								term.Location = loc;
								hadInList = true;
								break;
							}
						}
						
						if (!hadInList)
						{
							term.Location = null;
						}
					}
					else
					{
						term.Location = null;
					}
					break;
				}
			}
		}
		
		/// <summary>
		/// Same lookup pattern, against TermTypes.
		/// </summary>
		public void TermTypeComboBoxChanged(object sender, SelectionChangedEventArgs e)
		{
			var cb = sender as ComboBoxWithTermInfo;

			if (cb == null)	{ return; }

			foreach (Term term in CurrentItem.Concept.ConceptTerms)
			{
				if (term != null && cb.Term == term)
				{
					if (cb.SelectedItem != null)
					{
						bool hadInList = false;
						foreach (TermType tt in TermbaseDataContext.TermTypes)
						{
							if (tt.Name == (sender as ComboBox).SelectedItem.ToString())
							{
								term.TermType = tt;
								hadInList = true;
								break;
							}
						}
						
						if (!hadInList)
						{
							term.TermType = null;
						}
					}
					else
					{
						term.TermType = null;
					}
					break;
				}
			}
		}
		
		#endregion

		/// <summary>
		/// Unlike the per-term handlers, this applies the part of speech to every non-null term of
		/// the current concept, since the panel has a single part-of-speech box. A blank or unknown
		/// name, or no selection, sets it to null on all terms.
		/// </summary>
		public void PartOfSpeechComboBoxChanged(object sender, SelectionChangedEventArgs e)
		{			
			if (sender is ComboBox)
			{
				foreach (Term t in CurrentItem.Concept.ConceptTerms)
				{
					if (t != null)
					{
						if (mPartOfSpeechComboBox.SelectedItem != null)
						{
							bool hadInList = false;
							foreach (PartOfSpeech partOfSpeech in TermbaseDataContext.PartOfSpeeches)
							{
								if (partOfSpeech.Name == (sender as ComboBox).SelectedItem.ToString())
								{
									t.PartOfSpeech = partOfSpeech;
									hadInList = true;
									break;
								}
							}
						
							if (!hadInList)
							{
								t.PartOfSpeech = null;
							}
						}
						else
						{
							t.PartOfSpeech = null;
						}
					}
				}
			}
		}
		
		public void RelatedConceptComboBoxChanged(object sender, SelectionChangedEventArgs e)
		{
			if (sender is ComboBox)
			{
				// This is a reference comparison, which works because InitComboBoxItem adds the
				// string.Empty instance itself as the blank first entry; choosing that entry
				// clears the related concept.
				if ((sender as ComboBox).SelectedItem == string.Empty)
				{
					CurrentItem.Concept.ReferenceConcept = null;
					return;
				}
				
				// Concepts are matched by ToString, so the first concept with the selected text
				// wins; a null selection matches nothing and leaves ReferenceConcept unchanged.
				foreach (Concept con in Termbase.Concepts)
				{
					if ( (sender as ComboBox).SelectedItem != null && con.ToString() == (sender as ComboBox).SelectedItem.ToString())
					{
						CurrentItem.Concept.ReferenceConcept = con;
						break;
					}
				}
			}
		}
		
		/// <summary>
		/// Assigns the text to an object referenced by the concept, creating and
		/// attaching that object first if the concept has none yet.
		/// </summary>
		private void AssignFromTextBox<T>(string textBoxString, Concept concept, 
		                         Func<T> instantiator, Func<Concept, T> getter,
		                         Action<Concept, T> setter, Action<T, string> assignmentAction)
		{
			T firstObject = getter(concept);
			// For a concept without the object, the first keystroke creates it, attaches it
			// through the setter and then assigns the text; later keystrokes reuse it. Clearing
			// the box leaves the object in place with empty text.
			if (firstObject == null)
			{
				firstObject = instantiator();
				setter(concept, firstObject);
			}
			assignmentAction(firstObject, textBoxString);
		}

		/// <summary>
		/// The text is only assigned to a concept's term that is the same reference 
		/// as the text box's term (not merely the same phrase).
		/// </summary>
		private void AssignExampleFromTextBox(string textBoxString, Concept concept, TextBoxWithTermInfo tb)
		{
			// Context is rewritten only when the text differs from the stored value.
			foreach (Term term in concept.ConceptTerms)
			{
				if (term == tb.Term && term.Context != textBoxString)
				{
					term.Context = textBoxString;
				}
			}
		}
		
		/// <summary>
		///  Assigns the text to the default definition (the one without a language),
		///  adding a default definition if there is none.
		/// </summary>
		private void AssignDefaultDefinitionFromTextBox(string textBoxString, Concept concept, Action<Definition, string> assignmentAction)
		{
			// With no definitions at all, a new default definition is added straight away.
			// Otherwise every definition whose Language is null receives the text, and one is
			// added only when none exists.
			if(concept.Definitions == null || concept.Definitions.Count == 0)
			{
				AddDefaultDefinition(textBoxString, concept, assignmentAction);
				return;
			}
			
			bool hadDefaultDefinition = false;
			foreach (Definition definition in concept.Definitions)
			{
				if (definition.Language == null)
				{
					assignmentAction(definition, textBoxString);
					hadDefaultDefinition = true;
				}
			}
			
			if (!hadDefaultDefinition)
			{
				AddDefaultDefinition(textBoxString, concept, assignmentAction);
			}
		}
		
		private void AssignDefinitionFromTextBox(string textBoxString, Concept concept, TextBoxWithLanguageInfo tb)
		{
			// expects the default definition whether it exists or not.
			if (concept.Definitions == null || concept.Definitions.Count <= 1)
			{
				AddDefaultDefinition("", concept);
			}
			bool hadLanguageDefinition = false;
			foreach (Definition definition in concept.Definitions)
			{
				// Languages are compared by reference to the text box's language, and every
				// matching definition gets the text.
				if (definition.Language == tb.Language)
				{
					definition.Content = textBoxString;
					hadLanguageDefinition = true;
				}
			}
			
			if (!hadLanguageDefinition)
			{
				AddDefinition(textBoxString, concept, tb.Language);
			}
		}
		
		private void AddDefaultDefinition(string definitionText, Concept concept)
		{
			AddDefinition(definitionText, concept, null);
		}
		
		/// <summary>
		/// Content starts empty and the action then sets one field, so a default definition created
		/// from the source box has Source set and Content empty.
		/// </summary>
		private void AddDefaultDefinition(string text, Concept concept, Action<Definition, string> assignmentAction)
		{
			Definition def = new Definition();
			def.Concept = concept;
			def.Language = null;
			def.Content = string.Empty;
			assignmentAction(def, text);
			concept.Definitions.Add(def);
		}
		
		/// <summary>
		/// A null language makes this the default definition; the definition is linked to the
		/// concept both ways.
		/// </summary>
		private void AddDefinition(string definitionText, Concept concept, Language language)
		{
			Definition def = new Definition();
			def.Concept = concept;
			def.Language = language;
			def.Content = definitionText;
			concept.Definitions.Add(def);
		}
		
		/// <summary>
		/// Finds the summary whose Concept is the row's concept. If none matches, it falls back to
		/// the first item of TermbaseItems, and it returns null only for a null row.
		/// </summary>
		private TermbaseItem SelectedItemInTermbaseItems(DataRowView drv )
		{	
			if (drv != null)
			{
				foreach (TermbaseItem item in TermbaseItems)
				{
					if (item.Concept == (drv.Row as DataRowWithConcept).Concept)
					{
						return item;
					}
				}
				// default
				var enumNumerate = TermbaseItems.GetEnumerator();
				enumNumerate.MoveNext();
				return enumNumerate.Current as TermbaseItem;
			}
			return null;
		}

		/// <summary>
		/// Same lookup by concept, with the same fallback to the first item and null only for a
		/// null concept.
		/// </summary>
		private TermbaseItem SelectedItemInTermbaseItems(Concept concept)
		{
			if (concept != null)
			{
				foreach (TermbaseItem item in TermbaseItems)
				{
					if (item.Concept == concept)
					{
						return item;
					}
				}
				// default
				var enumNumerate = TermbaseItems.GetEnumerator();
				enumNumerate.MoveNext();
				return enumNumerate.Current as TermbaseItem;
			}
			return null;
		}

		/// <summary>
		/// Ignored during an ItemsSource swap. Handlers are removed from the old item before
		/// CurrentItem changes, because LoadCurrentItemToTermbaseEditor attaches them again and
		/// would otherwise attach them twice. Both methods skip a null item, which keeps attaches
		/// and detaches matched.
		/// </summary>
		private void TermDatagrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (!isUpdatingItemSource) 
			{				
                if (memConcept != null)
                {
                    UnloadEventHandlerFromCurrentEvent(CurrentItem);
                    CurrentItem = SelectedItemInTermbaseItems(memConcept);
					// memConcept is cleared before loading, so LoadCurrentItemToTermbaseEditor
					// resets the remembered language once its tab is found, and the block below
					// then sees an empty name and is skipped.
					memConcept = null;
                    LoadCurrentItemToTermbaseEditor(CurrentItem);

                    if (memLanguage != null && memLanguage != "")
                    {

                        foreach (TabItem ti in mTabControl.Items)
                        {
                            // The cast makes this a reference comparison, so it matches only when
                            // the header and memLanguage are the same string instance.
                            if (ti.Header == (object)memLanguage)
                            {
                                mTabControl.SelectedItem = ti;
                                (ti.Content as LingoTermbaseLanguageSpecificContentControl).SelectSpecificPhrase(memPhrase);
                                memLanguage = null;
                                memPhrase = null;
                                break;
                            }
                        }
                    }
                }
                else
                {
					UnloadEventHandlerFromCurrentEvent(CurrentItem);
					CurrentItem = SelectedItemInTermbaseItems(TermDataGrid.SelectedItem as DataRowView);
					LoadCurrentItemToTermbaseEditor(CurrentItem);
                }
			}
		}
		
		/// <summary>
		/// Detaches the handlers that LoadCurrentItemToTermbaseEditor attached to the panel's fixed
		/// controls, then walks the language tabs and their term controls to detach the per-term
		/// handlers.
		/// </summary>
		private void UnloadEventHandlerFromCurrentEvent( TermbaseItem pi )
		{
			if (pi == null) { return; }
			
			// term base concept
			mSubjectTextBox.KeyUp -= new KeyEventHandler (TextBoxKeyReleased);
			mSourceTextBox.KeyUp -= new KeyEventHandler (TextBoxKeyReleased);
			mOverAllDefinitionTextBox.KeyUp -= new KeyEventHandler (TextBoxKeyReleased);
			
			// external reference
			mReferenceDisplayTextTextBox.KeyUp -= new KeyEventHandler (TextBoxKeyReleased);
			mReferenceLocationTextBox.KeyUp -= new KeyEventHandler (TextBoxKeyReleased);
			
			// image
			mImageDisplayTextTextBox.KeyUp -= new KeyEventHandler (TextBoxKeyReleased);
			mImageLocationTextBox.KeyUp -= new KeyEventHandler (TextBoxKeyReleased);
			
			// related concept
			mRelatedConceptComboBox.SelectionChanged -= new SelectionChangedEventHandler(RelatedConceptComboBoxChanged);
			
			// part of speech
			mPartOfSpeechComboBox.SelectionChanged -= new SelectionChangedEventHandler(PartOfSpeechComboBoxChanged);
			
			foreach (TabItem control in mTabControl.Items)
			{
				// term specific
				if (control.Content is LingoTermbaseLanguageSpecificContentControl)
				{
					LingoTermbaseLanguageSpecificContentControl lscc = control.Content as LingoTermbaseLanguageSpecificContentControl;
					lscc.mDefinitionTextBox.KeyUp -= new KeyEventHandler (TextBoxKeyReleased);
					
					foreach (LingoTermbaseTermSpecificContentControl control2 in lscc.ListOfTermSpecificContents)
					{
						control2.mExampleTextBox.KeyUp -= new KeyEventHandler (TextBoxKeyReleased);
						control2.mGeographicalUsageComboBox.SelectionChanged -= new SelectionChangedEventHandler(GeographicalComboBoxChanged);
						control2.mTermSourceComboBox.SelectionChanged -= new SelectionChangedEventHandler(TermSourceComboBoxChanged);
						control2.mProjectComboBox.SelectionChanged -= new SelectionChangedEventHandler(ProjectComboBoxChanged);
						control2.mCustomerComboBox.SelectionChanged -= new SelectionChangedEventHandler(CustomerComboBoxChanged);
						control2.mUsageComboBox.SelectionChanged -= new SelectionChangedEventHandler(UsageComboBoxChanged);
						control2.mGenderComboBox.SelectionChanged -= new SelectionChangedEventHandler(GenderComboBoxChanged);
						control2.mLocationComboBox.SelectionChanged -= new SelectionChangedEventHandler(LocationComboBoxChanged);
						control2.mTypeComboBox.SelectionChanged -= new SelectionChangedEventHandler(TermTypeComboBoxChanged);
					}
				}
			}
		}
		
		#region Right panel items
		/// <summary>
		/// Fills the panel from ci and attaches the edit handlers; a null item just clears the
		/// tabs. The part-of-speech handler is attached only after LoadPartOfSpeech, so loading
		/// does not write back. The related-concept handler is attached before its box is refilled
		/// and set, so those programmatic selections pass through RelatedConceptComboBoxChanged and
		/// resolve back to a concept with the same text.
		/// </summary>
		public void LoadCurrentItemToTermbaseEditor(TermbaseItem ci)
		{
			if (ci == null){ mTabControl.Items.Clear(); return; }
			
			// term base concept
			mSubjectTextBox.KeyUp += new KeyEventHandler (TextBoxKeyReleased);
			mSourceTextBox.KeyUp += new KeyEventHandler (TextBoxKeyReleased);
			mOverAllDefinitionTextBox.KeyUp += new KeyEventHandler (TextBoxKeyReleased);
			
			// external reference
			mReferenceDisplayTextTextBox.KeyUp += new KeyEventHandler (TextBoxKeyReleased);
			mReferenceLocationTextBox.KeyUp += new KeyEventHandler (TextBoxKeyReleased);
			
			// image
			mImageDisplayTextTextBox.KeyUp += new KeyEventHandler (TextBoxKeyReleased);
			mImageLocationTextBox.KeyUp += new KeyEventHandler (TextBoxKeyReleased);
			
			// related concept
            mRelatedConceptComboBox.SelectionChanged += new SelectionChangedEventHandler(RelatedConceptComboBoxChanged);
			
			// part of speech
			LoadPartOfSpeech(ci);
			mPartOfSpeechComboBox.SelectionChanged += new SelectionChangedEventHandler(PartOfSpeechComboBoxChanged);
			
			// loading stuff
			mSubjectTextBox.Text = ci.Concept.Subject != null ? ci.Concept.Subject.Name : string.Empty;
			mSourceTextBox.Text = ci.GetDefaultSourceFromParent();
			mOverAllDefinitionTextBox.Text = ci.GetDefaultDefinitionFromParent();
			InitializeRelatedConceptComboBox(ci);
			LoadRelatedConcept(ci);
			LoadExternalReference(ci);
			LoadImage(ci);

			// Tabs are rebuilt from scratch: one call per term, with terms of the same language
			// sharing a tab, and the "+" tab is added last.
			mTabControl.Items.Clear();
			if ( ci.Concept.ConceptTerms.Count > 0 )
			{
				foreach ( Term t in ci.Concept.ConceptTerms )
				{
					LoadTabItemContentAndAddToTabControl(mTabControl, ci, t, ci.Concept);
				}
			}
			
			AddAddTabToTabControl(mTabControl);
			
            // When a language was remembered, its tab and phrase are selected. The name is reset
            // to empty only when no concept is still remembered, so a pending concept switch keeps
            // it for the selection handler.
            if ( memLanguage != null && memLanguage != "")
            {
                foreach (TabItem ti in mTabControl.Items)
                {
                    if (ti.Header == (object)memLanguage)
                    {
                        mTabControl.SelectedItem = ti;                        
                        (ti.Content as LingoTermbaseLanguageSpecificContentControl).SelectSpecificPhrase(memPhrase);
                        if ( memConcept != null )
                        {
                            break; 
                        }
                        
                        memLanguage = "";
                        memPhrase = "";
                        break;
                    }
                }
            }
            else if ( mTabControl.Items.Count == 1 )
            {
                mTabControl.SelectedIndex = 0;
            }
		}
		
		/// <summary>
		/// Offers every concept except the current one by its ToString text, sorted by that text
		/// after a blank first entry; concepts with the same text appear as separate identical
		/// entries.
		/// </summary>
		private void InitializeRelatedConceptComboBox(TermbaseItem ci)
		{
			List<String> listOfString = new List<String>();
            foreach (Concept concept in TermbaseDataContext.Concepts)
			{
				if (concept != ci.Concept)
				{
					listOfString.Add(concept.ToString());
				}
			}
			
			InitComboBoxItem(mRelatedConceptComboBox, listOfString.ToList<string>(), context => context.ToString(), context => context.ToString());
		}

		private void AddAddTabToTabControl(TabControl tabControl)
		{
			TabItem ti = new TabItem() { Header = TabAddHeader };
			ti.Background = new SolidColorBrush(Colors.White);
			
			tabControl.Items.Add(ti);
		}
		
        /// <summary>
        /// Must be called before the grid selection changes; the next load uses the values to pick
        /// the tab and phrase.
        /// </summary>
        public void MemorizeLanguageAndPhrase(string languageName, string phrase)
        {
            memLanguage = languageName;
            memPhrase = phrase;
        }
        /// <summary>
        /// Also makes the next TermDatagrid_SelectionChanged load this concept, whatever row the
        /// grid reports.
        /// </summary>
        public void MemorizeConceptLanguageAndPhrase(Concept concept, string languageName, string phrase)
        {
            memConcept = concept;
            MemorizeLanguageAndPhrase(languageName, phrase);
        }
		
		/// <summary>
		/// Adds one term to the tab for its language, creating the tab when no tab has
		/// LSCCLanguageString equal to the term's language name. For "cat" and "kitten" in English
		/// and "Katze" in German, the first and third calls create tabs and the second reuses the
		/// English one, which ends with two term controls. When a tab is reused, the TabItem and
		/// language control made at the top are discarded.
		/// </summary>
		private void LoadTabItemContentAndAddToTabControl(TabControl tabControl, TermbaseItem ci, Term ct, Concept cc)
		{
			bool noLSCCtabFound = true;
			TabItem ti = new TabItem();
			ti.Background = new SolidColorBrush(Colors.White);
			
			LingoTermbaseLanguageSpecificContentControl lscc = new LingoTermbaseLanguageSpecificContentControl();
			lscc.Concept = cc;
			lscc.Term = ct;
			lscc.TermbaseItem = ci;
			lscc.LingoTermbaseTermDisplay = this;
			
			LingoTermbaseTermSpecificContentControl control = new LingoTermbaseTermSpecificContentControl();
			
			// see if we have a current LSCC to match this term
			foreach (TabItem tabItem in tabControl.Items)
			{
				if (tabItem.Content is LingoTermbaseLanguageSpecificContentControl)
				{
					if ((tabItem.Content as LingoTermbaseLanguageSpecificContentControl).LSCCLanguageString == ct.Language.Name)
					{
						noLSCCtabFound = false;
						ti = tabItem;
						lscc = tabItem.Content as LingoTermbaseLanguageSpecificContentControl;
						break;
					}
				}
			}
			
			if (noLSCCtabFound)
			{
				ti.Content = lscc;
				tabControl.Items.Add(ti);
				// The header is the language name, the value memLanguage is matched against.
				ti.Header = ct.Language.Name;			
			}

			// hookup stuff			
			lscc.mDefinitionTextBox.KeyUp += new KeyEventHandler (TextBoxKeyReleased);
			control.mExampleTextBox.KeyUp += new KeyEventHandler (TextBoxKeyReleased);

			control.mGeographicalUsageComboBox.SelectionChanged += new SelectionChangedEventHandler(GeographicalComboBoxChanged);
			control.mGeographicalUsageComboBox.KeyUp += new KeyEventHandler(GeographicalUsageComboBoxKeyUp);
			control.mTermSourceComboBox.SelectionChanged += new SelectionChangedEventHandler(TermSourceComboBoxChanged);			
			control.mTermSourceComboBox.KeyUp += new KeyEventHandler(TermSourceComboBoxKeyUp);
			control.mProjectComboBox.SelectionChanged += new SelectionChangedEventHandler(ProjectComboBoxChanged);
			control.mProjectComboBox.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(ProjectComboBoxLostKeyboardFocus);
			control.mCustomerComboBox.SelectionChanged += new SelectionChangedEventHandler(CustomerComboBoxChanged);
			control.mCustomerComboBox.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(CustomerComboBoxLostKeyboardFocus);
			control.mUsageComboBox.SelectionChanged += new SelectionChangedEventHandler(UsageComboBoxChanged);
			control.mLocationComboBox.SelectionChanged += new SelectionChangedEventHandler(LocationComboBoxChanged);
			control.mTypeComboBox.SelectionChanged += new SelectionChangedEventHandler(TermTypeComboBoxChanged);
			control.mGenderComboBox.SelectionChanged += new SelectionChangedEventHandler(GenderComboBoxChanged);			
			
			lscc.AddTermAndSetLanguage(control, ct);

			// loading stuff
			LoadTermDataGrid(ci, lscc, ct);
			LoadDefinition(ci, lscc.mDefinitionTextBox, ct);
			LoadExampleTextBox(ci, control.mExampleTextBox, ct);

			InitComboBoxItem(
				control.mUsageComboBox,
				TermbaseDataContext.Usages,
				context => context.Code,
				context => context.Name);
				

			InitComboBoxItem(
				control.mGenderComboBox,
				TermbaseDataContext.Genders,
				context => context.Code,
				context => context.Name);


			InitComboBoxItem(
				control.mTypeComboBox,
				TermbaseDataContext.TermTypes,
				context => context.Code,
				context => context.Name);


			InitComboBoxItem(
				control.mLocationComboBox, 
				TermbaseDataContext.Locations,
				context => context.Code,
				context => context.Name);


			// Customers and projects are both sorted and shown by name.
			InitComboBoxItem(
				control.mCustomerComboBox, 
				TermbaseDataContext.Customers,
				context => context.Name,
				context => context.Name);


			InitComboBoxItem(
				control.mProjectComboBox, 
				TermbaseDataContext.Projects,
				context => context.Name,
				context => context.Name);


			// The source and geography lists offer every distinct non-empty value already used by
			// any term in the data context, rather than a fixed table.
			InitComboBoxItem(
				control.mTermSourceComboBox,
				TermbaseDataContext.Terms.
				Where(t => t.Source != null && t.Source != "").
				Select(t => t.Source).Distinct(),
				context => context,
				context => context);
			
			
			InitComboBoxItem(
				control.mGeographicalUsageComboBox,
				TermbaseDataContext.Terms.
				Where(t => t.Geography != null && t.Geography != "").
				Select(t => t.Geography).Distinct(),
				context => context,
				context => context);

			LoadUsage(ci, control.mUsageComboBox, ct);
			LoadTermType(ci, control.mTypeComboBox, ct);
			LoadLocation(ci, control.mLocationComboBox, ct);
			LoadGender(ci, control.mGenderComboBox, ct);
			LoadCustomer(ci, control.mCustomerComboBox, ct);
			LoadProject(ci, control.mProjectComboBox, ct);
			LoadTermSource(ci, control.mTermSourceComboBox, ct);
			LoadGeographical(ci, control.mGeographicalUsageComboBox, ct);
		}
		
		/// <summary>
		/// Selects the reference concept by its ToString text, or clears the selection when the
		/// concept has none.
		/// </summary>
		private void LoadRelatedConcept(TermbaseItem ci)
		{
			if (ci != null && ci.Concept != null)
			{
				if (ci.Concept.ReferenceConcept != null)
				{
					mRelatedConceptComboBox.SelectedItem = ci.Concept.ReferenceConcept.ToString();
				}
				else
				{
					mRelatedConceptComboBox.SelectedIndex = -1;
				}
			}
		}

		/// <summary>
		/// The first term with a part of speech decides the selection, and terms before it reset
		/// the box to no selection. With no terms the loop does not run and the box keeps its
		/// previous selection.
		/// </summary>
		private void LoadPartOfSpeech(TermbaseItem ci)
		{
			foreach (Term t in ci.Concept.ConceptTerms)
			{
				if (t != null && t.PartOfSpeech != null)
				{
					mPartOfSpeechComboBox.SelectedItem = t.PartOfSpeech.Name;
					break;
				}
                else
                {
                    mPartOfSpeechComboBox.SelectedIndex = -1;
                }
            }
        }
		
		/// <summary>
		/// The bitmap is loaded only when DoesExist returns true for the target; the target string
		/// is handed to Uri, which needs an absolute path or URI.
		/// </summary>
		private void LoadImage(TermbaseItem ci)
		{
			if (ci.Concept.Image != null)
			{
				mImageDisplayTextTextBox.Text = ci.Concept.Image.DisplayText;
				mImageLocationTextBox.Text = ci.Concept.Image.Target;
				
				Url visualItemFilePath = new Url(ci.Concept.Image.Target);
				if ( visualItemFilePath.DoesExist() )
				{
					mImage.Source = new BitmapImage(new Uri(ci.Concept.Image.Target) );
				}
			}
			else
			{
				mImage.Source = null;
				mImageDisplayTextTextBox.Text = "";
				mImageLocationTextBox.Text = "";
			}
		}		
		
		private void LoadExternalReference(TermbaseItem ci)
		{
			mReferenceDisplayTextTextBox.Text = ci.Concept.Xref != null ? ci.Concept.Xref.DisplayText : string.Empty;
			mReferenceLocationTextBox.Text = ci.Concept.Xref != null ? ci.Concept.Xref.Target : string.Empty;
		}
		
		/// <summary>
		/// Lists the phrases of all the concept's terms that share the term's language_id, so a
		/// language tab shows every phrase in that language.
		/// </summary>
		private void LoadTermDataGrid(TermbaseItem ci, LingoTermbaseLanguageSpecificContentControl lscc, Term t)
		{
			lscc.Phrases.Clear();
			foreach (Term te in ci.Concept.ConceptTerms )
			{
                  if (te != null && te.language_id == t.language_id)
				{
					lscc.Phrases.Add(new StringValue(te.Phrase));
				}
			}
			lscc.RefreshGrid();
		}
		
		/// <summary>
		/// Matching is by phrase text, not by reference, so another term with the same phrase, even
		/// in a different language, can supply the usage. Non-matching terms reset the box until
		/// the first match ends the loop.
		/// </summary>
		private void LoadUsage(TermbaseItem ci, ComboBox cb, Term t)
		{
			foreach (Term te in ci.Concept.ConceptTerms)
			{
				if (te != null && te.Usage != null && HasSamePhrase(te, t))
				{
					cb.SelectedItem = te.Usage.Name;
					break;
				}
                else
                {
                    cb.SelectedIndex = -1;
                }
			}
		}
		private void LoadExampleTextBox(TermbaseItem ci, TextBox tb, Term t)
		{
			tb.Text = t.Context;
		}

		/// <summary>
		/// Same phrase-based matching as LoadUsage, for the gender.
		/// </summary>
		private void LoadGender(TermbaseItem ci, ComboBox cb, Term t)
		{
			foreach (Term te in ci.Concept.ConceptTerms)
			{
				if (te != null && te.Gender != null && HasSamePhrase(te, t))
				{
					cb.SelectedItem = te.Gender.Name;
					break;
				}
                else
                {
                    cb.SelectedIndex = -1;
                }
			}
		}
		
		/// <summary>
		/// Reads t's own Location; the loop only checks that some term shares its phrase, which t
		/// itself does when it belongs to the concept.
		/// </summary>
		private void LoadLocation(TermbaseItem ci, ComboBox cb, Term t)
		{
			foreach (Term te in ci.Concept.ConceptTerms)
			{
				if (t != null && t.Location != null && HasSamePhrase(te, t))
				{
					cb.SelectedItem =  t.Location.Name;
					break;
				}
                else
                {
                    cb.SelectedIndex = -1;
                }
			}
		}
		
		/// <summary>
		/// Like LoadLocation, this reads t's own TermType once a term with the same phrase is
		/// found.
		/// </summary>
		private void LoadTermType(TermbaseItem ci, ComboBox cb, Term t)
		{
			foreach (Term te in ci.Concept.ConceptTerms)
			{
				if (t != null && t.TermType != null && HasSamePhrase(te, t))
				{
					cb.SelectedItem = t.TermType.Name;
					break;
				}
                else
                {
                    cb.SelectedIndex = -1;
                }
			}
		}
		
		/// <summary>
		/// Shows the first definition whose language_id equals the term's; a null language_id never
		/// equals it. When definitions exist but none is in this language, the box keeps its
		/// current text.
		/// </summary>
		private void LoadDefinition(TermbaseItem ci, TextBox tb, Term t)
		{
			if (ci.Concept.Definitions != null && ci.Concept.Definitions.Count > 0 )
			{
				for (int i = 0; i < ci.Concept.Definitions.Count; i++)
				{
                    long? help = ci.Concept.Definitions.ElementAt(i).language_id;
                    long t1 = t.language_id;
					if ( help == t1 && help != null)
					{
						tb.Text = ci.Concept.Definitions.ElementAt(i).Content.ToString();
						return;
					}
				}
			}
			else
			{
				tb.Text = string.Empty;
			}
		}
		
		/// <summary>
		/// Same phrase-based matching as LoadUsage, for the customer.
		/// </summary>
		private void LoadCustomer(TermbaseItem ci, ComboBox cb, Term t)
		{
			foreach (Term te in ci.Concept.ConceptTerms)
			{
				if (te != null && te.Customer != null && HasSamePhrase(te, t) )
				{
					cb.SelectedItem = te.Customer.Name;
					break;
				}
                else
                {
                    cb.SelectedIndex = -1;
                }
			}
		}
		
		
		/// <summary>
		/// Same phrase-based matching, for the project.
		/// </summary>
		private void LoadProject(TermbaseItem ci, ComboBox cb, Term t)
		{
			foreach (Term te in ci.Concept.ConceptTerms)
			{
				if (te != null && te.Project != null && HasSamePhrase(te, t) )
				{
					cb.SelectedItem =  te.Project.Name;
					break;
				}
                else
                {
                    cb.SelectedIndex = -1;
                }
            }
        }

		/// <summary>
		/// Same phrase-based matching, selecting the stored source string.
		/// </summary>
		private void LoadTermSource(TermbaseItem ci, ComboBox cb, Term t)
		{
			foreach (Term te in ci.Concept.ConceptTerms)
			{
				if (te != null && te.Source != null && HasSamePhrase(te, t) )
				{
					cb.SelectedItem =  te.Source.ToString();
					break;
				}
                else
                {
                    cb.SelectedIndex = -1;
                }
            }
        }

		/// <summary>
		/// Same phrase-based matching, selecting the stored geography string.
		/// </summary>
		private void LoadGeographical(TermbaseItem ci, ComboBox cb, Term t)
		{
			foreach (Term te in ci.Concept.ConceptTerms)
			{
				if (te != null && te.Geography != null && HasSamePhrase(te, t) )
				{
					cb.SelectedItem =  te.Geography.ToString();
					break;
				}
                else
                {
                    cb.SelectedIndex = -1;
                }
            }
        }
		#endregion
		
		/// <summary>
		/// Compares Phrase with string equality, which is ordinal and case-sensitive; a null term
		/// never matches.
		/// </summary>
		private bool HasSamePhrase(Term t1, Term t2)
		{
            return (t1 != null && t2 != null && t1.Phrase == t2.Phrase);
		}
		
		/// <summary>
		/// Resets the box to a blank string.Empty entry followed by the names sorted by the code
		/// key. Because code and name are delegates rather than expression trees, OrderBy and
		/// Select bind to the Enumerable versions, so the whole table is read and sorted in memory.
		/// Clearing the items also drops the current selection.
		/// </summary>
		private void InitComboBoxItem<T, TKey>(ComboBox comboBox, IEnumerable<T> table, 
		                                       Func<T, TKey> code, Func<T, string> name) where T : class
		{
			comboBox.Items.Clear();
			comboBox.Items.Add(string.Empty);
			IEnumerable<string> items = table.AsQueryable().OrderBy(code).Select(name);
			foreach (string tempString in items)
			{
				comboBox.Items.Add(tempString);
			}
		}
		#region ButtonTextBox
		/// <summary>
		/// Lets the user pick an existing image file. On OK, the concept's Image is created if
		/// needed, its Target and the location box get the path, and the picture is shown.
		/// Cancelling changes nothing, and the display text is never touched.
		/// </summary>
		private void OnBrowseButtonClick(object sender, RoutedEventArgs e)
		{				
			using (System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog())
			{
				openFileDialog.CheckFileExists = true;
				openFileDialog.RestoreDirectory = true;
				Dialog.AddFilterExtensionList(openFileDialog, "Image Files", FileExtensions.Image);

				var dialogResult = openFileDialog.ShowDialog();
				if (dialogResult != System.Windows.Forms.DialogResult.OK)
				{
					return;
				}
				if (CurrentItem.Concept.Image == null)
				{
					CurrentItem.Concept.Image = new ExternalReference();
				}
				CurrentItem.Concept.Image.Target = openFileDialog.FileName;
				
				mImageLocationTextBox.Text = openFileDialog.FileName;
				mImage.Source = new BitmapImage(new Uri(CurrentItem.Concept.Image.Target));
			}
		}

		#endregion
		
		#region SearchFilter

		private void OnKeyDownSearchFilter(object sender, KeyEventArgs e)
		{
			// Enter applies the filter with null event args, which the apply handler never reads.
			if (e.Key == Key.Return) // that's the enter key
			{
				OnApplyFilterTriggered(sender, null);
			}
		}
		
		/// <summary>
		/// Keeps each concept once if any of its phrases contains the filter text, ignoring case
		/// through ToLower in the current culture. For the filter "AT", the phrase "Cat" matches
		/// because "cat" contains "at". An empty box restores all concepts, and either way the grid
		/// is rebuilt with its first row selected.
		/// </summary>
		private void OnApplyFilterTriggered(object sender, RoutedEventArgs e)
		{            
			if (mFilterTextBox.Text != "")
			{
				FilteredConcepts = new List<Concept>();
				foreach ( Concept c in Termbase.Concepts )
				{
					foreach ( Term t in c.ConceptTerms )
					{
						if ( t.Phrase.ToLower().Contains(mFilterTextBox.Text.ToLower()) )
						{
							FilteredConcepts.Add(c);
							break;
						}
					}
				}
			}
			else
			{
				FilteredConcepts = TermbaseDataContext.Concepts.ToList();
			}
			UpdateDataGridFilteredAndSelectFirstOrNone();
		}
		#endregion

		/// <summary>
		/// Clears the text and shows all concepts, but unlike applying the filter it leaves the
		/// selection to the grid.
		/// </summary>
		private void OnClearFilterButtonClick(object sender, RoutedEventArgs e)
		{
			mFilterTextBox.Text = "";
            FilteredConcepts = TermbaseDataContext.Concepts.ToList();
			UpdateDataGridFiltered();
		}

		/// <summary>
		/// Row headers number rows from 1, so the row at index 0 shows "1".
		/// </summary>
		private void TermDataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
		{
			e.Row.Header = (e.Row.GetIndex() + 1).ToString();
		}

		/// <summary>
		/// The Delete key does what DeleteSelectedRowAndUpdate does and then refreshes the command
		/// UI through CommandRouter.UpdateUI.
		/// </summary>
		private void TermDataGrid_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Delete)
			{
				foreach (DataRowView drv in TermDataGrid.SelectedItems)
				{
					if ( drv != null )
					{
						TermbaseDataContext.Concepts.DeleteObject(((drv.Row as DataRowWithConcept)).Concept);
					}
				}
                UpdateDataGridUnfilteredAndSelectFirstOrNone();

                CommandRouter.UpdateUI(BaseEditor);
            }
		}

		/// <summary>
		/// Selecting the "+" tab runs the add-language dialog; any other tab is just remembered as
		/// PreviouslySelectedTab. On OK with a new language, an empty term in that language is
		/// added to the concept of the grid's selected row and its tab is inserted before "+". The
		/// concept, language and phrase are then remembered, and the grid is refreshed with that
		/// concept selected, so the editor is rebuilt around the new tab.
		/// </summary>
		private void mTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			TabItem ti = (sender as TabControl).SelectedItem as TabItem;
			
			// Header.Equals resolves to the string's value comparison, so any header whose text is
			// "+" counts.
			if ( ti != null && ti != null &&  ti.Header.Equals(TabAddHeader) )
			{
				using (AddLanguageDialog aldlg = new AddLanguageDialog())
				{
					var dialogResult = aldlg.Run(BaseEditor);
					
					if ( dialogResult != System.Windows.Forms.DialogResult.OK)
					{
						// Cancelling returns to the previous tab, or to the first tab when none
						// was recorded.
						mTabControl.SelectedItem = PreviouslySelectedTab != null ? PreviouslySelectedTab : mTabControl.Items[0];
						return;
					}
					
					bool noExists = true;
					foreach (TabItem tabitem in mTabControl.Items)
					{
						if ( tabitem.Content is LingoTermbaseLanguageSpecificContentControl )
						{
							// Language codes are compared here, while tab headers hold language
							// names.
							if ((tabitem.Content as LingoTermbaseLanguageSpecificContentControl).LSCCLanguage.Code == aldlg.Language )
							{
								noExists = false;
								UserAssistent ua = new UserAssistent();
								ua.ConfirmOK("That Language Tab already exists.");
								mTabControl.SelectedItem = PreviouslySelectedTab != null ? PreviouslySelectedTab : mTabControl.Items[0];
								break;
							}
						}
					}

					if ( noExists )
					{					
						TabItem newTabItem = new TabItem();
						newTabItem.Background = new SolidColorBrush(Colors.White);
						
						LingoTermbaseLanguageSpecificContentControl lscc = new LingoTermbaseLanguageSpecificContentControl();
						Term t = new Term();
						t.Phrase = "";
						t.Language = TermbaseDataContext.AcquireLanguage(aldlg.Language);
						t.CreationDate = DateTime.Now;
						// The concept comes from the grid's selected row rather than CurrentItem,
						// so a row must be selected.
						lscc.Concept = ((TermDataGrid.SelectedItem as DataRowView).Row as DataRowWithConcept).Concept;
						lscc.Concept.ConceptTerms.Add(t);
						lscc.Term = t;
						lscc.TermbaseItem = CurrentItem;
						lscc.LingoTermbaseTermDisplay = this;	
						newTabItem.Content = lscc;
						// Inserting before the last item keeps "+" as the final tab.
						mTabControl.Items.Insert(mTabControl.Items.Count - 1, newTabItem);
						
						newTabItem.Header = lscc.Term.Language.Name;
						PreviouslySelectedTab = newTabItem;
						
                        // The remembered concept, language and empty phrase let the reload after
                        // the grid refresh select this tab.
                        MemorizeConceptLanguageAndPhrase(lscc.Concept, t.Language.Name, t.Phrase);
						
						// it creates the data row immediately
						TermDataGrid.UnselectAll();
						UpdateDataGridAndSelectWithConcept(lscc.Concept);
					}
				}
			}
			else
			{
				PreviouslySelectedTab = ti;
			}
		}
		
		private void UserControl_KeyDown(object sender, KeyEventArgs e)
		{
			if ( e.Key == Key.S && Keyboard.Modifiers.HasFlag(ModifierKeys.Control) && !Keyboard.Modifiers.HasFlag(ModifierKeys.Alt) && !Keyboard.Modifiers.HasFlag(ModifierKeys.Shift) && !Keyboard.Modifiers.HasFlag(ModifierKeys.Windows) )
			{
			}
		}
	}
}
