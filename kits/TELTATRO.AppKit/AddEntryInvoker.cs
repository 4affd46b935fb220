namespace TELTATRO.AppKit {
	/// <summary>Adds a find in files match to the results pane (invoked on the pane's thread).</summary>
	public delegate void AddEntryInvoker(FindInFileEntry entry);
}
