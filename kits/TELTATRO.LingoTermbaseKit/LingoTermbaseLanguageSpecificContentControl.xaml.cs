/*
 * Edits the terms of one concept in a single language: a grid lists the phrases in Phrases, and
 * selecting a row shows the matching term-specific control in a stack panel. Term controls are
 * registered through AddTermAndSetLanguage, which fixes the language on its first call and rejects
 * terms of any other language afterwards. The add, remove, rename and Delete-key actions change
 * Concept.ConceptTerms directly. They then ask the owning LingoTermbaseTermDisplay to memorize the
 * concept, language and phrase and to refresh its term grid. Concept, Term and
 * LingoTermbaseTermDisplay must be set by the owner before those actions run, since each of them
 * dereferences these properties.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TELTATRO.LingoTermbaseKit.GeneratedDatabaseModel;
using System.Windows;
using System.Windows.Controls;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.Collections.Specialized;
using System.Windows.Data;

namespace TELTATRO.LingoTermbaseKit
{
    /// <summary>
    /// Mutable wrapper around a string, so the phrase grid can bind each row to a Value property. A
    /// rename changes Value in place rather than replacing the item.
    /// </summary>
    public class StringValue
    {
        private string mValue;
        public StringValue(string s)
        {
            mValue = s;
        }

        public string Value
        {
            set
            {
                mValue = value;
            }
            get
            {
                return mValue;
            }
        }
    }

    /// <summary>
    /// Interaction logic for LingoTermbaseLanguageSpecificContentControl.xaml
    /// </summary>
    public partial class LingoTermbaseLanguageSpecificContentControl : UserControl
    {
        /// <summary>
        /// An empty string means no language has been fixed yet; AddTermAndSetLanguage sets it from
        /// the first term it receives.
        /// </summary>
        private string mLSCCLanguageString;
        private Language mLSCCLanguage;
        /// <summary>
        /// Term-specific controls registered through AddTermAndSetLanguage;
        /// PhraseDataGridSelectionChanged picks one from this list by phrase to show in
        /// mStackPanel.
        /// </summary>
        private List<LingoTermbaseTermSpecificContentControl> mListOfTermSpecificContentControls;
        /// <summary>
        /// Phrase of the row as it was when editing began. It is null outside an edit, and
        /// CellEditEnding uses it to find the term being renamed.
        /// </summary>
        private String mPreEditPhraseName;
        
        public Language LSCCLanguage
        {
            set
            {
                mLSCCLanguage = value;
            }
            get
            {
                return mLSCCLanguage;
            }
        }

        public string LSCCLanguageString
        {
            set
            {
                mLSCCLanguageString = value;
            }
            get
            {
                return mLSCCLanguageString;
            }
        }

        public List<LingoTermbaseTermSpecificContentControl> ListOfTermSpecificContents
        {
            get
            {
                return mListOfTermSpecificContentControls;
            }
        }

        /// <summary>
        /// Rows of dgPhrase. Any add or remove re-evaluates whether the Add button is enabled.
        /// </summary>
        public ObservableCollection<StringValue> Phrases
        {
            get; set;
        }

        public Term Term { get; set; }
        public Concept Concept { get; set; }
        public TermbaseItem TermbaseItem { get; set; }
        public LingoTermbaseTermDisplay LingoTermbaseTermDisplay { get; set; }

        public LingoTermbaseLanguageSpecificContentControl()
        {
            mListOfTermSpecificContentControls = new List<LingoTermbaseTermSpecificContentControl>();
            mLSCCLanguageString = "";

            Phrases = new ObservableCollection<StringValue>();
            Phrases.CollectionChanged += new NotifyCollectionChangedEventHandler(Phrases_CollectionChanged);

            InitializeComponent();
            dgPhrase.ItemsSource = Phrases;
            dgPhrase.SelectionChanged += new SelectionChangedEventHandler(PhraseDataGridSelectionChanged);
            dgPhrase.SelectedIndex = 0;
            
            // Remove starts disabled and is enabled only once the grid reports a selection change.
            btnRemove.IsEnabled = false;
            imgBtnAdd.Source = new System.Windows.Media.Imaging.BitmapImage(new Url("resources:/Images/Buttons/imgBtnAdd.png").ToSystemUri());
            imgBtnRemove.Source = new System.Windows.Media.Imaging.BitmapImage(new Url("resources:/Images/Buttons/imgBtnRemove.png").ToSystemUri());
        }

        /// <summary>
        /// Refreshes the default collection view over Phrases. The grid then re-reads Value after
        /// StringValue objects are changed in place, because StringValue raises no change
        /// notification.
        /// </summary>
        public void RefreshGrid()
        {
            CollectionViewSource.GetDefaultView(dgPhrase.ItemsSource).Refresh();
        }

        /// <summary>
        /// Registers a term control for this language. The first term fixes the language: an empty
        /// LSCCLanguageString takes the term's language name, and the language is also passed to
        /// mDefinitionTextBox. A later term whose language name differs shows a message and is not
        /// added. The term is assigned to the control before the control joins the list.
        /// </summary>
        public void AddTermAndSetLanguage(LingoTermbaseTermSpecificContentControl tscc, Term ct)
        {
            if (LSCCLanguageString != "" && ct.Language.Name != LSCCLanguageString)
            {
                TELTATRO.AppKit.UserAssistent oUserAssistent = new TELTATRO.AppKit.UserAssistent();
                oUserAssistent.ConfirmOK("Trying to add to language that does not match. Please contact Northwind Labs");
                return;
            }
            else
            {
                if (LSCCLanguageString == "")
                {
                    mLSCCLanguage = ct.Language;
                    mLSCCLanguageString = ct.Language.Name;
                    mDefinitionTextBox.Language = ct.Language;
                }
   
                tscc.Term = ct;
                mListOfTermSpecificContentControls.Add(tscc);
            }
        }

        /// <summary>
        /// Removes the concept's term whose phrase equals the single selected row and whose
        /// language is this control's, then clears the selections and refreshes the owning display.
        /// With zero or several rows selected nothing is removed, but the refresh still runs.
        /// </summary>
        public void RemoveSelectedAndRefreshAllDataGrid()
        {
            if (dgPhrase.SelectedItems.Count == 1)
            {
                foreach (Term ct in Concept.ConceptTerms)
                {
                    if ((dgPhrase.SelectedItem as StringValue).Value == ct.Phrase && ct.Language == LSCCLanguage)
                    {

                        //if this is the last item in the concept then remove the whole concept
                        if (Concept.ConceptTerms.Count == 1)
                        {
                            TELTATRO.AppKit.UserAssistent oUserAssistent = new TELTATRO.AppKit.UserAssistent();

                            // Only if the user confirms is the term removed and the whole concept
                            // deleted from the data context. The display's concept list is then
                            // rebuilt from all concepts, which drops any filter.
                            if (oUserAssistent.ConfirmYesNo("This is the last term from this concept. Removing this will remove the concept and remove the filter on the grid. Continue with removing?"))
                            {
                                Concept.ConceptTerms.Remove(ct);
                                LingoTermbaseTermDisplay.TermbaseDataContext.Concepts.DeleteObject(Concept);
                                LingoTermbaseTermDisplay.FilteredConcepts = LingoTermbaseTermDisplay.TermbaseDataContext.Concepts.ToList<Concept>();
                            }

                            // The loop stops here even when the user declines, so in that case the
                            // term stays.
                            break;
                        }
                        else // default behavior just remove it and filter list again
                        {
                            Concept.ConceptTerms.Remove(ct);
                            // Breaking right after Remove keeps the foreach from continuing over
                            // the collection it just changed.
                            break;
                        }
                    }
                }
            }

            // Memorizes the concept and language with an empty phrase. Term must be non-null here
            // even when nothing was removed.
            LingoTermbaseTermDisplay.MemorizeConceptLanguageAndPhrase(Concept, Term.Language.Name, "");
            LingoTermbaseTermDisplay.TermDataGrid.UnselectAll();
            dgPhrase.UnselectAll();
            btnRemove.IsEnabled = false;
            LingoTermbaseTermDisplay.UpdateDataGridFiltered();
        }

        /// <summary>
        /// Swaps the term control shown in mStackPanel for the one whose Phrase matches the new
        /// selection, and enables Remove. If no control matches and the list is not empty, the
        /// first registered control is shown instead.
        /// </summary>
        public void PhraseDataGridSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is DataGrid)
            {
                bool selectionIsFromMemory = false;
                btnRemove.IsEnabled = true;

                //removes the old TSCC of previous selction
                foreach (UIElement uie in mStackPanel.Children)
                {
                    // Only the first term control found is removed. The break also ends the loop
                    // before it goes on over the changed Children collection.
                    if (uie is LingoTermbaseTermSpecificContentControl)
                    {
                        mStackPanel.Children.Remove(uie);
                        break;
                    }
                }

                //adds the new TSCC of new selected TSCC
                foreach (LingoTermbaseTermSpecificContentControl tscc in mListOfTermSpecificContentControls)
                {
                    // The selection may be null or something other than a StringValue, for example
                    // after UnselectAll; then no control matches.
                    if ((sender as DataGrid).SelectedItem is StringValue
                        && (((sender as DataGrid).SelectedItem as StringValue).Value == tscc.Phrase))
                    {
                        mStackPanel.Children.Add(tscc);
                        selectionIsFromMemory = true;
                    }
                }
                //if it is from database and not memory
                // avioed doing this if the list is 0
                if (!selectionIsFromMemory && mListOfTermSpecificContentControls.Count > 0)
                {
                    mStackPanel.Children.Add(mListOfTermSpecificContentControls[0]);
                } 
            }
        }

        /// <summary>
        /// Adds a blank term to the concept, copying language, part of speech, term type, location
        /// and reference term from this control's Term. It then memorizes the term with an empty
        /// phrase and refreshes the display. Add is left disabled until
        /// PhraseCheckEmptyAndTriggerAddButton runs and finds no blank phrase.
        /// </summary>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            Term newTerm = new Term();
            newTerm.Phrase = "";
            newTerm.Language = this.Term.Language;
            newTerm.language_id = this.Term.language_id;
            newTerm.PartOfSpeech = this.Term.PartOfSpeech;
            newTerm.part_of_speech_id = this.Term.part_of_speech_id;
            newTerm.TermType = this.Term.TermType;
            newTerm.Location = this.Term.Location;
            newTerm.location_id = this.Term.location_id;
            newTerm.ReferenceTerm = this.Term.ReferenceTerm;

            Concept.ConceptTerms.Add(newTerm);

            LingoTermbaseTermDisplay.MemorizeConceptLanguageAndPhrase(Concept, Term.Language.Name, newTerm.Phrase);
            LingoTermbaseTermDisplay.TermDataGrid.UnselectAll();
            LingoTermbaseTermDisplay.UpdateDataGridFiltered();
            btnAdd.IsEnabled = false;
        }

        private void btnRemove_Click(object sender, RoutedEventArgs e)
        {
            RemoveSelectedAndRefreshAllDataGrid();
        }

        /// <summary>
        /// Selects the first row whose Value equals phrase exactly, case-sensitive; if none
        /// matches, it falls back to the first row.
        /// </summary>
        public void SelectSpecificPhrase(string phrase)
        {
            foreach (StringValue sv in dgPhrase.Items)
            {
                if (sv.Value == phrase)
                {
                    dgPhrase.SelectedItem = sv;
                    return;
                }
            }
            //if not set to 0
            dgPhrase.SelectedIndex = 0;
        }

        /// <summary>
        /// Records the phrase before editing so CellEditEnding can locate the term being renamed.
        /// This requires a StringValue row to be selected.
        /// </summary>
        private void dgPhrase_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            mPreEditPhraseName = (dgPhrase.SelectedItem as StringValue).Value;
        }

        /// <summary>
        /// Commits a phrase rename, and a cancelled edit only clears the recorded name. New text
        /// that matches, ignoring case, another phrase of this language is rejected: the old text
        /// is put back and the display is refreshed unfiltered. Otherwise the term with the old
        /// phrase in this language, and its grid row, both take the new text. Example: renaming
        /// 'car' to 'Auto' is rejected when 'auto' exists, while 'car' to 'Car' is accepted,
        /// because the clash check skips the old phrase ignoring case.
        /// </summary>
        private void dgPhrase_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            if (e.EditAction == DataGridEditAction.Cancel)
            {
                mPreEditPhraseName = null;
                return;
            }

            foreach (Term ct in Concept.ConceptTerms)
            {
                //first check description
                if (ct.Phrase.ToLower() == (e.EditingElement as TextBox).Text.ToLower()
                    && mPreEditPhraseName != null && ct.Phrase.ToLower() != mPreEditPhraseName.ToLower()
                    && ct.Language == LSCCLanguage)
                {
                    TELTATRO.AppKit.UserAssistent oUserAssistent = new TELTATRO.AppKit.UserAssistent();
                    oUserAssistent.ConfirmOK("The phrase [" + ct.Phrase + "] already exists in this language.");

                    //recover old spelling, call again other functions to refresh all the data now correct all check now
                    (e.EditingElement as TextBox).Text = mPreEditPhraseName;
                    PhraseCheckEmptyAndTriggerAddButton();
                    LingoTermbaseTermDisplay.MemorizeConceptLanguageAndPhrase(Concept, Term.Language.Name, mPreEditPhraseName);
                    LingoTermbaseTermDisplay.TermDataGrid.UnselectAll();
                    LingoTermbaseTermDisplay.UpdateDataGridUnFiltered();

                    //exit now
                    return;
                }
            }

            //then check phrase in data grid and data source
            foreach (Term ct in Concept.ConceptTerms)
            {
                // Exact, case-sensitive match on the recorded old phrase; only the first such term
                // in this language is renamed.
                if (ct.Phrase == mPreEditPhraseName && ct.Language == LSCCLanguage) //compare to global, we don't know what element we are in
                {
                    //do data source update
                     //also check to make sure the phrase is different
                    if (ct.Phrase != (e.EditingElement as TextBox).Text)
                    {
                        ct.Phrase = (e.EditingElement as TextBox).Text;
                    }
                    
                    //do update on datagrid
                    foreach (StringValue sv in Phrases)
                    {
                        if (sv.Value == mPreEditPhraseName)
                        {
                            sv.Value = (e.EditingElement as TextBox).Text;
                        }
                    }
                    break;
                }
            }
            //fimally set global edit name null again
            mPreEditPhraseName = null;

            // The typed text is remembered as the phrase even when no term had the old phrase, and
            // the display is refreshed without refiltering.
            LingoTermbaseTermDisplay.MemorizeConceptLanguageAndPhrase(Concept, Term.Language.Name, (e.EditingElement as TextBox).Text);
            LingoTermbaseTermDisplay.TermDataGrid.UnselectAll();
            //NOT a wilter change so call datagrid unfilter
            LingoTermbaseTermDisplay.UpdateDataGridUnFiltered();
            PhraseCheckEmptyAndTriggerAddButton();
        }

        void Phrases_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            PhraseCheckEmptyAndTriggerAddButton();
        }

        /// <summary>
        /// Enables Add unless some phrase is empty or whitespace only. A null Value does not count
        /// as blank, and an empty collection leaves Add enabled. Example: phrases 'car' and '  '
        /// disable it.
        /// </summary>
        private void PhraseCheckEmptyAndTriggerAddButton()
        {
            bool addButtonEnabled = true;
            if (Phrases.Count > 0)
            {
                //first check desc
                foreach (StringValue sv in Phrases)
                {
                    if (sv.Value != null && sv.Value.Trim() == "")
                    {
                        addButtonEnabled = false;
                        break;
                    }
                }
            }
            btnAdd.IsEnabled = addButtonEnabled;
        }

        private void dgPhrase_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Delete removes the selected term unless the key comes from a TextBox, so pressing
            // Delete while editing a cell still edits the text.
            if (e.Key == Key.Delete && !(e.OriginalSource is TextBox))
            {
                this.RemoveSelectedAndRefreshAllDataGrid();
            }
        }
    }
}
