using TELTATRO.AppKit;

namespace TELTATRO.CodeEditorKit {
	/// <summary>
	/// An editor for a file's source text (markup, code, logs), shown and saved as plain text.
	/// </summary>
	public class CodeEditor : SimpleTextEditor {
	}
}
