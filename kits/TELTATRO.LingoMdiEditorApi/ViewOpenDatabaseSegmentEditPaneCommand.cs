/*
 * Defines the View-group Segment Editor command with a fixed title, tooltip, small icon and
 * AutoWaitCursor true, deriving from Command.
 */
using System.Windows.Forms;
using System.Drawing;
using TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi
{
	[ViewCommandGroup]
	// Database Segment Edit Pane Command in the View Menu
	public class ViewOpenDatabaseSegmentEditPaneCommand : Command
	{
		public override Image Image { get { return LoadImage(typeof(Editor), "LingoMdiEditor/ViewOpenDatabaseSegmentEditPaneCommand.Image"); } }
		public override string MenuTitle { get { return "Segment Editor"; } }
		public override bool AutoWaitCursor { get { return true; } }
		public override string ToolTipText { get { return "Open the Segment Editor Pane"; } }
	}
}
