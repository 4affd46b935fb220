using TELTATRO.CoreKit;

namespace TELTATRO.AppKit {
	/// <summary>
	/// Creates editors for the documents it knows.
	/// </summary>
	public interface IEditorLoader {
		/// <summary>A new editor for url, or null.</summary>
		Editor CreateEditor(IUrl url);
	}
}
