/*
 * Defines the Next Page navigation command with a PageDown shortcut, and lets a caller preset the
 * argument the command carries.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using TELTATRO.AppKit;

namespace TELTATRO.LingoMdiEditorApi
{
	[ViewCommandGroup]
	// Next Page Command, part of Navigation Menu in DisplayToolBar Menu
	public class NavigateNextPageCommand : Command
	{
		public override Keys ShortcutKeys { get { return Keys.PageDown; } }
		public override string MenuTitle { get { return "Next Page"; } }  
		public override string ToolTipText { get { return "Go to the next page"; } }
		/// <summary>
		/// This resource name has no LingoMdiEditor/ folder prefix, unlike most image names in this
		/// namespace.
		/// </summary>
		public override Image Image { get { return LoadImage(typeof(Editor), "NavigateNextPageCommand.Image"); } }

		public NavigateNextPageCommand() { }

		/// <summary>
		/// Stores the given object in the inherited DefaultArgument. The parameterless constructor
		/// above leaves that property at whatever value the base gives it.
		/// </summary>
		public NavigateNextPageCommand(Object a)
		{
			DefaultArgument = a;
		}
	}
}
