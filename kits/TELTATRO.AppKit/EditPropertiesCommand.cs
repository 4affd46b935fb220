namespace TELTATRO.AppKit {
	/// <summary>Shows the properties of the selection or document.</summary>
	[EditCommandGroup]
	public class EditPropertiesCommand : Command {
		public override string MenuTitle { get { return "P&roperties..."; } }
		public override string ToolTipText { get { return "Show the properties of the selection"; } }
	}
}
