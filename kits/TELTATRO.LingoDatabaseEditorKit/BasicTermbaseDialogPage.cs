using TELTATRO.AppKit;

namespace TELTATRO.LingoDatabaseEditorKit {
	/// <summary>The general page of a termbase editor (the termbase has no general settings to show).</summary>
	public class BasicTermbaseDialogPage : Dialog {
	}
}
