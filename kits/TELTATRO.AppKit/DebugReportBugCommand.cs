using TELTATRO.CoreKit;

namespace TELTATRO.AppKit {
	/// <summary>Reports a problem, with a file (the argument) when given.</summary>
	[ToolsCommandGroup]
	public class DebugReportBugCommand : Command {
		/// <summary>The command without argument.</summary>
		public DebugReportBugCommand() {
		}

		/// <summary>The command for url.</summary>
		public DebugReportBugCommand(IUrl url) {
			DefaultArgument = url;
		}

		public override string MenuTitle { get { return "&Report a Bug..."; } }
		public override string ToolTipText { get { return "Report a problem to the makers"; } }
	}
}
