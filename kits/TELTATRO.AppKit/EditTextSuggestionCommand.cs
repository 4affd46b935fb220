/*
 * Supplies menu text and tooltip for taking the selected suggestion as translation; no shortcut is
 * overridden.
 */
namespace TELTATRO.AppKit {
	/// <summary>Uses the selected suggestion.</summary>
	[EditCommandGroup]
	public class EditTextSuggestionCommand : Command {
		public override string MenuTitle { get { return "&Use Suggestion"; } }
		public override string ToolTipText { get { return "Use the selected suggestion as the translation"; } }
	}
}
