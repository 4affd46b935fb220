namespace TELTATRO.RibbonKit {
	/// <summary>The data of a ribbon or context menu item.</summary>
	public class MenuItemData : ControlData {
	}
}
