namespace TELTATRO.AppKit {
	/// <summary>
	/// An object whose changes are run as undoable operations: an editor.
	/// </summary>
	public interface IOperationOriginator {
		/// <summary>A new operation of this originator; add changes, then run it.</summary>
		Operation StartOperation(string name);

		/// <summary>The undo and redo stacks.</summary>
		OperationManager OperationManager { get; }

		/// <summary>The number of unsaved changes.</summary>
		int Modified { get; set; }
	}
}
