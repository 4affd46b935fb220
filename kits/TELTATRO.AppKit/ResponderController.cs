namespace TELTATRO.AppKit {
	/// <summary>
	/// Base of the controllers that handle commands on behalf of a main window.
	/// </summary>
	public class ResponderController {
		readonly IResponder mResponder;

		/// <summary>A controller serving responder (the main window).</summary>
		public ResponderController(IResponder responder) {
			// Editor and PaneDock are null when the responder is not an MdiEditor.
			mResponder = responder;
		}

		/// <summary>The responder served.</summary>
		public IResponder Responder { get { return mResponder; } }

		/// <summary>The main window served, or null.</summary>
		public MdiEditor Editor { get { return mResponder as MdiEditor; } }

		/// <summary>The pane dock of the main window, or null.</summary>
		public IPaneDock PaneDock { get { return Editor == null ? null : Editor.PaneDock; } }
	}
}
