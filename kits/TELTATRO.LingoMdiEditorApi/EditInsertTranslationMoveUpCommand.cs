/*
 * Defines the Edit-group Confirm and Go Back command as fixed LingoCommand metadata. It supplies
 * titles, a tooltip, image-only display, small and large icons, a Ctrl+Shift shortcut and key tip
 * P.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Media.Imaging;
using TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi
{
	[EditCommandGroup]
	// Insert & Move Up Command in the Edit Menu
	public class EditInsertTranslationMoveUpCommand : LingoCommand
	{
		public override string MenuTitle { get { return "Confirm and Go Back"; } }  
		public override string OperationName { get { return "Confirm Translation and Go Back"; } }
		public override string ToolTipText { get { return "Accepts current segment, inserts translation into memory, and moves focus to previous translated or untranslated segment.  "; } }
		public override ToolStripItemDisplayStyle DisplayStyle { get { return ToolStripItemDisplayStyle.Image; } }
		public override Image Image { get { return LoadImage(typeof(Editor), "LingoMdiEditor/EditInsertTranslationMoveUpCommand.Image"); } }
		public override BitmapSource LargeImage { get { return LoadImage("LingoMdiEditor/EditInsertTranslationMoveUpCommand.LargeImage.png"); } }
		/// <summary>
		/// Space (0x20), MButton (0x04) and RButton (0x02) OR together to 0x26, which is the value
		/// of Keys.Up. With the Control and Shift flags added, the shortcut is Ctrl+Shift+Up.
		/// </summary>
		public override Keys ShortcutKeys { get { return Keys.Control | Keys.Shift | Keys.Space | Keys.MButton | Keys.RButton; } }
		/// <summary>
		/// ProjectPropertiesCommand and ViewTogglePreviewModeCommand in this namespace also use key
		/// tip P.
		/// </summary>
		public override string KeyTip { get { return "P"; } }
	}
}
