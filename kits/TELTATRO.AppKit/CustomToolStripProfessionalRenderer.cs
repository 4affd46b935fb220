using System.Drawing;
using System.Windows.Forms;

namespace TELTATRO.AppKit {
	/// <summary>
	/// The professional tool strip look, with its border and background each drawn only when enabled, and a rounded border if asked.
	/// </summary>
	public class CustomToolStripProfessionalRenderer : ToolStripProfessionalRenderer {
		/// <summary>Whether the tool strip's border is drawn.</summary>
		public bool EnableRenderToolStripBorder { get; set; } = true;
		/// <summary>Whether the tool strip's background is drawn.</summary>
		public bool EnableRenderToolStripBackground { get; set; } = true;
		/// <summary>Whether the border is drawn with rounded corners.</summary>
		public bool EnableRoundBorder { get; set; } = true;

		/// <summary>Draws the border as enabled.</summary>
		protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e) {
			if (!EnableRenderToolStripBorder) return;
			if (EnableRoundBorder) {
				base.OnRenderToolStripBorder(e);
				return;
			}
			Rectangle r = new Rectangle(Point.Empty, e.ToolStrip.Size - new Size(1, 1));
			using (Pen pen = new Pen(ColorTable.ToolStripBorder))
				e.Graphics.DrawRectangle(pen, r);
		}

		/// <summary>Draws the background as enabled.</summary>
		protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e) {
			if (EnableRenderToolStripBackground)
				base.OnRenderToolStripBackground(e);
		}
	}
}
