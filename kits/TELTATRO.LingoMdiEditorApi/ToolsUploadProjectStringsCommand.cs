using TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi
{
	[ToolsCommandGroup]
	// Upload All Strings in Project Command in the Tools Menu
	public class ToolsUploadProjectStringsCommand : LingoCommand
	{
		public override string ToolTipText { get { return "Upload all segments in this project to translation memory"; } }
		/// <summary>
		/// Only the title and tool tip are set here; there is no shortcut, image or key tip.
		/// </summary>
		public override string MenuTitle { get { return "Upload Entire Project..."; } }
	}
}
