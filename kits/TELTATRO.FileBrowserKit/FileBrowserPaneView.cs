using System.Drawing;
using System.Windows.Forms;
using TELTATRO.AppKit;

namespace TELTATRO.FileBrowserKit {
	/// <summary>
	/// The view of a <see cref="FileBrowser"/>: a navigation bar over the folder tree and the file list side by side.
	/// </summary>
	public class FileBrowserPaneView : PaneView {
		readonly SplitContainer mSplit = new SplitContainer { Size = new Size(600, 400), Dock = DockStyle.Fill, FixedPanel = FixedPanel.Panel1, SplitterDistance = 180 };
		readonly Label mNavigationBar = new Label { Dock = DockStyle.Top, Height = 20, AutoEllipsis = true, TextAlign = ContentAlignment.MiddleLeft, BackColor = SystemColors.Control };

		/// <summary>The folder tree.</summary>
		public FileBrowserTreeView TreeView { get; private set; }

		/// <summary>The file list.</summary>
		public FileBrowserListView ListView { get; private set; }

		/// <summary>A new file list for the view.</summary>
		public virtual FileBrowserListView CreateFileBrowserListView() {
			return new FileBrowserListView();
		}

		/// <summary>Makes the tree and the list of browser.</summary>
		internal void Init(FileBrowser browser) {
			TreeView = new FileBrowserTreeView { Dock = DockStyle.Fill, FileBrowser = browser };
			ListView = CreateFileBrowserListView();
			ListView.Dock = DockStyle.Fill;
			ListView.FileBrowser = browser;
			mSplit.Panel1.Controls.Add(TreeView);
			mSplit.Panel2.Controls.Add(ListView);
			Controls.Add(mSplit);
			Controls.Add(mNavigationBar);
		}

		/// <summary>Shows the tree, the list, the navigation bar and the indicator images as the browser says.</summary>
		internal void Reconfigure(FileBrowser browser) {
			mSplit.Panel1Collapsed = !browser.DisplayFolders && browser.DisplayFiles;
			mSplit.Panel2Collapsed = !browser.DisplayFiles;
			mNavigationBar.Visible = browser.ShowNavigationBar;
			TreeView.LabelEdit = ListView.LabelEdit = browser.AllowRename;
			ImageList images = browser.AllowIndicators && browser.ShowConditions ? browser.IndicatorImages : null;
			TreeView.ImageList = images;
			ListView.SmallImageList = images;
		}

		/// <summary>Shows text in the navigation bar.</summary>
		internal void SetNavigationText(string text) {
			mNavigationBar.Text = text;
		}
	}
}
