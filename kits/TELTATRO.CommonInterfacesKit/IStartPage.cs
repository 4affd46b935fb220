using TELTATRO.StartPageKit;

namespace TELTATRO.CommonInterfacesKit {
	/// <summary>
	/// The start page editor, loaded by name from TELTATRO.StartPageKit.
	/// </summary>
	public interface IStartPage {
		/// <summary>The page's view: its tasks and recent list.</summary>
		StartPageView StartPageView { get; }
	}
}
