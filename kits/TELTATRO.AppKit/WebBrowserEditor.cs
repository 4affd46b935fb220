using System;
using System.Windows.Forms;
using TELTATRO.CoreKit;

namespace TELTATRO.AppKit {
	/// <summary>
	/// An editor showing a web page (a report) in a browser; links are offered to <see cref="OnNavigating"/>.
	/// </summary>
	public class WebBrowserEditor : Editor {
		/// <summary>An empty browser editor.</summary>
		public WebBrowserEditor() {
			Browser = new WebBrowser();
			Browser.Dock = DockStyle.Fill;
			Browser.Navigating += delegate(object sender, WebBrowserNavigatingEventArgs e) { OnNavigating(e); };
		}

		/// <summary>The browser showing the page.</summary>
		public WebBrowser Browser { get; private set; }

		/// <summary>Builds the window around the browser.</summary>
		public override void Init() {
			base.Init();
			if (EditorBody != null)
				EditorBody.Controls.Add(Browser);
		}

		/// <summary>Shows url, the first url opened becoming <see cref="Editor.StartUpUrl"/>.</summary>
		protected override void Open1(IUrl url) {
			if (StartUpUrl == null)
				StartUpUrl = url;
			Browser.Navigate(url.IsLocalFile ? new Uri(url.ToFileSystemPath()) : new Uri(url.ToString()));
		}

		/// <summary>Called before the browser follows a link; set e.Cancel to keep the page.</summary>
		public virtual void OnNavigating(WebBrowserNavigatingEventArgs e) {
		}
	}
}
