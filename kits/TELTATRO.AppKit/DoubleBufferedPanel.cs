using System.Windows.Forms;

namespace TELTATRO.AppKit {
	/// <summary>
	/// A panel that paints through a back buffer, so hosted controls do not flicker.
	/// </summary>
	public class DoubleBufferedPanel : Panel {
		/// <summary>A double-buffered panel.</summary>
		public DoubleBufferedPanel() {
			DoubleBuffered = true;
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
		}
	}
}
