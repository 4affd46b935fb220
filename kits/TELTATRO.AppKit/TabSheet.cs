using System.Drawing;
using System.Windows.Forms;

namespace TELTATRO.AppKit {
	/// <summary>
	/// The tab control of a <see cref="PropertiesDialog"/>; its tabs can be hidden when there is a single page.
	/// </summary>
	public class TabSheet : TabControl {
		bool mHideTabs;

		/// <summary>Whether the pages fill the control, hiding the row of tabs.</summary>
		public bool HideTabs {
			get { return mHideTabs; }
			set {
				mHideTabs = value;
				PerformLayout();
			}
		}

		/// <summary>The whole control when the tabs are hidden.</summary>
		public override Rectangle DisplayRectangle {
			get { return mHideTabs ? new Rectangle(Point.Empty, ClientSize) : base.DisplayRectangle; }
		}
	}
}
