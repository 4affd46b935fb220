using System;
using System.Windows.Forms;

namespace TELTATRO.AppKit {
	/// <summary>
	/// A tool strip item showing a label and a number box, for commands whose argument is a number.
	/// </summary>
	public class LabeledNumericUpDownToolStripHost : ToolStripControlHost, INumericUpDown {
		readonly NumericUpDown mNumber;
		int mSetting;

		/// <summary>An item labelled text.</summary>
		public LabeledNumericUpDownToolStripHost(string text) : base(new FlowLayoutPanel()) {
			FlowLayoutPanel panel = (FlowLayoutPanel)Control;
			panel.AutoSize = true;
			panel.WrapContents = false;
			panel.BackColor = System.Drawing.Color.Transparent;
			Label label = new Label { Text = text, AutoSize = true, Anchor = AnchorStyles.Left };
			mNumber = new NumericUpDown { Width = 60 };
			mNumber.ValueChanged += delegate {
				if (mSetting == 0 && ValueCommitted != null)
					ValueCommitted(this, EventArgs.Empty);
			};
			panel.Controls.Add(label);
			panel.Controls.Add(mNumber);
		}

		/// <summary>Raised when the user changed the number.</summary>
		internal event EventHandler ValueCommitted;

		/// <summary>The lowest number.</summary>
		public decimal Minimum {
			get { return mNumber.Minimum; }
			set { Set(delegate { mNumber.Minimum = value; }); }
		}

		/// <summary>The highest number.</summary>
		public decimal Maximum {
			get { return mNumber.Maximum; }
			set { Set(delegate { mNumber.Maximum = value; }); }
		}

		/// <summary>The number shown; a value out of range shows the nearest bound.</summary>
		public object Value {
			get { return mNumber.Value; }
			set {
				decimal d = TELTATRO.CoreKit.Value.GetDecimalValue(value, mNumber.Value);
				Set(delegate { mNumber.Value = Math.Max(mNumber.Minimum, Math.Min(mNumber.Maximum, d)); });
			}
		}

		/// <summary>Shows the command's state: its value and whether it is enabled.</summary>
		public virtual void Update(CommandContext cc) {
			if (cc.Value != null)
				Value = cc.Value;
			Enabled = cc.Enabled;
		}

		void Set(Action action) {
			mSetting++;
			try {
				action();
			}
			finally {
				mSetting--;
			}
		}
	}
}
