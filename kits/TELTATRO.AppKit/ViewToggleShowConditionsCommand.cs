/*
 * A view-group command that supplies only the "&Conditions" menu title and a tooltip for showing
 * or hiding conditions.
 */
namespace TELTATRO.AppKit {
	/// <summary>Shows or hides conditions.</summary>
	[ViewCommandGroup]
	public class ViewToggleShowConditionsCommand : Command {
		public override string MenuTitle { get { return "&Conditions"; } }
		public override string ToolTipText { get { return "Show or hide the conditions"; } }
	}
}
