using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CommonInterfacesKit;

namespace TELTATRO.StartPageKit {
	/// <summary>
	/// The start page shown in a pane of the main window: the tasks the program adds and the recent projects.
	/// </summary>
	public class StartPage : Editor, IStartPage {
		/// <summary>An empty start page.</summary>
		public StartPage() {
			StartPageView = new StartPageView();
			StartPageView.Dock = DockStyle.Fill;
		}

		/// <summary>The page's view.</summary>
		public StartPageView StartPageView { get; private set; }

		/// <summary>"Start Page".</summary>
		public override string TypeLabel {
			get { return "Start Page"; }
		}

		/// <summary>Builds the window around the view.</summary>
		public override void Init() {
			base.Init();
			EditorBody.Controls.Add(StartPageView);
		}
	}
}
