using System.Linq;
using System.Windows.Forms;

namespace TELTATRO.AppKit {
	/// <summary>
	/// Window system helpers.
	/// </summary>
	public static class Win32Wrapper {
		/// <summary>The control holding the keyboard focus (its nearest control when the focus is inside a hosted window), or null.</summary>
		public static Control NearestFocusedControl {
			get {
				Control c = Form.ActiveForm ?? System.Windows.Forms.Application.OpenForms.Cast<Form>().LastOrDefault(f => f.ContainsFocus); // without a window manager no form is active
				for (Control inner = c; inner != null; inner = inner.Controls.Cast<Control>().FirstOrDefault(x => x.ContainsFocus))
					c = inner; // down through the children that hold the focus
				return c;
			}
		}
	}
}
