namespace TELTATRO.AppKit {
	/// <summary>
	/// A view that refreshes itself from the current state (project, selection) when asked.
	/// </summary>
	public interface IUIUpdateConsumer {
		/// <summary>Refreshes the view.</summary>
		void InitiateUpdate();
	}
}
