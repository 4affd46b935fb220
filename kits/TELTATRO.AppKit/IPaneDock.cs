namespace TELTATRO.AppKit {
	/// <summary>
	/// A place where panes are docked.
	/// </summary>
	public interface IPaneDock {
		/// <summary>The pane named name, in this dock or a dock inside it, or null.</summary>
		Pane FindPane(string name);

		/// <summary>Docks pane at its Dock side; an installed pane of the same name is returned instead.</summary>
		Pane InstallPane(Pane pane);
	}
}
