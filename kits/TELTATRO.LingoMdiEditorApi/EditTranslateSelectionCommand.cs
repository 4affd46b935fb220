/*
 * Defines the Translate selection command with a fixed title, tooltip, image-only display and
 * AutoWaitCursor true. It carries ViewCommandGroup, not the EditCommandGroup attribute on the
 * other Edit* commands here.
 */
using System.Windows.Forms;
using TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi
{
	[ViewCommandGroup]
	// Translate Selection Command in the Edit Menu
	public class EditTranslateSelectionCommand : LingoCommand
	{
		public override string MenuTitle { get { return "Translate..."; } }
		public override ToolStripItemDisplayStyle DisplayStyle { get { return ToolStripItemDisplayStyle.Image; } }
		public override bool AutoWaitCursor { get { return true; } }
		public override string ToolTipText { get { return "Translate the selected text"; } }
	}
}
