/*
 * Defines the Tools-group command that exports translation memory to TMX. It gives only a tooltip,
 * title, small icon and the two-letter key tip ET.
 */
using System.Drawing;
using TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi
{
	[ToolsCommandGroup]
	// Export to TMX Command in the Tools Menu
	public class ToolsExportTMXCommand : LingoCommand
	{
		public override string ToolTipText { get { return "Export translation memory to TMX"; } }
		public override string MenuTitle { get { return "Export to TMX..."; } }
		public override Image Image { get { return LoadImage(typeof(Editor), "LingoMdiEditor/ToolsExportTMXCommand.Image"); } }
		public override string KeyTip { get { return "ET"; } }
	}
}
