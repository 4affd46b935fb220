/*
 * Supplies menu text and tooltip for removing a suggestion, overriding no shortcut; filed among
 * edit commands.
 */
namespace TELTATRO.AppKit {
	/// <summary>Deletes the selected suggestion.</summary>
	[EditCommandGroup]
	public class EditDeleteSuggestionCommand : Command {
		public override string MenuTitle { get { return "&Delete Suggestion"; } }
		public override string ToolTipText { get { return "Delete the selected suggestion from the translation memory"; } }
	}
}
