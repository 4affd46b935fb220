/*
 * Defines the View-group Index Keyword Editor command with a fixed title, tooltip, small icon and
 * AutoWaitCursor true.
 */
using System;
using System.Drawing;
using TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi
{
	[ViewCommandGroup]
	// Index Editor Command in the View Menu
	public class ViewOpenIndexEditorCommand : Command
	{
		public override Image Image { get { return LoadImage(typeof(Editor), "LingoMdiEditor/ViewOpenIndexEditorCommand.Image"); } }
		public override string MenuTitle { get { return "Index Keyword Editor"; } }
		public override bool AutoWaitCursor { get { return true; } }
		public override string ToolTipText { get { return "Open the Index Keyword Editor"; } }
	}
}
