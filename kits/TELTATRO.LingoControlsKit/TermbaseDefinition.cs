/*
 * Shows a pair of termbase terms, a source and a target, as a panel of labels, and hides every row
 * whose value is missing. Callers set SourceTerm and TargetTerm and then call UpdateUIProcess,
 * which redraws the panel. UpdateUIProcess first collapses every row through ClearAllVisibility.
 * It then turns each row back on through a ChangeVisibility overload, using a CheckNullEmpty test
 * or one of the parent-concept helpers. Concept-level rows (subject, default definition, default
 * source, image) come from the source term's ParentConcept only. The target term supplies only its
 * own per-term rows.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using TELTATRO.LingoTermbaseKit;
using TELTATRO.CoreKit;
using TELTATRO.LingoTermbaseKit.GeneratedDatabaseModel;
using System.Linq;

namespace TELTATRO.LingoControlsKit
{
	public partial class TermbaseDefinition : UserControl
	{
		/// <summary>
		/// Backing fields for the two terms. Both start as null, so the panel stays empty until
		/// both are assigned and a refresh is run.
		/// </summary>
		private TermbaseTerm mSourceTerm;
		private TermbaseTerm mTargetTerm;

		public TermbaseDefinition()
		{
			// The caption texts are set after InitializeComponent because the named labels exist
			// only once the markup has loaded. The closing ClearAllVisibility call keeps every row
			// hidden until UpdateUIProcess runs.
			InitializeComponent();
			this.mSourceTerm = null;
			this.mTargetTerm = null;
			this.mImageToggleTextBlock.Text = "Image";
			this.mSubjectFieldTitle.Content = "Subject:";
			this.mSubjectSourceTitle.Content = "Source:";
			this.mSubjectDefinitionFieldTitle.Content = "Definition:";
			this.mSourcePhraseLanguage.Content = "Source Language";
			this.mSourcePhraseText.Content = "Source Phrase";
			this.mSourceContextTitle.Content = "Context:";
			this.mSourcePartOfSpeechTitle.Content = "Part of Speech:";
			this.mSourceTypeTitle.Content = "Type:";
			this.mSourceLocationTitle.Content = "Location:";
			this.mSourceCustomerTitle.Content = "Customer:";
			this.mSourceGenderTitle.Content = "Gender:";
			this.mSourceGeographicalUsageTitle.Content = "Geographical:";
			this.mSourceProjectTitle.Content = "Project:";
			this.mSourceSourceTitle.Content = "Term Source:";
			this.mSourceUsageTitle.Content = "Usage:";
			this.mTargetPhraseLanguage.Content = "Target Language";
			this.mTargetPhraseText.Content = "Target Phrase";
			this.mTargetDefinitionTitle.Content = "Definition:";
			this.mTargetContextTitle.Content = "Context:";
			this.mTargetPartOfSpeechTitle.Content = "Part of Speech:";
			this.mTargetTypeTitle.Content = "Type:";
			this.mTargetLocationTitle.Content = "Location:";
			this.mTargetCustomerTitle.Content = "Customer:";
			this.mTargetGenderTitle.Content = "Gender:";
			this.mTargetGeographicalUsageTitle.Content = "Geographical:";
			this.mTargetProjectTitle.Content = "Project:";
			this.mTargetSourceTitle.Content = "Term Source:";
			this.mTargetUsageTitle.Content = "Usage:";
			this.mSourceDefinitionTitle.Content = "Definition:";
			this.ClearAllVisibility();
		}

		/// <summary>
		/// Setting this property does not refresh the view. Call UpdateUIProcess after assigning
		/// the terms.
		/// </summary>
		public TermbaseTerm SourceTerm
		{
			get
			{
				return this.mSourceTerm;
			}
			set
			{
				this.mSourceTerm = value;
			}
		}

		public TermbaseTerm TargetTerm
		{
			get
			{
				return this.mTargetTerm;
			}
			set
			{
				this.mTargetTerm = value;
			}
		}

		/// <summary>
		/// Rebuilds the whole panel from the current terms. It can be called again after either
		/// term changes.
		/// </summary>
		public void UpdateUIProcess()
		{
			// Collapse everything first, so that rows filled for an earlier term pair don't stay
			// visible when the new terms lack those values.
			this.ClearAllVisibility();

			// Both terms are needed. If either is null, the method leaves the panel fully
			// collapsed, with no partial display.
			if(this.mSourceTerm == null || this.mTargetTerm == null)
				return;

			if (this.mSourceTerm.ParentConcept.Subject != null)
			{
				// The row is shown when the subject name differs from the empty string. A subject
				// of null takes the else branch, which hides the row.
				this.ChangeVisibility(this.mSourceTerm.ParentConcept.Subject.Name!="", this.mSubjectFieldTitle, this.mSubjectField, this.mSourceTerm.ParentConcept.Subject.Name);
			}
			else
			{
				// The bool false is passed only as a placeholder value. ChangeVisibility never
				// calls ToString on the value when visibility is false.
				this.ChangeVisibility(false,this.mSubjectFieldTitle, this.mSubjectField,false);
			}

			// The concept's language-neutral definition is shown only when
			// CheckOnParentConceptDefaultOnlyDefinition approves it. The text comes from the first
			// definition whose Language is null.
			this.ChangeVisibility(this.CheckOnParentConceptDefaultOnlyDefinition(this.mSourceTerm), this.mSubjectDefinitionFieldTitle, this.mSubjectDefinitionField, this.GetDefaultDefinitionFromParent(this.mSourceTerm));
			// The default source row is shown when any language-neutral definition carries a
			// non-empty Source.
			this.ChangeVisibility(this.CheckOnParentConceptDefaultSource(this.mSourceTerm), this.mSubjectSourceTitle, this.mSubjectSource, this.GetDefaultSourceFromParent(this.mSourceTerm));

			if (this.mSourceTerm.ParentConcept.Image != null)
			{
                // The image toggle appears only when the Url check reports that the target exists.
                // Otherwise it stays collapsed from ClearAllVisibility. The same target string is
                // then parsed by the Uri constructor, which throws for text that is not a valid
                // absolute URI.
                Url imageLocation = new Url(this.mSourceTerm.ParentConcept.Image.Target);
				if(imageLocation.DoesExist())
				{
					this.mImageToggleButton.Visibility = Visibility.Visible;
					BitmapImage image = new BitmapImage(new Uri(this.mSourceTerm.ParentConcept.Image.Target));
					this.mImage.Source = image;
				}
			}
			else
			{
				this.mImageToggleButton.Visibility = Visibility.Collapsed;
			}

			// Language and phrase text have no caption label, so the single-label overload is used
			// here.
			this.ChangeVisibility(this.CheckNullEmpty(this.mSourceTerm.Language), this.mSourcePhraseLanguage, this.mSourceTerm.Language);
			this.ChangeVisibility(this.CheckNullEmpty(this.mSourceTerm.Text), this.mSourcePhraseText, this.mSourceTerm.Text);
			this.ChangeVisibility(this.CheckNullEmpty(this.mSourceTerm.Context), this.mSourceContextTitle, this.mSourceContext, this.mSourceTerm.Context);
			this.ChangeVisibility(this.CheckNullEmpty(this.mSourceTerm.PartOfSpeech), this.mSourcePartOfSpeechTitle, this.mSourcePartOfSpeech, this.mSourceTerm.PartOfSpeech);
			this.ChangeVisibility(this.CheckNullEmpty(this.mSourceTerm.Type), this.mSourceTypeTitle, this.mSourceType, this.mSourceTerm.Type);
			this.ChangeVisibility(this.CheckNullEmpty(this.mSourceTerm.Location), this.mSourceLocationTitle, this.mSourceLocation, this.mSourceTerm.Location);
			this.ChangeVisibility(this.CheckNullEmpty(this.mSourceTerm.Customer), this.mSourceCustomerTitle, this.mSourceCustomer, this.mSourceTerm.Customer);
			this.ChangeVisibility(this.CheckNullEmpty(this.mSourceTerm.Gender), this.mSourceGenderTitle, this.mSourceGender, this.mSourceTerm.Gender);
			this.ChangeVisibility(this.CheckNullEmpty(this.mSourceTerm.GeographicalUsage), this.mSourceGeographicalUsageTitle, this.mSourceGeographicalUsage, this.mSourceTerm.GeographicalUsage);
			this.ChangeVisibility(this.CheckNullEmpty(this.mSourceTerm.Project), this.mSourceProjectTitle, this.mSourceProject, this.mSourceTerm.Project);
			this.ChangeVisibility(this.CheckNullEmpty(this.mSourceTerm.Source), this.mSourceSourceTitle, this.mSourceSource, this.mSourceTerm.Source);
			this.ChangeVisibility(this.CheckNullEmpty(this.mSourceTerm.Usage), this.mSourceUsageTitle, this.mSourceUsage,this.mSourceTerm.Usage);
			// When the term has no Definition object, the definition row stays collapsed from the
			// earlier ClearAllVisibility call.
			if (this.mSourceTerm.Definition != null)
			{
				this.ChangeVisibility(this.CheckNullEmpty(this.mSourceTerm.Definition.Content), this.mSourceDefinitionTitle, this.mSourceDefinition, this.mSourceTerm.Definition.Content);
			}

			// The target rows mirror the source rows. They use only the target term's own fields
			// and never its ParentConcept.
			this.ChangeVisibility(this.CheckNullEmpty(this.mTargetTerm.Language), this.mTargetPhraseLanguage, this.mTargetTerm.Language);
			this.ChangeVisibility(this.CheckNullEmpty(this.mTargetTerm.Text), this.mTargetPhraseText, this.mTargetTerm.Text);
			this.ChangeVisibility(this.CheckNullEmpty(this.mTargetTerm.Context), this.mTargetContextTitle, this.mTargetContext, this.mTargetTerm.Context);
			this.ChangeVisibility(this.CheckNullEmpty(this.mTargetTerm.PartOfSpeech), this.mTargetPartOfSpeechTitle, this.mTargetPartOfSpeech, this.mTargetTerm.PartOfSpeech);
			this.ChangeVisibility(this.CheckNullEmpty(this.mTargetTerm.Type), this.mTargetTypeTitle, this.mTargetType, this.mTargetTerm.Type);
			this.ChangeVisibility(this.CheckNullEmpty(this.mTargetTerm.Location), this.mTargetLocationTitle, this.mTargetLocation, this.mTargetTerm.Location);
			this.ChangeVisibility(this.CheckNullEmpty(this.mTargetTerm.Customer), this.mTargetCustomerTitle, this.mTargetCustomer, this.mTargetTerm.Customer);
			this.ChangeVisibility(this.CheckNullEmpty(this.mTargetTerm.Gender), this.mTargetGenderTitle, this.mTargetGender, this.mTargetTerm.Gender);
			this.ChangeVisibility(this.CheckNullEmpty(this.mTargetTerm.GeographicalUsage), this.mTargetGeographicalUsageTitle, this.mTargetGeographicalUsage, this.mTargetTerm.GeographicalUsage);
			this.ChangeVisibility(this.CheckNullEmpty(this.mTargetTerm.Project), this.mTargetProjectTitle, this.mTargetProject, this.mTargetTerm.Project);
			this.ChangeVisibility(this.CheckNullEmpty(this.mTargetTerm.Source), this.mTargetSourceTitle, this.mTargetSource, this.mTargetTerm.Source);
			this.ChangeVisibility(this.CheckNullEmpty(this.mTargetTerm.Usage), this.mTargetUsageTitle, this.mTargetUsage, this.mTargetTerm.Usage);
			if (this.mTargetTerm.Definition != null)
			{
				this.ChangeVisibility(this.CheckNullEmpty(this.mTargetTerm.Definition.Content), this.mTargetDefinitionTitle, this.mTargetDefinition, this.mTargetTerm.Definition.Content);
			}
		}

		/// <summary>
		/// Decides whether the concept's language-neutral definition should be displayed. An empty
		/// definition list gives false.
		/// </summary>
		private bool CheckOnParentConceptDefaultOnlyDefinition(TermbaseTerm term)
		{
			var returnValue = true;
			if (term.ParentConcept.Definitions.Count == 0)
			{
				return false;
			}

			if(term.ParentConcept.Definitions.Count == 1)
				if (term.ParentConcept.Definitions.FirstOrDefault().Language == null)
					if (term.ParentConcept.Definitions.FirstOrDefault().Content == null || term.ParentConcept.Definitions.FirstOrDefault().Content.ToString() == "")
						return returnValue;
				

			// Walks the definitions in list order, so the first decisive entry wins. It returns
			// false when it meets a language-specific definition with content, or a
			// language-neutral one with no content. For example, [neutral "A"] gives true, while
			// [neutral "A", "en" "B"] reaches the second entry and gives false. The ToList copy
			// lets the loop enumerate a snapshot of the collection.
			foreach (Definition definition in term.ParentConcept.Definitions.ToList())
			{
				if (definition.Language != null && definition.Content != null && definition.Content.ToString() != "")
				{
					returnValue = false;
					break;
				}
				if (definition.Language == null)
				{
					if (definition.Content == null || definition.Content.ToString() == "")
					{
						return false;
					}
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Returns the content of the first definition whose Language is null. It returns the empty
		/// string when that content is null or when there is no such definition.
		/// </summary>
		private string GetDefaultDefinitionFromParent(TermbaseTerm term)
		{
			foreach (Definition definition in term.ParentConcept.Definitions.ToList())
			{
				if (definition.Language == null)
				{
					return definition.Content == null ? "" : definition.Content.ToString();
				}
			}
			return "";
		}
		/// <summary>
		/// True as soon as any language-neutral definition has a non-null, non-empty Source. An
		/// empty list or no match gives false.
		/// </summary>
		private bool CheckOnParentConceptDefaultSource(TermbaseTerm term)
		{
			if (term.ParentConcept.Definitions.Count == 0)
			{
				return false;
			}
			foreach (Definition definition in term.ParentConcept.Definitions.ToList())
			{
				if (definition.Language == null && definition.Source != null && definition.Source.ToString() != "")
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the Source of the first language-neutral definition whose Source is non-null, or
		/// the empty string when none has one.
		/// </summary>
		private string GetDefaultSourceFromParent(TermbaseTerm term)
		{
			foreach (Definition definition in term.ParentConcept.Definitions.ToList())
			{
				if (definition.Language == null && definition.Source != null)
				{
					return definition.Source.ToString();
				}
			}
			return "";
		}

		/// <summary>
		/// Generic, so it accepts strings and non-string field types alike by testing their
		/// ToString text. For example, null gives false, "" gives false, and "noun" gives true.
		/// </summary>
		private bool CheckNullEmpty<T>(T checkee)
		{
			return checkee != null && checkee.ToString() != "";
		}
		/// <summary>
		/// Overload for rows without a caption. When visibility is false, the content is cleared to
		/// "" and ToString is never called on the value.
		/// </summary>
		private void ChangeVisibility<T>(bool isGoingToBeVisible, Label label, T displayingString)
		{
			label.Visibility = isGoingToBeVisible ? Visibility.Visible : Visibility.Collapsed;
			label.Content = isGoingToBeVisible ? displayingString.ToString() : "";
		}

		/// <summary>
		/// Overload for a caption plus a Label field. Caption and field always share one
		/// visibility.
		/// </summary>
		private void ChangeVisibility<T>(bool isGoingToBeVisible, Label titleLabel, Label fieldLabel, T displayingString)
		{
			titleLabel.Visibility = isGoingToBeVisible ? Visibility.Visible : Visibility.Collapsed;
			fieldLabel.Visibility = isGoingToBeVisible ? Visibility.Visible : Visibility.Collapsed;
			fieldLabel.Content = isGoingToBeVisible ? displayingString.ToString() : "";
		}

		/// <summary>
		/// Overload for a caption plus a TextBlock field, which sets Text instead of Content. The
		/// compiler picks among these overloads from the declared type of the field control passed
		/// in.
		/// </summary>
		private void ChangeVisibility<T>(bool isGoingToBeVisible, Label titleLabel, TextBlock fieldTextBlock, T displayingString)
		{
			titleLabel.Visibility = isGoingToBeVisible ? Visibility.Visible : Visibility.Collapsed;
			fieldTextBlock.Visibility = isGoingToBeVisible ? Visibility.Visible : Visibility.Collapsed;
			fieldTextBlock.Text = isGoingToBeVisible ? displayingString.ToString() : "";
		}

		/// <summary>
		/// Collapses every row and the image toggle. It touches only Visibility, so old label text
		/// stays until ChangeVisibility overwrites it. It is public so a host can blank the panel
		/// without supplying terms.
		/// </summary>
		public void ClearAllVisibility()
		{
			this.mSubjectFieldTitle.Visibility = Visibility.Collapsed;
			this.mSubjectField.Visibility = Visibility.Collapsed;
			this.mSubjectSourceTitle.Visibility = Visibility.Collapsed;
			this.mSubjectSource.Visibility = Visibility.Collapsed;
			this.mSubjectDefinitionFieldTitle.Visibility = Visibility.Collapsed;
			this.mSubjectDefinitionField.Visibility = Visibility.Collapsed;
			this.mImageToggleButton.Visibility = Visibility.Collapsed;

			// Source-term rows: each caption is collapsed together with its value control, except
			// language and phrase text, which are single labels.
			this.mSourcePhraseLanguage.Visibility = Visibility.Collapsed;
			this.mSourcePhraseText.Visibility = Visibility.Collapsed;
			this.mSourceContextTitle.Visibility = Visibility.Collapsed;
			this.mSourceContext.Visibility = Visibility.Collapsed;
			this.mSourcePartOfSpeechTitle.Visibility = Visibility.Collapsed;
			this.mSourcePartOfSpeech.Visibility = Visibility.Collapsed;
			this.mSourceTypeTitle.Visibility = Visibility.Collapsed;
			this.mSourceType.Visibility = Visibility.Collapsed;
			this.mSourceLocationTitle.Visibility = Visibility.Collapsed;
			this.mSourceLocation.Visibility = Visibility.Collapsed;
			this.mSourceCustomerTitle.Visibility = Visibility.Collapsed;
			this.mSourceCustomer.Visibility = Visibility.Collapsed;
			this.mSourceGenderTitle.Visibility = Visibility.Collapsed;
			this.mSourceGender.Visibility = Visibility.Collapsed;
			this.mSourceGeographicalUsageTitle.Visibility = Visibility.Collapsed;
			this.mSourceGeographicalUsage.Visibility = Visibility.Collapsed;
			this.mSourceProjectTitle.Visibility = Visibility.Collapsed;
			this.mSourceProject.Visibility = Visibility.Collapsed;
			this.mSourceSourceTitle.Visibility = Visibility.Collapsed;
			this.mSourceSource.Visibility = Visibility.Collapsed;
			this.mSourceUsageTitle.Visibility = Visibility.Collapsed;
			this.mSourceUsage.Visibility = Visibility.Collapsed;
			this.mSourceDefinitionTitle.Visibility = Visibility.Collapsed;
			this.mSourceDefinition.Visibility = Visibility.Collapsed;

			// Target-term rows, collapsed in the same pairs as the source rows above.
			this.mTargetPhraseLanguage.Visibility = Visibility.Collapsed;
			this.mTargetPhraseText.Visibility = Visibility.Collapsed;
			this.mTargetContextTitle.Visibility = Visibility.Collapsed;
			this.mTargetContext.Visibility = Visibility.Collapsed;
			this.mTargetPartOfSpeechTitle.Visibility = Visibility.Collapsed;
			this.mTargetPartOfSpeech.Visibility = Visibility.Collapsed;
			this.mTargetTypeTitle.Visibility = Visibility.Collapsed;
			this.mTargetType.Visibility = Visibility.Collapsed;
			this.mTargetLocationTitle.Visibility = Visibility.Collapsed;
			this.mTargetLocation.Visibility = Visibility.Collapsed;
			this.mTargetCustomerTitle.Visibility = Visibility.Collapsed;
			this.mTargetCustomer.Visibility = Visibility.Collapsed;
			this.mTargetGenderTitle.Visibility = Visibility.Collapsed;
			this.mTargetGender.Visibility = Visibility.Collapsed;
			this.mTargetGeographicalUsageTitle.Visibility = Visibility.Collapsed;
			this.mTargetGeographicalUsage.Visibility = Visibility.Collapsed;
			this.mTargetProjectTitle.Visibility = Visibility.Collapsed;
			this.mTargetProject.Visibility = Visibility.Collapsed;
			this.mTargetSourceTitle.Visibility = Visibility.Collapsed;
			this.mTargetSource.Visibility = Visibility.Collapsed;
			this.mTargetUsageTitle.Visibility = Visibility.Collapsed;
			this.mTargetUsage.Visibility = Visibility.Collapsed;
			this.mTargetDefinitionTitle.Visibility = Visibility.Collapsed;
			this.mTargetDefinition.Visibility = Visibility.Collapsed;
		}
	}
}
