using System;
using System.Drawing;
using System.Windows.Forms;

namespace TELTATRO.AppKit {
	/// <summary>
	/// A docked window pane: a caption (image, title, close button) above the pane view it shows.
	/// </summary>
	public class Pane : UserControl, IResponder {
		readonly Panel mCaption = new Panel();
		readonly Label mTitle = new Label();
		readonly Button mClose = new Button();
		readonly Panel mBody = new Panel();
		PaneStyle mPaneStyle;
		IPaneView mView;

		/// <summary>An empty pane.</summary>
		public Pane() {
			mTitle.Dock = DockStyle.Fill;
			mTitle.TextAlign = ContentAlignment.MiddleLeft;
			mTitle.ImageAlign = ContentAlignment.MiddleLeft;
			mTitle.AutoEllipsis = true;
			mClose.Text = "\u00d7";
			mClose.FlatStyle = FlatStyle.Flat;
			mClose.FlatAppearance.BorderSize = 0;
			mClose.Dock = DockStyle.Right;
			mClose.Width = 20;
			mClose.TabStop = false;
			mClose.Click += delegate { PerformClose(); };
			mCaption.Dock = DockStyle.Top;
			mCaption.Height = 20;
			mCaption.BackColor = SystemColors.InactiveCaption;
			mCaption.Controls.Add(mTitle);
			mCaption.Controls.Add(mClose);
			mBody.Dock = DockStyle.Fill;
			Controls.Add(mBody);
			Controls.Add(mCaption);
		}

		/// <summary>The caption text.</summary>
		public string Title {
			get { return mTitle.Text.TrimStart(); }
			set { mTitle.Text = value == null ? "" : "    " + value; }
		}

		/// <summary>The caption image.</summary>
		public Image Image {
			get { return mTitle.Image; }
			set { mTitle.Image = value; }
		}

		/// <summary>How the pane is framed: <see cref="PaneStyle.Resizable"/> panes have no close button.</summary>
		public PaneStyle PaneStyle {
			get { return mPaneStyle; }
			set {
				mPaneStyle = value;
				mClose.Visible = value == PaneStyle.Default;
			}
		}

		/// <summary>The dock the pane is installed in, or null.</summary>
		public IPaneDock PaneDock { get; set; }

		/// <summary>The view shown in the pane; an editor shown here becomes a borderless child window.</summary>
		public IPaneView View {
			get { return mView; }
			set {
				if (mView == value)
					return;
				Control old = mView as Control;
				if (old != null && !old.IsDisposed)
					mBody.Controls.Remove(old);
				mView = value;
				Control c = value as Control;
				if (c == null)
					return;
				Form f = c as Form;
				if (f != null) {
					f.TopLevel = false;
					f.FormBorderStyle = FormBorderStyle.None;
				}
				c.Dock = DockStyle.Fill;
				mBody.Controls.Add(c);
				c.Visible = true;
				value.Pane = this;
			}
		}

		/// <summary>Passes the command to the view.</summary>
		public bool OnCommand(CommandContext cc) {
			IResponder r = mView as IResponder;
			return r != null && r.OnCommand(cc);
		}

		/// <summary>The view, when it answers commands.</summary>
		public IResponder GetFirstResponder() {
			return mView as IResponder ?? this;
		}

		/// <summary>The responder holding the pane: the main window.</summary>
		public IResponder GetNextResponder() {
			return Parent == null ? null : CommandRouter.FindResponder(Parent);
		}

		/// <summary>Takes the title and image of command.</summary>
		public void InitFromCommand(Command command) {
			Title = command.MenuTitle == null ? null : command.MenuTitle.Replace("&", "");
			Image = command.Image;
		}

		/// <summary>Shows the pane and focuses its view.</summary>
		public void BringPaneToFrontAndFocus() {
			Visible = true;
			if (Parent != null)
				Parent.Visible = true;
			if (mView != null) {
				mView.Visible = true;
				mView.SelectPrimary();
				if (!mView.ContainsFocus)
					mView.Focus();
			}
		}

		/// <summary>Closes the view (an editor may refuse) and removes the pane from its dock.</summary>
		public bool PerformClose() {
			IPaneView view = mView;
			Form f = view as Form;
			if (f != null && !f.IsDisposed) {
				f.Close();
				if (!f.IsDisposed)
					return false;
			}
			mView = null;
			Control c = view as Control;
			if (c != null && !c.IsDisposed)
				c.Dispose();
			PaneDockHost dock = PaneDock as PaneDockHost;
			if (dock != null)
				dock.RemovePane(this);
			Dispose();
			return true;
		}
	}
}
