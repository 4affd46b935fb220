/*
 * Provides the FileMap pane: a command opens or focuses a pane named FileMapPane, docked left and
 * 250 pixels wide. NewPaneView answers that pane name with a new AlignFileMapEditor as its view.
 * The controller creates no editors for urls and adds no default panes.
 */
namespace TELTATRO.AlignFileMapKit {
	using System;
	using System.Windows.Forms;

    using TELTATRO.AppKit;
    using TELTATRO.CoreKit;
    using TELTATRO.AlignMdiEditorApi;

    /// <summary>
	///   A controller used in "FileMap" documents.</summary>
	public class FileMapController : TELTATRO.AppKit.ResponderController, IResponderController, IDefaultPaneLoader, IEditorLoader, IPaneLoader {
		#region constructor

		public FileMapController (IResponder r) : base (r) {}


		public void OnEditorIdle (EventArgs e) { }

		#endregion


		#region methods

		/// <summary>
		/// During update the command is enabled when an editor is present and checked while the
		/// pane exists. When run, it focuses an existing pane; otherwise it installs a new one and
		/// has the editor load its view before focusing it.
		/// </summary>
		protected bool OnViewOpenFileMapCommand (CommandContext cc) {
			Pane pane = this.PaneDock.FindPane ("FileMapPane");
			if (cc.InUpdate) {
                cc.Enabled = (this.Editor != null);
				cc.Checked = (pane != null);
				return true;
			}
			if (pane != null) {
				pane.BringPaneToFrontAndFocus ();
				return true;
			}

			pane = InstallFileMapPane (this.PaneDock);
			this.Editor.LoadPaneView (pane);
			pane.BringPaneToFrontAndFocus ();
			return true;
		}

		/// <summary>
		/// Commands other than the open-file-map one are reported as not handled by returning
		/// false.
		/// </summary>
		public bool OnCommand (CommandContext cc) {
			if (cc.Command is ViewOpenFileMapCommand) {
				return OnViewOpenFileMapCommand (cc);
			}
			return false;
		}

		#endregion


		#region IDisposable Members

		bool mDisposed;

		public bool IsDisposed { get { return mDisposed; } }

		/// <summary>
		/// Only sets the disposed flag, and a second call returns early.
		/// </summary>
		private void Dispose (bool disposing) {
			if (this.IsDisposed) {
				return;
			}
			mDisposed = true;
		}

		public void Dispose () {
			Dispose (true);
			GC.SuppressFinalize (this);
		}

		#endregion


		#region IPaneLoader Members

		/// <summary>
		///   Add the panes, which should be loaded by default, which belong to this controller.</summary>
		public void AddDefaultPanes (IPaneDock podDock) {
			// nop.
		}

		#region privates

		/// <summary>
		/// The name must stay FileMapPane, since FindPane and NewPaneView look the pane up by it.
		/// </summary>
		protected Pane InstallFileMapPane (IPaneDock podDock) {
			string name = "FileMapPane";
			Pane pane = new Pane ();
			pane.Name	= name;
			pane.PaneStyle = PaneStyle.Resizable;
			pane.Dock = DockStyle.Left;
			pane.Width = 250;
			return podDock.InstallPane (pane);
		}
		#endregion

		#endregion


		#region IEditorLoader Members

		public Editor CreateEditor (IUrl url) {
			return null;
		}

		#endregion


		#region IDefaultPaneLoader Members

		/// <summary>
		///   Create a new pane view, based on the given pane.</summary>
		public IPaneView NewPaneView (Pane pane) {
			if (pane.Name == "FileMapPane") {
				return NewFileMapPaneView (pane);
			}
			return null;
		}

		protected IPaneView NewFileMapPaneView (Pane pane) {
			pane.InitFromCommand (new ViewOpenFileMapCommand ());
			Editor editor = new AlignFileMapEditor ();
			return editor;
		}

		#endregion
	}

}
