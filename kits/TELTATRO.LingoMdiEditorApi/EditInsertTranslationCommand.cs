using System.Windows.Forms;
using System.Drawing;
using TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi
{
	/// <summary>
	/// Edit Insert Translation is always in Edit group.
	/// </summary>
	[EditCommandGroup]
	// Insert Translation Command in the Edit Menu
	public class EditInsertTranslationCommand : LingoCommand
	{
		/// <summary>
		/// The ellipsis follows the menu convention that the command asks for more input before
		/// acting.
		/// </summary>
		public override string MenuTitle { get { return "Insert Translation..."; } }
		public override string OperationName { get { return "Insert Translation"; } }
		public override ToolStripItemDisplayStyle DisplayStyle { get { return ToolStripItemDisplayStyle.Image; } }
		public override string ToolTipText { get { return "Place the translated word or segment back into the active document."; } }
		/// <summary>
		/// Keys.I combined with the Alt modifier flag gives Alt+I.
		/// </summary>
		public override Keys ShortcutKeys { get { return Keys.I | Keys.Alt;} }
	}
}
