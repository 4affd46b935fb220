namespace TELTATRO.AppKit {
	/// <summary>The kind of control that shows a command in a tool strip.</summary>
	public enum CommandControlType {
		/// <summary>A button, or a menu item.</summary>
		Button,
		/// <summary>A combo box choosing the command's argument.</summary>
		ComboBox,
		/// <summary>A number box choosing the command's argument.</summary>
		NumericUpDown,
		/// <summary>A group of commands: a drop-down menu.</summary>
		GroupBar
	}
}
