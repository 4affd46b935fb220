/*
 * A File-group command that only supplies its menu title and tool tip for replacing the selected
 * image.
 */
namespace TELTATRO.AppKit {
	/// <summary>Replaces the selected image file.</summary>
	[FileCommandGroup]
	public class FileReplaceImageCommand : Command {
		/// <summary>
		/// The ampersand makes "I" the keyboard access key in the menu.
		/// </summary>
		public override string MenuTitle { get { return "Replace &Image..."; } }
		public override string ToolTipText { get { return "Replace the selected image"; } }
	}
}
