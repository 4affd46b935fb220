namespace TELTATRO.AppKit {
	/// <summary>
	/// The project open in the main window (see <see cref="Editor.GetCurrentProject"/>). The kits that know the
	/// project's class work with it; the others only pass it on.
	/// </summary>
	public interface IProject {
	}
}
