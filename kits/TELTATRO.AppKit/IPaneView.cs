namespace TELTATRO.AppKit {
	/// <summary>
	/// The view shown inside a <see cref="Pane"/>: a pane view control or an editor used as one.
	/// </summary>
	public interface IPaneView {
		/// <summary>The name of the view.</summary>
		string Name { get; set; }

		/// <summary>Whether the view is shown.</summary>
		bool Visible { get; set; }

		/// <summary>Whether the view or one of its children has the focus.</summary>
		bool ContainsFocus { get; }

		/// <summary>The pane holding the view.</summary>
		Pane Pane { get; set; }

		/// <summary>Gives the view the focus.</summary>
		bool Focus();

		/// <summary>Closes the pane holding the view; false when that was refused.</summary>
		bool PerformClose();

		/// <summary>Focuses the main control of the view.</summary>
		void SelectPrimary();

		/// <summary>Refreshes what the view shows.</summary>
		void UpdateUI();
	}
}
