namespace TELTATRO.AppKit {
	/// <summary>Why files are checked out of source control.</summary>
	public enum CheckOutAction {
		/// <summary>To change them.</summary>
		Modification
	}
}
