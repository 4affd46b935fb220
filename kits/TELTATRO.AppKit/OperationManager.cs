using System.Collections.Generic;

namespace TELTATRO.AppKit {
	/// <summary>
	/// The undo and redo stacks of an operation originator.
	/// </summary>
	public class OperationManager {
		readonly Stack<Operation> mUndo = new Stack<Operation>();
		readonly Stack<Operation> mRedo = new Stack<Operation>();

		/// <summary>The stacks of owner.</summary>
		public OperationManager(IOperationOriginator owner) {
			Owner = owner;
		}

		/// <summary>The editor whose operations these are.</summary>
		public IOperationOriginator Owner { get; private set; }

		/// <summary>The operation being done, undone or redone, else null.</summary>
		public Operation CurrentOperation { get; private set; }

		/// <summary>Whether there is an operation to undo.</summary>
		public bool CanUndo { get { return mUndo.Count > 0; } }

		/// <summary>Whether there is an operation to redo.</summary>
		public bool CanRedo { get { return mRedo.Count > 0; } }

		/// <summary>Raised after an operation ran.</summary>
		public event OperationEventHandler AfterDo;

		/// <summary>Raised after an operation was undone.</summary>
		public event OperationEventHandler AfterUndo;

		/// <summary>Raised after an operation was redone.</summary>
		public event OperationEventHandler AfterRedo;

		/// <summary>Does operation's changes and puts it on the undo stack; the redo stack is emptied.</summary>
		internal void Do(Operation operation) {
			Apply(operation, false);
			mUndo.Push(operation);
			mRedo.Clear();
			Owner.Modified++;
			if (AfterDo != null)
				AfterDo(this, new OperationEventArgs(operation));
		}

		/// <summary>Undoes the last operation.</summary>
		public void Undo() {
			if (!CanUndo)
				return;
			Operation operation = mUndo.Pop();
			Apply(operation, true);
			mRedo.Push(operation);
			Owner.Modified--;
			if (AfterUndo != null)
				AfterUndo(this, new OperationEventArgs(operation));
		}

		/// <summary>Redoes the last operation undone.</summary>
		public void Redo() {
			if (!CanRedo)
				return;
			Operation operation = mRedo.Pop();
			Apply(operation, false);
			mUndo.Push(operation);
			Owner.Modified++;
			if (AfterRedo != null)
				AfterRedo(this, new OperationEventArgs(operation));
		}

		/// <summary>Forgets every operation.</summary>
		public void Clear() {
			mUndo.Clear();
			mRedo.Clear();
		}

		void Apply(Operation operation, bool undo) {
			CurrentOperation = operation;
			try {
				if (undo)
					operation.UndoChanges();
				else
					operation.DoChanges();
			}
			finally {
				CurrentOperation = null;
			}
		}
	}
}
