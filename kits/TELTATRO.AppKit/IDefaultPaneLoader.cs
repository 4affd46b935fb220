namespace TELTATRO.AppKit {
	/// <summary>
	/// Installs the panes an editor shows from the start.
	/// </summary>
	public interface IDefaultPaneLoader {
		/// <summary>Installs the default panes into podDock.</summary>
		void AddDefaultPanes(IPaneDock podDock);
	}
}
