/*
 * Defines the Tools-group Server Translation Memory command with a fixed tooltip and title,
 * image-and-text display and key tip ST.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi
{
	[ToolsCommandGroup]
	// Install and Configure Server Translation Memory
	public class ToolsInstallServerTranslationMemoryCommand : LingoCommand
	{
		public override string ToolTipText { get { return "Create server-based Lingo translation memory database"; } }
		public override string MenuTitle { get { return "Server Translation Memory..."; } }
		public override ToolStripItemDisplayStyle DisplayStyle {  get { return ToolStripItemDisplayStyle.ImageAndText;} }
		/// <summary>
		/// The small icon resolves against the Editor type and the large one uses the path-only
		/// overload as a BitmapSource. Both are reloaded on each read.
		/// </summary>
		public override Image Image { get { return LoadImage(typeof(Editor), "LingoMdiEditor/ToolsInstallServerTranslationMemoryCommand.Image"); } }
		public override BitmapSource LargeImage { get { return LoadImage("LingoMdiEditor/ToolsInstallServerTranslationMemoryCommand.LargeImage.png"); } }
		public override string KeyTip { get { return "ST"; } }
	}
}
