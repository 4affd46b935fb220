/*
 * Defines the View-group Concept Editor command with a fixed title, tooltip, small icon and
 * AutoWaitCursor true, deriving from Command.
 */
using System.Windows.Forms;
using System.Drawing;
using TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi
{
	[ViewCommandGroup]
	// View Concept Editor Pane Command in the View Menu
	public class ViewOpenConceptEditorCommand : Command
	{
		public override Image Image { get { return LoadImage(typeof(Editor), "LingoMdiEditor/ViewOpenConceptEditorCommand.Image"); } }
		public override string MenuTitle { get { return "Concept Editor"; } }
		public override bool AutoWaitCursor { get { return true; } }
		public override string ToolTipText { get { return "Open the Concept Editor"; } }
	}
}
