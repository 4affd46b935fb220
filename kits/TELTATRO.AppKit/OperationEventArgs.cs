using System;

namespace TELTATRO.AppKit {
	/// <summary>
	/// The operation an <see cref="OperationManager"/> event is about.
	/// </summary>
	public class OperationEventArgs : EventArgs {
		/// <summary>Arguments about operation.</summary>
		public OperationEventArgs(Operation operation) {
			Operation = operation;
		}

		/// <summary>The operation done, undone or redone.</summary>
		public Operation Operation { get; private set; }
	}
}
