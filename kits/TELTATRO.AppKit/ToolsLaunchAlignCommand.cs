/*
 * Describes the tools command that starts the separate Align program; it declares no shortcut
 * keys.
 */
namespace TELTATRO.AppKit {
	/// <summary>Starts the Align program.</summary>
	[ToolsCommandGroup]
	public class ToolsLaunchAlignCommand : Command {
		public override string MenuTitle { get { return "Launch &Align"; } }
		public override string ToolTipText { get { return "Start TorbeTra Align"; } }
	}
}
