namespace TELTATRO.RibbonKit {
	/// <summary>The data of a ribbon button.</summary>
	public class ButtonData : ControlData {
	}
}
