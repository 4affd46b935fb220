namespace TELTATRO.AppKit {
	/// <summary>Handles an operation done, undone or redone.</summary>
	public delegate void OperationEventHandler(object sender, OperationEventArgs e);
}
