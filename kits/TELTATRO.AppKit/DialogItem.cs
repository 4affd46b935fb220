namespace TELTATRO.AppKit {
	/// <summary>
	/// An entry of a list control or a combo box: a value shown as a label.
	/// </summary>
	public class DialogItem {
		/// <summary>The item value shown as label.</summary>
		public DialogItem(object value, string label) {
			Value = value;
			Label = label;
		}

		/// <summary>The item whose value and label are value.</summary>
		public DialogItem(string value) : this(value, value) {
		}

		/// <summary>The value the item stands for.</summary>
		public object Value { get; private set; }

		/// <summary>The text shown.</summary>
		public string Label { get; private set; }

		/// <summary>The label.</summary>
		public override string ToString() {
			return Label;
		}
	}
}
