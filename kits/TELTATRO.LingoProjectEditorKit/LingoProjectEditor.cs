/*
 * Properties editor for a LingoProject, with a single "Project" page built from BasicDialogPage.
 * Open1 takes the project from the Url's Tag or creates one from the current Url, and OnOpened
 * creates one if still missing and registers this editor as the project's CurrentEditor. Saving is
 * switched off through capabilities. When a save does happen, the project reloads afterwards.
 * Closing the window can cancel, close the whole project, or just detach the editor from the
 * project.
 */
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Xml;

using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.LingoProjectKit;
using TELTATRO.LingoMdiEditorApi;

namespace TELTATRO.LingoProjectEditorKit
{
    public class LingoProjectEditor : PropertiesEditor
    {
        #region Overrides

        protected override void BuildStandardToolStripItems(ToolStrip strip)
        {
            base.BuildStandardToolStripItems(strip);

            Command.AddSeparatorTo(strip);
            // After a separator, the statistics command is added to the toolbar showing both image
            // and text.
            new ToolsComputeStatisticsCommand().AddToWithStyle(this, strip, ToolStripItemDisplayStyle.ImageAndText);
        }

        #endregion

        #region Properties

        public LingoProject Project
        {
            get { return mProject; }
        }

        public override string RegistryRoot
        {
            get { return "LingoProjectEditor"; }
        }

        public override string TypeLabel
        {
            get { return "Project Editor"; }
        }

        #endregion

        #region Fields

        LingoProject mProject;

        #endregion

        #region Constructors

        public LingoProjectEditor(LingoProject proj)
        {
            mProject = proj;
            HideExtension = true;

            HelpSystemCSHID = "Project_Editor";
        }

        protected override void Dispose(bool disposing)
        {
           base.Dispose (disposing);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// The title is "Project" with "*" appended when Modified is nonzero, for example
        /// "Project*".
        /// </summary>
        public override string ComputeTitle()
        {
            string title = "Project";
            if (Modified != 0) title += "*";
            return title;
        }

        public override void Init()
        {
            base.Init();
        }

        protected override void PostInitCapabilities()
        {
            base.PostInitCapabilities();

            // These are set after the base call so they are the values that stay in effect.
            CanSave = false;
            CanSaveAs = false;
            CanSaveTo = false;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Aborted is cleared on every close attempt and set again only when this editor itself
            // stops the close.
            this.Aborted = false;

            // The question is asked only when WithinClosing is zero. When the root editor is
            // already closing, the prompt is skipped and the close goes straight to the base
            // class.
            if (RootEditor.WithinClosing == 0)
            {
                UA.Format("Do you want to close the project and all open documents?\n\nClick 'No' to just close the project editor.\nYou can reopen the project editor with the 'Project Properties' option in the 'Project Menu'");
                DialogResult r = UA.ConfirmYesNoCancel();
                if (r == DialogResult.Cancel)
                {
                    Aborted = true;
                    e.Cancel = true;
                    return;
                }
                else if (r == DialogResult.Yes)
                {
                    // On Yes this window's own close is cancelled, and the whole project is closed
                    // through the root editor instead.
                    Aborted = true;
                    e.Cancel = true;
                    RootEditor.CloseCurrentProject(); // programmatically close project
                    return;
                }

                //  if we're here, only the project editor is being closed,
                //  so the project no longer refers to it
                mProject.CurrentEditor = null;
            }


            base.OnFormClosing(e);
        }

        protected override void LoadPropertyPages()
        {
            // The startup page name matches the name given to AddPage below.
            StartupPage = "Project";
            PropertiesDialog.AddPage(new BasicDialogPage(Project), "Project", "Project");
        }

        protected override void OnOpened()
        {
            // create a new LingoProject here with current doc
            // and set 'this as the "CurrentEditor"
            if (mProject == null)
                mProject = LingoProject.Create(CurrentUrl);
            // The project must point back at this editor before base.OnOpened runs.
            mProject.CurrentEditor = this;
            base.OnOpened();
        }

        protected override void Open1(IUrl url)
        {
            // either the current url, or a LingoProject tag

            if (url.Tag is LingoProject)
            {
                mProject = url.Tag as LingoProject;
                // A deep copy is taken, so this editor's Document and the project's Document are
                // separate objects. In the else branch the two share one object.
                Document = mProject.Document.CloneNode(true) as XmlDocument;
            }
            else
            {
                mProject = LingoProject.Create(CurrentUrl);
                Document = mProject.Document;
            }
        }

        public override void OnFileRenamedOutside(RenamedEventArgs e)
        {
        }

        protected override void OnSaved()	      
        {
            base.OnSaved();

            // The project reloads only after the base save steps have finished.
            mProject.Reload();
        }

        public override object GetDefaultValue(PropertyPath path, object defValue)
        {
            // The project's default wins whenever it is not null. A null result falls back to the
            // base editor's default.
            object obj = mProject.GetDefaultValue(path, defValue);
            if (obj != null)
                return obj;
            return base.GetDefaultValue(path, defValue);
        }

        public override void SetProperty(PropertyPath path, object value)
        {
            base.SetProperty(path, value);
        }

        public override object TryGetProperty(PropertyPath path, object defValue)
        {
            return base.TryGetProperty(path, defValue);
        }

        public override bool OnCommand(CommandContext cc)
        {
            return base.OnCommand (cc);
        }

        #endregion
    }
}
