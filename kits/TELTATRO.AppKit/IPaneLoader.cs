namespace TELTATRO.AppKit {
	/// <summary>
	/// Creates the views of the panes it knows (a responder controller of an editor).
	/// </summary>
	public interface IPaneLoader {
		/// <summary>A new view for pane, or null when the pane is not one of this loader's.</summary>
		IPaneView NewPaneView(Pane pane);
	}
}
