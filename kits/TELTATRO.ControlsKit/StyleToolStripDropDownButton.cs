using System.Windows.Forms;

namespace TELTATRO.ControlsKit {
	/// <summary>A tool strip drop-down button listing styles or messages (such as consistency check errors); an editor closes it with a click.</summary>
	public class StyleToolStripDropDownButton : ToolStripDropDownButton {
	}
}
