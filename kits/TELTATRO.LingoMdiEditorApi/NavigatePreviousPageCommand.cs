/*
 * Defines the Previous Page navigation command with a PageUp shortcut and an optional preset
 * argument. Its image name has no LingoMdiEditor/ prefix.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi
{
	[ViewCommandGroup]
	// Previous Page Command, part of Navigation Menu in DisplayToolBar Menu	
	public class NavigatePreviousPageCommand : Command
	{
		public NavigatePreviousPageCommand(Object a)
		{
			DefaultArgument = a;
		}

		/// <summary>
		/// Chains to the other constructor with null, so DefaultArgument is always assigned and is
		/// null when no argument is given.
		/// </summary>
		public NavigatePreviousPageCommand() : this(null) { }

		public override Keys ShortcutKeys { get { return Keys.PageUp; } }
		public override string MenuTitle { get { return "Previous Page"; } }  
		public override string ToolTipText { get { return "Go to the previous page"; } }
		public override Image Image { get { return LoadImage(typeof(Editor), "NavigatePreviousPageCommand.Image"); } }
	}
}
