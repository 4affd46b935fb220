using TELTATRO.CoreKit;

namespace TELTATRO.AppKit {
	/// <summary>Opens the file given as argument.</summary>
	[FileCommandGroup]
	public class FileOpenThisFileCommand : Command {
		/// <summary>The command without argument.</summary>
		public FileOpenThisFileCommand() {
		}

		/// <summary>The command for url.</summary>
		public FileOpenThisFileCommand(IUrl url) {
			DefaultArgument = url;
		}

		public override string MenuTitle { get { return "Open File"; } }
		public override string ToolTipText { get { return "Open this file"; } }
	}
}
