using TELTATRO.AppKit;

namespace TELTATRO.XmlTextApi {
	/// <summary>Inserts text (the argument) at the caret, in place of the selection.</summary>
	[EditCommandGroup]
	public class TextInsertCommand : Command {
		public override string MenuTitle { get { return "Insert Text"; } }
		public override string ToolTipText { get { return "Insert text at the caret"; } }
	}
}
