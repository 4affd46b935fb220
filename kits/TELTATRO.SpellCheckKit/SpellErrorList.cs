using System.Collections.Generic;

namespace TELTATRO.SpellCheckKit {
	/// <summary>The spelling errors of a checked text, in text order.</summary>
	public class SpellErrorList : List<SpellError> {
	}
}
