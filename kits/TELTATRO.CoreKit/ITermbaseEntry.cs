using System.Collections.Generic;

namespace TELTATRO.CoreKit {
	/// <summary>An entry (concept) of a termbase: terms that mean the same.</summary>
	public interface ITermbaseEntry {
		/// <summary>The entry's terms, in all languages.</summary>
		IEnumerable<ITermbaseTerm> Terms { get; }
	}
}
