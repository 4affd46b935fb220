/*
 * Defines the Edit-group Confirm command as fixed metadata on LingoCommand. It supplies titles, a
 * tooltip, image-only display, small and large icons, ribbon key tip T and Enter as its shortcut.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Media.Imaging;
using TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi
{
	[EditCommandGroup]
	// Insert & Move Down Command in the Edit Menu
	public class EditInsertTranslationMoveDownCommand : LingoCommand
	{
		public override string MenuTitle { get { return "Confirm"; } }
		public override string OperationName { get { return "Confirm"; } }
		public override string ToolTipText { get { return "Accepts current segment, inserts translation into memory, and moves focus to next untranslated segment."; } }
		public override ToolStripItemDisplayStyle DisplayStyle { get { return ToolStripItemDisplayStyle.Image; } }
		/// <summary>
		/// Looks the small WinForms icon up by resource name relative to the Editor type. The
		/// getter calls LoadImage on every read and stores nothing in this class.
		/// </summary>
		public override Image Image { get { return LoadImage(typeof(Editor), "LingoMdiEditor/EditInsertTranslationMoveDownCommand.Image"); } }
		/// <summary>
		/// The large icon uses the path-only LoadImage overload and comes back as a WPF
		/// BitmapSource.
		/// </summary>
		public override BitmapSource LargeImage { get { return LoadImage("LingoMdiEditor/EditInsertTranslationMoveDownCommand.LargeImage.png"); } }
		public override string KeyTip { get { return "T"; } }
		/// <summary>
		/// Return has no modifier flag, so pressing Enter alone triggers Confirm.
		/// </summary>
		public override Keys ShortcutKeys { get { return Keys.Return; } }
	}
}
