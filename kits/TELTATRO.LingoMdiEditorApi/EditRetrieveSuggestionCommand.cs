/*
 * Defines the Edit-group Retrieve Suggestion command with a fixed title, operation name, tooltip
 * and image-only display, and no shortcut or icon of its own.
 */
using System.Windows.Forms;
using System.Drawing;
using TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi
{
	[EditCommandGroup]
	// Retrieve Suggestion in the Edit Menu
	public class EditRetrieveSuggestionCommand : LingoCommand
	{
		/// <summary>
		/// DebuggerStepThrough makes the debugger step over these constant getters. The
		/// DisplayStyle getter lacks the attribute, so the debugger steps into it.
		/// </summary>
		public override string MenuTitle { [System.Diagnostics.DebuggerStepThrough] get { return "Retrieve Suggestion..."; } }
		public override string OperationName { [System.Diagnostics.DebuggerStepThrough] get { return "Retrieve Suggestion"; } }
		public override ToolStripItemDisplayStyle DisplayStyle {  get { return ToolStripItemDisplayStyle.Image; } }
		public override string ToolTipText { [System.Diagnostics.DebuggerStepThrough] get { return "Copy the suggested segment into the editing window."; } }
	}
}
