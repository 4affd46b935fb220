using System.Collections.Generic;

namespace TELTATRO.AppKit {
	/// <summary>
	/// Content that can take in the pieces that follow it.
	/// </summary>
	public interface IJoinable : IMalleable {
		/// <summary>Appends others to this one.</summary>
		void Join(IEnumerable<IJoinable> others);
	}
}
