using System;

namespace TELTATRO.XmlTextKit {
	/// <summary>The kinds of change made to a text since it was loaded.</summary>
	[Flags]
	public enum EditActions {
		/// <summary>Unchanged.</summary>
		None = 0,
		/// <summary>Text was typed, pasted or inserted.</summary>
		Insert = 1,
		/// <summary>Text was deleted or cut.</summary>
		Delete = 2
	}
}
