using System.Collections.Generic;

namespace TELTATRO.AppKit {
	/// <summary>
	/// A list of <see cref="DialogItem"/>s, as filled into combo boxes and command drop-downs.
	/// </summary>
	public class DialogItemList : List<DialogItem> {
		/// <summary>The first item whose value equals value, or null.</summary>
		public DialogItem FindItemWithValue(object value) {
			return Find(item => Equals(item.Value, value));
		}

		/// <summary>The first item labelled label, or null.</summary>
		public DialogItem FindItemWithLabel(string label) {
			return Find(item => item.Label == label);
		}
	}
}
