namespace TELTATRO.RibbonKit {
	/// <summary>The data of a menu item that runs its command and opens a submenu.</summary>
	public class SplitMenuItemData : ControlData {
	}
}
