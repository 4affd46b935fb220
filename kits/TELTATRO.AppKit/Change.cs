namespace TELTATRO.AppKit {
	/// <summary>
	/// One undoable step of an <see cref="Operation"/>.
	/// </summary>
	public class Change {
		/// <summary>The operation holding the change.</summary>
		public Operation Operation { get; internal set; }

		/// <summary>Makes (or remakes) the change.</summary>
		public virtual void Do() {
		}

		/// <summary>Reverts the change.</summary>
		public virtual void Undo() {
		}
	}
}
