using System.Drawing;
using System.Windows.Forms;

namespace TELTATRO.AppKit {
	/// <summary>
	/// A bar of notes above an editor's document.
	/// </summary>
	public class InfoBar : Label {
		/// <summary>An empty bar docked at the top.</summary>
		public InfoBar() {
			Dock = DockStyle.Top;
			AutoSize = false;
			BackColor = SystemColors.Info;
			ForeColor = SystemColors.InfoText;
			Padding = new Padding(4);
		}

		/// <summary>The notes shown; the bar grows to fit them.</summary>
		public string InfoText {
			get { return Text; }
			set {
				Text = value;
				Height = TextRenderer.MeasureText(value ?? "", Font, new Size(System.Math.Max(Width, 400) - 8, 0), TextFormatFlags.WordBreak).Height + 10;
			}
		}
	}
}
