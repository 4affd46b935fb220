namespace TELTATRO.AppKit {
	/// <summary>Replaces a misspelled word with the suggestion (the argument).</summary>
	[EditCommandGroup]
	public class EditSpellingReplaceWithThisTextCommand : Command {
		public override string MenuTitle { get { return "Replace with This Text"; } }
		public override string ToolTipText { get { return "Replace the misspelled word with this suggestion"; } }
	}
}
