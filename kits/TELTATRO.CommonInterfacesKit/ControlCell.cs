using System.Drawing;
using System.Windows.Forms;
using TELTATRO.AppKit;

namespace TELTATRO.CommonInterfacesKit {
	/// <summary>
	/// A link of a start page that runs a command through the responder chain when clicked.
	/// </summary>
	public class ControlCell : LinkLabel {
		static readonly ToolTip smToolTip = new ToolTip();
		readonly Command mCommand;
		string mToolTipText;

		/// <summary>A link titled with command's menu title.</summary>
		public ControlCell(Command command) {
			mCommand = command;
			Text = command.MenuTitle.Replace("&", "").Replace("...", "");
			AutoSize = true;
			Margin = new Padding(3, 4, 3, 4);
		}

		/// <summary>The text shown when the mouse rests on the link.</summary>
		public string ToolTipText {
			get { return mToolTipText; }
			set {
				mToolTipText = value;
				smToolTip.SetToolTip(this, value);
			}
		}

		/// <summary>The colour of the text (and of the link).</summary>
		public override Color ForeColor {
			get { return base.ForeColor; }
			set {
				base.ForeColor = value;
				LinkColor = value;
			}
		}

		/// <summary>Runs the command.</summary>
		protected override void OnLinkClicked(LinkLabelLinkClickedEventArgs e) {
			base.OnLinkClicked(e);
			CommandRouter.TryInvoke(this, this, mCommand);
		}
	}
}
