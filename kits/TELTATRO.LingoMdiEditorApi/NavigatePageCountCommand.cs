using System.Windows.Forms;
using TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi
{
	[ViewCommandGroup]
	// Page Count Command, part of Navigation Menu in DisplayToolBar Menu	
	public class NavigatePageCountCommand : Command
	{
		/// <summary>
		/// The title is this literal placeholder text; no image, shortcut or display style is set.
		/// </summary>
		public override string MenuTitle { get { return "of (page count)"; } }
		public override string ToolTipText { get { return "Page count"; } }

		public NavigatePageCountCommand() { }
	}
}
