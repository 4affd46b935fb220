/*
 * Describes the Video Tutorials menu entry; the ampersand in its title makes V its access key.
 */
namespace TELTATRO.AppKit {
	/// <summary>Shows the video tutorials.</summary>
	[ToolsCommandGroup]
	public class HelpBrowseVideoTutorialsCommand : Command {
		public override string MenuTitle { get { return "&Video Tutorials"; } }
		public override string ToolTipText { get { return "Browse available video tutorials"; } }
	}
}
