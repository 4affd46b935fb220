using System;
using System.Drawing;
using System.Windows.Forms;

namespace TELTATRO.AppKit {
	/// <summary>
	/// A dialog showing pages (each a <see cref="Dialog"/>) on tabs: the options dialog, and the property pages of
	/// properties editors. Shown modally it has OK and Cancel (OK validates and accepts every page opened);
	/// embedded in a control (TopLevel false) the buttons are hidden and, with a PropertyHolder and no AcceptPropertyBag,
	/// every change goes to the holder at once.
	/// </summary>
	public class PropertiesDialog : Dialog {
		const int FooterHeight = 40;
		readonly TabSheet mTabSheet = new TabSheet { Dock = DockStyle.Fill };
		readonly Panel mFooter = new Panel { Dock = DockStyle.Bottom, Height = FooterHeight };
		readonly Button mOK = new Button { Text = "OK", Anchor = AnchorStyles.Top | AnchorStyles.Right };
		readonly Button mCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Top | AnchorStyles.Right };

		/// <summary>An empty properties dialog.</summary>
		public PropertiesDialog() {
			Text = "Properties";
			ClientSize = new Size(400, 300 + FooterHeight);
			Controls.Add(mTabSheet);
			Controls.Add(mFooter);
			mCancel.Location = new Point(mFooter.Width - 87, 8);
			mOK.Location = new Point(mCancel.Left - 81, 8);
			mFooter.Controls.Add(mOK);
			mFooter.Controls.Add(mCancel);
			AcceptButton = mOK;
			CancelButton = mCancel;
			MinimizeBox = false;
			MaximizeBox = false;
			mTabSheet.SelectedIndexChanged += (sender, e) => ActivateSelectedPage();
		}

		/// <summary>The tabs holding the pages.</summary>
		public TabSheet TabSheet {
			get { return mTabSheet; }
		}

		/// <summary>Adds page on a tab titled with the page's text.</summary>
		public void AddPage(Dialog page) {
			AddPage(page, page.Text);
		}

		/// <summary>Adds page on a tab named and titled name.</summary>
		public void AddPage(Dialog page, string name) {
			AddPage(page, name, name);
		}

		/// <summary>Adds page on a tab named name, titled title.</summary>
		public void AddPage(Dialog page, string name, string title) {
			Size size = page.ClientSize;
			AttachPage(page);
			TabPage tab = new TabPage(title) { Name = name, Tag = page };
			tab.Controls.Add(page);
			mTabSheet.TabPages.Add(tab);
			ClientSize = new Size(Math.Max(ClientSize.Width, size.Width + 8), Math.Max(ClientSize.Height, size.Height + 30 + FooterHeight));
		}

		internal override void AfterInit() {
			mFooter.Visible = TopLevel;
			ActivateSelectedPage();
		}

		void ActivateSelectedPage() {
			Dialog page = mTabSheet.SelectedTab == null ? null : mTabSheet.SelectedTab.Tag as Dialog;
			if (page == null || !IsInitialized)
				return;
			page.ActivateAsPage();
			UpdateUITree(null);
		}
	}
}
