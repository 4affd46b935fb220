using System.Linq;
using System.Windows.Forms;

namespace TELTATRO.AppKit {
	/// <summary>
	/// A tool strip whose command items update on request, that can give its items one display style,
	/// stretch its last combo box over the free space and offer a close button.
	/// </summary>
	public class CustomToolStrip : ToolStrip {
		ToolStripItemDisplayStyle? mPreferredItemDisplayStyle;
		bool mCloseable;
		ToolStripButton mClose;

		/// <summary>A strip whose last combo box stretches.</summary>
		public CustomToolStrip() {
			StretchLastCombo = true;
		}

		/// <summary>The display style given to every item added (separators and labels aside).</summary>
		public ToolStripItemDisplayStyle PreferredItemDisplayStyle {
			get { return mPreferredItemDisplayStyle ?? ToolStripItemDisplayStyle.Image; }
			set {
				mPreferredItemDisplayStyle = value;
				foreach (ToolStripItem item in Items)
					ApplyStyle(item);
			}
		}

		/// <summary>Whether the strip's last combo box takes the free width.</summary>
		public bool StretchLastCombo { get; set; }

		/// <summary>Whether the strip shows a button that hides it.</summary>
		public bool Closeable {
			get { return mCloseable; }
			set {
				mCloseable = value;
				if (value && mClose == null) {
					mClose = new ToolStripButton("\u00d7");
					mClose.Alignment = ToolStripItemAlignment.Right;
					mClose.DisplayStyle = ToolStripItemDisplayStyle.Text;
					mClose.ToolTipText = "Hide this tool bar";
					mClose.Click += delegate { Visible = false; };
					Items.Add(mClose);
				}
				if (mClose != null)
					mClose.Visible = value;
			}
		}

		/// <summary>Runs the update pass of the strip's command items.</summary>
		public void UpdateUI() {
			CommandRouter.UpdateUI(this);
		}

		void ApplyStyle(ToolStripItem item) {
			if (mPreferredItemDisplayStyle != null && item != mClose && !(item is ToolStripSeparator) && !(item is ToolStripLabel) && !(item is ToolStripControlHost))
				item.DisplayStyle = mPreferredItemDisplayStyle.Value;
		}

		/// <summary>Gives a new item the preferred display style.</summary>
		protected override void OnItemAdded(ToolStripItemEventArgs e) {
			base.OnItemAdded(e);
			ApplyStyle(e.Item);
		}

		/// <summary>Stretches the last combo box over the free width.</summary>
		protected override void OnLayout(LayoutEventArgs e) {
			base.OnLayout(e);
			if (!StretchLastCombo || Orientation != Orientation.Horizontal)
				return;
			ToolStripComboBox combo = Items.OfType<ToolStripComboBox>().LastOrDefault(c => c.Visible);
			if (combo == null)
				return;
			int used = Items.Cast<ToolStripItem>().Where(i => i.Visible && i != combo).Sum(i => i.Width + i.Margin.Horizontal);
			int free = DisplayRectangle.Width - used - combo.Margin.Horizontal - GripRectangle.Width - 4;
			if (free > 50 && free != combo.Width) {
				combo.AutoSize = false;
				combo.Width = free;
			}
		}
	}
}
