namespace TELTATRO.AppKit {
	/// <summary>Copies the selected XML as plain text.</summary>
	[EditCommandGroup]
	public class EditCopyXmlAsTextCommand : Command {
		public override string MenuTitle { get { return "Copy as &Text"; } }
		public override string ToolTipText { get { return "Copy the selection as plain text"; } }
	}
}
