/*
 * Defines the Edit-group Add Next Tag command with fixed menu metadata and the Ctrl+N shortcut. It
 * also keeps one shared instance that callers reach through a static property instead of
 * constructing their own.
 */
using System.Windows.Media.Imaging;
using System.Drawing;
using System.Windows.Forms;
using TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi
{
	[EditCommandGroup]
	//Add Next Tag Command in the Edit Menu
	public class EditRetrieveTagCommand : LingoCommand 
	{
		/// <summary>
		/// Backing field for StaticCommand, null until that property is first read.
		/// </summary>
		private static EditRetrieveTagCommand smStaticCommand;

		/// <summary>
		/// Lazily creates the shared instance and hands out that same object on every later read.
		/// </summary>
		public static EditRetrieveTagCommand StaticCommand
		{
			get 
			{ 
				// Only the first read, while the field is still null, constructs a command. Every
				// read after that returns the cached one.
				if ( smStaticCommand != null )
				return smStaticCommand;
				
				smStaticCommand = new EditRetrieveTagCommand();
				return smStaticCommand;
			}
		}

		public override string MenuTitle { [System.Diagnostics.DebuggerStepThrough] get { return "Add Next Tag"; } }
		public override string OperationName { [System.Diagnostics.DebuggerStepThrough] get { return "Retrieve Tag"; } }
		public override string ToolTipText { [System.Diagnostics.DebuggerStepThrough] get { return "Copy the next markup tag from the source segment into the target segment."; } }
		public override ToolStripItemDisplayStyle DisplayStyle {  get { return ToolStripItemDisplayStyle.Image;} }
		public override Image Image { get { return LoadImage(typeof(Editor), "LingoMdiEditor/EditRetrieveTagCommand.Image"); } }
		public override BitmapSource LargeImage { get { return LoadImage("LingoMdiEditor/EditRetrieveTagCommand.LargeImage.png"); } }
		public override string KeyTip { get { return "S"; } }	
		/// <summary>
		/// Combines the N key with the Control flag, giving Ctrl+N.
		/// </summary>
		public override Keys ShortcutKeys { get { return Keys.N | Keys.Control; } }
	}
}
