using TELTATRO.AppKit;

namespace TELTATRO.MoviePlayerKit {
	/// <summary>
	/// A window of its own that plays a movie file (its <see cref="Editor.StartUpUrl"/>) in the web browser.
	/// </summary>
	public class MoviePlayer : WebBrowserEditor {
	}
}
