namespace TELTATRO.AppKit {
	/// <summary>Sends a copy of a file to the backups folder.</summary>
	[FileCommandGroup]
	public class FileBackupsSendCopyCommand : Command {
		public override string MenuTitle { get { return "Send Copy to &Backups"; } }
		public override string ToolTipText { get { return "Send a copy of the selected file to the Backups Folder"; } }
	}
}
