using System;
using System.Collections.Generic;

namespace TELTATRO.AppKit {
	/// <summary>
	/// A named group of changes, done and undone as one step on its originator's undo stack.
	/// </summary>
	public class Operation {
		readonly List<Change> mChanges = new List<Change>();

		/// <summary>An empty operation of originator.</summary>
		public Operation(IOperationOriginator originator, string name) {
			Originator = originator;
			Name = name;
		}

		/// <summary>The editor the operation changes.</summary>
		public IOperationOriginator Originator { get; private set; }

		/// <summary>The name shown for undo and redo.</summary>
		public string Name { get; private set; }

		/// <summary>Adds a change, done when the operation runs.</summary>
		public void AddChange(Change change) {
			change.Operation = this;
			mChanges.Add(change);
		}

		/// <summary>Does the changes and puts the operation on the undo stack.</summary>
		public void Run() {
			Originator.OperationManager.Do(this);
		}

		/// <summary>Runs the operation, telling the user instead of throwing when it fails; false then.</summary>
		public bool TryRunWithUI() {
			try {
				Run();
				return true;
			}
			catch (Exception e) {
				UA.ConfirmOK(string.Format("{0} failed: {1}", Name, e.Message));
				return false;
			}
		}

		/// <summary>Does every change in order; on failure undoes the ones done and throws.</summary>
		internal void DoChanges() {
			int done = 0;
			try {
				for (; done < mChanges.Count; done++)
					mChanges[done].Do();
			}
			catch {
				for (int i = done - 1; i >= 0; i--)
					mChanges[i].Undo();
				throw;
			}
		}

		/// <summary>Undoes every change in reverse order.</summary>
		internal void UndoChanges() {
			for (int i = mChanges.Count - 1; i >= 0; i--)
				mChanges[i].Undo();
		}
	}
}
