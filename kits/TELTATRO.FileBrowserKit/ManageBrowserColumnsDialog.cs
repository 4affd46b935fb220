using TELTATRO.AppKit;

namespace TELTATRO.FileBrowserKit {
	/// <summary>
	/// The dialog managing the columns of a file browser's list. The caller creates and disposes it without showing it.
	/// </summary>
	public class ManageBrowserColumnsDialog : Dialog {
	}
}
