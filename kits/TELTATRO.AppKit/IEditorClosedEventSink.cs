namespace TELTATRO.AppKit {
	/// <summary>
	/// A pane view told when an editor of its main window closes.
	/// </summary>
	public interface IEditorClosedEventSink {
		/// <summary>Called after e closed.</summary>
		void OnEditorClosed(Editor e);
	}
}
