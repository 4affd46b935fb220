namespace TELTATRO.AppKit {
	/// <summary>
	/// A command shown as a drop-down menu: its update pass (cc.Sender is the item) fills the drop-down when it opens.
	/// </summary>
	public class MenuCommand : Command {
	}
}
