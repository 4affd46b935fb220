/*
 * Handles the commands that open the termbase pane and the concordance pane, and creates the views
 * for panes named "Termbase" and "Concordance Search". During the update pass each command is
 * enabled and checked while its pane exists. When the command runs, it focuses the existing pane
 * or installs a new one and has the editor load that pane's view. NewPaneView, the IPaneLoader
 * entry, picks the view by pane name, so the names set at install must match the names it tests.
 */
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.MsWordInteropKit;
using TELTATRO.XmlKit;
using TELTATRO.XmlTextKit;
using TELTATRO.XliffKit;
using TELTATRO.MsPowerPointInteropKit;
using System.Web;
using TELTATRO.LingoTermbaseKit;
using TELTATRO.LingoMdiEditorApi;
using TELTATRO.LingoControlsKit;
using TELTATRO.AlignFileEditorKit;
using TELTATRO.LingoProjectKit;
using TELTATRO.LingoMachineTranslationKit;


namespace TELTATRO.LingoEditorKit
{
    public class LingoEditorPaneViewController : ResponderController, IResponderController, IPaneLoader
    {
        public LingoEditorPaneViewController(IResponder r) : base(r) { }

        /// <summary>
        /// Any other command returns false and is left unhandled here.
        /// </summary>
        public bool OnCommand(CommandContext cc)
        {
            if (cc.Command is ViewOpenTermbasePaneCommand) return (OnViewOpenTermbasePaneCommand(cc));
            if (cc.Command is ViewOpenConcordancePaneCommand) return (OnViewOpenConcordancePaneCommand(cc));

            return false;
        }

        #region Termbase Search Pane

        protected bool OnViewOpenTermbasePaneCommand(CommandContext cc)
        {
            // The lookup is done before the update check, so one result serves both the checked
            // state and the execute path.
            Pane pane = PaneDock.FindPane("Termbase");

            if (cc.InUpdate)
            {
                cc.Enabled = true;
                cc.Checked = pane != null;
                return true;
            }

            if (pane != null) {
                pane.BringPaneToFrontAndFocus();
                return true;
            }


            IPaneDock myPaneDock;
            // When the concordance pane is open, the termbase pane joins that pane's dock, and
            // InstallTermbasePane then docks it at the bottom.
            if (PaneDock.FindPane("Concordance Search") == null)
            {
                myPaneDock = PaneDock;
            }
            else
            {
                myPaneDock = PaneDock.FindPane("Concordance Search").PaneDock;
            }

            pane = InstallTermbasePane(myPaneDock);
            Editor.LoadPaneView(pane);
            pane.BringPaneToFrontAndFocus();
            return true;
        }

        private Pane InstallTermbasePane(IPaneDock paneDock)
        {
            Pane pane = new Pane();
            pane.Name = "Termbase";
            pane.PaneStyle = PaneStyle.Default;
            // On the controller's own dock the pane docks right, and on any other dock (the one
            // holding the other pane) it docks at the bottom; in WinForms the width matters for
            // right docking and the height for bottom docking.
            pane.Dock = (PaneDock == paneDock) ? System.Windows.Forms.DockStyle.Right : System.Windows.Forms.DockStyle.Bottom;
            pane.Width = 320;
            pane.Height = 150;
            return paneDock.InstallPane(pane);
        }
        
        protected IPaneView NewTermbasePaneView(Pane pane)
        {
            pane.Title = "Termbase";
            // The icon comes from a new command instance, so the pane and the command share one
            // image.
            pane.Image = (new ViewOpenTermbasePaneCommand()).Image;

            return new TermbaseMainPaneView();
        }

        #endregion

        #region Concordance Search Pane

        protected bool OnViewOpenConcordancePaneCommand(CommandContext cc)
        {
            Pane pane = PaneDock.FindPane("Concordance Search");
            bool concordanceIsOpen = (pane != null);

            //reset controllers
            if (concordanceIsOpen)
            {
                // This runs on every call, including update passes, so an open concordance view is
                // pointed at the current project's translation memory and machine translation
                // controllers whenever the command state is refreshed. It is skipped when there is
                // no editor or no current project.
                ConcordancePaneView cpv = pane.View as ConcordancePaneView;
                if (cpv != null && Editor != null && Editor.GetCurrentProject()!=null)
                    cpv.UpdateControllers(((LingoProject)Editor.GetCurrentProject()).ProjectTMController, ((LingoProject)Editor.GetCurrentProject()).ProjectMTController);

            }

            if (cc.InUpdate)
            {
                cc.Enabled = true;
                cc.Checked = concordanceIsOpen;
                return true;
            }

            if (concordanceIsOpen)
            {
                pane.BringPaneToFrontAndFocus();
                return true;
            }

         
            // The placement mirrors the termbase case: the pane joins the termbase pane's dock
            // when that pane exists.
            IPaneDock myPaneDock;
            if (PaneDock.FindPane("Termbase") == null)
            {
                myPaneDock = PaneDock;
            }
            else
            {
                myPaneDock = PaneDock.FindPane("Termbase").PaneDock;
            }

            pane = InstallConcordancePane(myPaneDock);
            Editor.LoadPaneView(pane);
            pane.BringPaneToFrontAndFocus();
            return true;
        }

        private Pane InstallConcordancePane(IPaneDock paneDock)
        {
            Pane pane = new Pane();
            pane.Name = "Concordance Search";
            pane.PaneStyle = PaneStyle.Default;
            pane.Dock = (PaneDock == paneDock) ? System.Windows.Forms.DockStyle.Right : System.Windows.Forms.DockStyle.Bottom;
            pane.Width = 320;
            pane.Height = 150;
            return paneDock.InstallPane(pane);
        }

        protected IPaneView NewConcordancePaneView(Pane pane)
        {
            pane.Title = "Concordance Search";
            pane.Image = (new ViewOpenConcordancePaneCommand()).Image;

            // The view is created with no controllers; UpdateControllers supplies them when the
            // open-concordance command is processed while the pane exists and a project is
            // current.
            return new ConcordancePaneView((ITranslationMemoryController)null, (IMTController)null);
        }
        #endregion
        public IPaneView NewPaneView(Pane pane)
        {
            if (pane.Name == "Termbase") return NewTermbasePaneView(pane);
            if (pane.Name == "Concordance Search") return NewConcordancePaneView(pane);
            // Any other pane name gets null.
            return null;
        }
    }
}
