namespace TELTATRO.AppKit {
	/// <summary>
	/// Names of the dialog control properties set with <see cref="Dialog.SetControlProperty(System.Windows.Forms.Control, ControlProperties, object)"/>.
	/// </summary>
	public enum ControlProperties {
		/// <summary>Remember the control's value between runs of the dialog.</summary>
		savevalue,
		/// <summary>Remember the entries of the control's list (recently used values).</summary>
		saveitems
	}
}
