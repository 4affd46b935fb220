using System.Linq;
using TELTATRO.CoreKit;
using TELTATRO.LingoTermbaseKit.GeneratedDatabaseModel;

namespace TELTATRO.LingoTermbaseKit {
	/// <summary>A term: typed in by the user, or read from a concept of a termbase.</summary>
	public class TermbaseTerm : ITermbaseTerm {
		/// <summary>A term typed in, without part of speech or type.</summary>
		public TermbaseTerm(string language, string text, string context)
			: this(language, text, context, null, null) {
		}

		/// <summary>A term typed in.</summary>
		public TermbaseTerm(string language, string text, string context, int? partOfSpeech, int? type) {
			Language = language;
			Text = text;
			Context = context;
			PartOfSpeech = partOfSpeech;
			Type = type;
		}

		/// <summary>A term of a concept of a termbase.</summary>
		public TermbaseTerm(Term term, Concept parentConcept)
			: this(term.Language?.Code, term.Phrase, term.Context,
				term.PartOfSpeech == null ? (int?)null : (int)term.PartOfSpeech.id,
				term.TermType == null ? (int?)null : (int)term.TermType.id) {
			// Language holds the language code, null when the term has none; part of speech and
			// type are the ids of the linked records, null when unset.
			ParentConcept = parentConcept;
			Location = term.Location?.Name;
			Customer = term.Customer?.Name;
			Gender = term.Gender?.Name;
			GeographicalUsage = term.Geography;
			Project = term.Project?.Name;
			Source = term.Source;
			Usage = term.Usage?.Name;
			// Language is already set by the chained constructor here. Only a definition whose
			// language code equals the term's is taken, so a language-less default is never
			// chosen; null without a parent concept or a match.
			Definition = parentConcept?.Definitions.FirstOrDefault(d => d.Language != null && d.Language.Code == Language);
		}

		/// <inheritdoc/>
		public string Language { get; private set; }

		/// <inheritdoc/>
		public string Text { get; private set; }

		/// <inheritdoc/>
		public string Context { get; private set; }

		/// <inheritdoc/>
		public int? PartOfSpeech { get; private set; }

		/// <inheritdoc/>
		public int? Type { get; private set; }

		/// <summary>Where the term is used (a term read from a termbase), or null.</summary>
		public string Location { get; private set; }

		/// <summary>The customer the term is for, or null.</summary>
		public string Customer { get; private set; }

		/// <summary>The grammatical gender, or null.</summary>
		public string Gender { get; private set; }

		/// <summary>The region the term is used in, or null.</summary>
		public string GeographicalUsage { get; private set; }

		/// <summary>The project the term is for, or null.</summary>
		public string Project { get; private set; }

		/// <summary>Where the term comes from, or null.</summary>
		public string Source { get; private set; }

		/// <summary>The usage (preferred, admitted, ...), or null.</summary>
		public string Usage { get; private set; }

		/// <summary>The concept's definition in the term's language, or null.</summary>
		public Definition Definition { get; private set; }

		/// <summary>The concept the term was read from (null for a term typed in).</summary>
		public Concept ParentConcept { get; private set; }

		/// <summary>The phrase.</summary>
		public override string ToString() {
			return Text;
		}
	}
}
