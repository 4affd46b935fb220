using System.Collections.Generic;
using System.Linq;
using TELTATRO.CoreKit;
using TELTATRO.LingoTermbaseKit.GeneratedDatabaseModel;

namespace TELTATRO.LingoTermbaseKit {
	/// <summary>A concept of a termbase, seen as a termbase entry.</summary>
	public class TermbaseEntry : ITermbaseEntry {
		private readonly Concept mConcept;

		/// <summary>The entry of a concept.</summary>
		public TermbaseEntry(Concept concept) {
			mConcept = concept;
		}

		/// <inheritdoc/>
		public IEnumerable<ITermbaseTerm> Terms {
			// The term list is copied when Terms is read; each enumeration wraps every term in a
			// new TermbaseTerm.
			get { return mConcept.ConceptTerms.ToList().Select(t => (ITermbaseTerm)new TermbaseTerm(t, mConcept)); }
		}
	}
}
