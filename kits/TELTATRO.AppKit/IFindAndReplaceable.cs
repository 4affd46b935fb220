namespace TELTATRO.AppKit {
	/// <summary>
	/// Something the find and replace pane can search: an editor or a text box.
	/// </summary>
	public interface IFindAndReplaceable {
		/// <summary>Whether matches may be replaced.</summary>
		bool SupportsReplace { get; }

		/// <summary>The current selection as a find selection (its text is the default phrase).</summary>
		FindSelection GetCurrentFindSelection();

		/// <summary>Finds the next match of fc, selecting it; null when there is none.</summary>
		FindSelection Find(FindAndReplaceContext fc);

		/// <summary>Replaces the current match of fc.</summary>
		void Replace(FindAndReplaceContext fc);

		/// <summary>Replaces every match of fc; returns how many were replaced.</summary>
		int ReplaceAll(FindAndReplaceContext fc);

		/// <summary>Makes the next find start from the current position.</summary>
		void SetStartFindSelection();
	}
}
