/*
 * Defines the Tools-group Upload Selected command with a tooltip, title, small icon, key tip US
 * and an Alt+U shortcut.
 */
using System;
using System.Drawing;
using TELTATRO.AppKit;
using System.Windows.Forms;

namespace TELTATRO.LingoMdiEditorApi
{
	[ToolsCommandGroup]
	// Upload Strings Command in the Tools Menu
	public class ToolsUploadStringsCommand : LingoCommand
	{
		public override string ToolTipText { get { return "Upload selected segments in the current file to the Translation Memory"; } }
		public override string MenuTitle { get { return "Upload Selected";} }
		public override Keys ShortcutKeys { get { return Keys.U | Keys.Alt; } }
		/// <summary>
		/// This resource name ends in ToolsUploadStrings.Image, without the Command suffix the
		/// other image names carry.
		/// </summary>
		public override Image Image { get { return LoadImage(typeof(Editor), "LingoMdiEditor/ToolsUploadStrings.Image"); } }
		public override string KeyTip { get { return "US"; } }
	}
}
