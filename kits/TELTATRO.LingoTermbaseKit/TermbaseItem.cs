/*
 * Wraps one Concept for display. Setting the concept rebuilds its distinct term languages and a
 * newline-joined phrase list per language, and moves one PropertyChanged handler from the old
 * concept's terms, definitions and subject to the new one's. Any of those changes is relayed as a
 * single TermbaseItemChange event. Disposing clears Concept, which detaches the handlers and
 * empties both lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using TELTATRO.LingoTermbaseKit.GeneratedDatabaseModel;

namespace TELTATRO.LingoTermbaseKit
{
	public class TermbaseItem : IDisposable
	{
		public event TermbaseItemChangeHandler TermbaseItemChange;
		
		private Concept mConcept;

		private bool mDisposed = false;

		private List<Tuple<string, string>> mTermLanguagePairStrings;
		private List<string> mConceptLanguages;
		public List<Tuple<string, string>> TermLanguagePairStrings
		{
			get { return this.mTermLanguagePairStrings; }
		}
		public List<string> ConceptLanguages
		{
			get { return this.mConceptLanguages; }
		}

		public Concept Concept
		{
			get { return this.mConcept; }
			set
			{
				// Returning on the same instance keeps handlers from being attached twice, which
				// would raise the event twice per change.
				if (this.mConcept == value)
					return;

				DetachHandlers(mConcept);
				AttachHandlers(value);
				// Languages must be rebuilt first, since the tuple pass loops over
				// ConceptLanguages; for a null concept both lists come out empty because that loop
				// never runs.
				UpdateConceptLanguages(value);
				UpdateTermLanguageTuples(value);

				this.mConcept = value;
			}
		}

		private void UpdateTermLanguageTuples(Concept c)
		{
			List<Tuple<string, string>> localTuples = new List<Tuple<string, string>>();

			foreach (string language in ConceptLanguages)
			{
				StringBuilder concatenatedTerms = new StringBuilder();
				foreach (Term t in c.ConceptTerms)
				{
					if (t.Language.Name == language)
					{
						concatenatedTerms.Append(t.Phrase);
						concatenatedTerms.Append("\n");
					}
				}
				// Every language came from at least one term, so the builder always ends in a
				// newline to drop; terms en:"a" and en:"b" give ("en", "a\nb").
				concatenatedTerms.Remove(concatenatedTerms.Length - 1, 1);
				localTuples.Add(new Tuple<string, string>(language, concatenatedTerms.ToString()));
			}

			mTermLanguagePairStrings = localTuples;
		}

		private void UpdateConceptLanguages(Concept c)
		{
			List<string> localConceptLanguages = new List<string>();

			bool executed = false;
			if (c != null)
			{
				foreach (Term t in c.ConceptTerms)
				{
					// A linear scan for an already listed language keeps first-seen order, so
					// terms in en, de, en yield [en, de].
					foreach (string s in localConceptLanguages)
					{
						if (s == t.Language.Name)
						{
							executed = true;
							break;
						}
					}

					if (!executed)
					{
						localConceptLanguages.Add(t.Language.Name);
					}
					executed = false;
				}
			}

			mConceptLanguages = localConceptLanguages;
		}

		private void AttachHandlers(Concept c)
		{
			if (c == null)
				return;

			c.PropertyChanged += new PropertyChangedEventHandler(SomethingChanged);
			if (c.ConceptTerms != null)
			{
				foreach (Term t in c.ConceptTerms)
				{
					t.PropertyChanged += new PropertyChangedEventHandler(SomethingChanged);
				}
			}
			if (c.Definitions != null)
			{
				foreach (Definition d in c.Definitions)
				{
					d.PropertyChanged += new PropertyChangedEventHandler(SomethingChanged);
				}
			}
			if (c.Subject != null)
			{
				c.Subject.PropertyChanged += new PropertyChangedEventHandler(SomethingChanged);
			}
		}

		private void DetachHandlers(Concept c)
		{
			if (c == null)
				return;

			// A fresh delegate removes the earlier one because delegates to the same method on the
			// same instance compare equal.
			c.PropertyChanged -= new PropertyChangedEventHandler(SomethingChanged);
			if (c.ConceptTerms != null)
			{
				foreach (Term t in c.ConceptTerms)
				{
					t.PropertyChanged -= new PropertyChangedEventHandler(SomethingChanged);
				}
			}
			if (c.Definitions != null)
			{
				foreach (Definition d in c.Definitions)
				{
					d.PropertyChanged -= new PropertyChangedEventHandler(SomethingChanged);
				}
			}
			if (c.Subject != null)
			{
				c.Subject.PropertyChanged -= new PropertyChangedEventHandler(SomethingChanged);
			}
		}

		private void SomethingChanged(object sender, PropertyChangedEventArgs arrrgh)
		{
			TermbaseItemChangeHandler handler = this.TermbaseItemChange;
			if (handler != null)
				handler(this, new EventArgs());
		}

		public bool CheckOnParentConceptDefaultOnlyDefinition(TermbaseTerm term)
		{
			#region check for only definition

			// Returns false when there are no definitions, and true for a lone default (null
			// Language) definition with empty content. Otherwise it scans in order: an empty
			// default gives false, a language definition with content gives false through
			// onlyDefault, whichever comes first; if neither appears the result is true.
			bool onlyDefault = true;
			//there's no definiton, so return right away.
			if (term.ParentConcept.Definitions.Count == 0)
			{
				return false;
			}
			//a single default definition without content
			if (term.ParentConcept.Definitions.Count == 1 && term.ParentConcept.Definitions.FirstOrDefault().Language == null)
			{
				if (term.ParentConcept.Definitions.FirstOrDefault().Content == null ||
					term.ParentConcept.Definitions.FirstOrDefault().Content.ToString() == "")
				{
					return true;
				}
			}

			foreach (Definition def in term.ParentConcept.Definitions)
			{
				//there's a definition for a language other than the default
				if (def.Language != null && def.Content != null && def.Content.ToString() != "")
				{
					onlyDefault = false;
					break;
				}
				if (def.Language == null)
				{
					//no content on the default.
					if (def.Content == null || def.Content.ToString() == "")
					{
						return false;
					}
				}
			}
			return onlyDefault;
			#endregion region
		}

		public string GetDefaultDefinitionFromParent()
		{
			// Reads from this item's Concept, not from a term's parent; the first definition with
			// no language wins, and null content gives an empty string.
			foreach (Definition def in Concept.Definitions)
			{
				if (def.Language == null)
				{
					return def.Content == null ? "" : def.Content.ToString();
				}
			}
			return "";
		}

		public string GetDefaultSourceFromParent()
		{
			foreach (Definition def in Concept.Definitions)
			{
				// A default definition without a source is skipped, so a later default that has
				// one can still be returned.
				if (def.Language == null && def.Source != null)
				{
					return def.Source.ToString();
				}
			}
			return "";
		}

		public bool CheckNullEmpty<T>(T checkee)
		{
			// True only when the value is non-null and its string form is not empty.
			if (checkee != null && checkee.ToString() != "")
				return true;
			else
				return false;
		}

		#region Disposing

		public void Dispose()
		{
			Dispose(true);
			// Use SupressFinalize in case a subclass
			// of this type implements a finalizer.
			GC.SuppressFinalize(this);
		}

		protected void Dispose(bool disposing)
		{
			// The flag makes repeated calls do nothing.
			if (!this.mDisposed)
			{
				// Indicate that the instance has been disposed.
				this.mDisposed = true;

				if (disposing)
				{
					// Runs only on the Dispose() path; the property setter does the detaching.
					Concept = null;
				}
			}
		}


		#endregion Disposing
	}
}
