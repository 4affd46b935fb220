/*
 * Defines the Tools-group command that imports translation memory from TMX. It gives only a
 * tooltip, title, small icon and the two-letter key tip IT.
 */
using System.Drawing;
using TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi
{
	[ToolsCommandGroup]
	// Import from TMX Command in the Tools Menu
	public class ToolsImportTMXCommand : LingoCommand
	{
		public override string ToolTipText { get { return "Import translation memory from TMX"; } }
		public override string MenuTitle { get { return "Import TMX..."; } }
		public override Image Image { get { return LoadImage(typeof(Editor), "LingoMdiEditor/ToolsImportTMXCommand.Image"); } }
		public override string KeyTip { get { return "IT"; } }
	}
}
