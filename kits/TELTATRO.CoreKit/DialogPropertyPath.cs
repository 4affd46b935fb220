using System;
using System.Globalization;

namespace TELTATRO.CoreKit {
	/// <summary>
	/// A property path built by dialogs and panes from names and row numbers, e.g. row, 3, attribute, Translation.
	/// Dialogs write such paths as text with <see cref="Delimiter"/>: "attribute_Name".
	/// </summary>
	public class DialogPropertyPath : PropertyPath {
		/// <summary>The delimiter of dialog paths and of dialogs' property bags.</summary>
		public const char Delimiter = '_';

		/// <summary>The path made of the given tokens; numbers become their invariant text.</summary>
		public DialogPropertyPath(params object[] tokens) : base(Array.ConvertAll(tokens, t => Convert.ToString(t, CultureInfo.InvariantCulture))) {
		}
	}
}
