/*
 * Defines the Tools-group command that uploads every translated segment of the current file. It
 * supplies a tooltip, title, small icon, key tip U and an Alt+Shift+U shortcut.
 */
using System;
using System.Drawing;
using TELTATRO.AppKit;
using System.Windows.Forms;

namespace TELTATRO.LingoMdiEditorApi
{
	[ToolsCommandGroup]
	// Upload All Strings Command in the Tools Menu
	public class ToolsUploadAllStringsCommand : LingoCommand
	{
		public override string ToolTipText { get { return "Upload all translated segments in the current file to the Translation Memory"; } }
		public override string MenuTitle { get { return "Upload this file..."; } }
		/// <summary>
		/// ToolsUploadStringsCommand uses Alt+U, so the Shift flag is what keeps these two
		/// shortcuts apart.
		/// </summary>
		public override Keys ShortcutKeys { get { return Keys.U | Keys.Alt | Keys.Shift; } }
		public override Image Image { get { return LoadImage(typeof(Editor), "LingoMdiEditor/ToolsUploadAllStringsCommand.Image"); } }
		public override string KeyTip { get { return "U"; } }
	}
}
