/*
 * Shows an HTML report in an embedded browser and ties its links to a project. The start-up page
 * loads normally. A link to a file the project can translate opens that file in an editor inside
 * the application, and the browser's own navigation is cancelled. The static factory picks this
 * viewer for HTML URLs whenever a project is present.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.LingoProjectKit;
using TELTATRO.LingoTranslationMemoryInterfaceKit;
using TELTATRO.XliffKit;

namespace TELTATRO.LingoEditorKit
{
    public class LingoReportViewer : WebBrowserEditor
    {
        #region Properties
        public LingoProject Project
        {
            get;
            private set;
        }
        #endregion

        #region Constructors
        public LingoReportViewer(LingoProject project)
        {
            EnableInfoBar = false;
            HelpSystemCSHID = "Statistics_Browser";
            Project = project;
        }
        #endregion

        #region Methods
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
        #endregion

        public override void OnNavigating(WebBrowserNavigatingEventArgs e)
        {
            // If we are navigating to the start-up URL, pass it up the chain
            IUrl url = new Url(e.Url.ToString());
            // For other links that the project cannot translate, Cancel is left unset and the base
            // handler is not called.
            if (StartUpUrl.Equals(url))
                base.OnNavigating(e);
            else
            {
                // custom navigation
                if (Project.CanTranslate(url))
                {
                    RootEditor.OpenEditorForUrl(url);
                    e.Cancel = true;
                }
            }
        }

        public static Editor CreateEditor(IUrl url, LingoProject project)
        {
            if (project == null)
                return null;
            // Examples: OpenAs "html" gives a viewer. OpenAs null with an .xhtml extension gives a
            // viewer. OpenAs "fixxml" gives null even for an .html file. A null project always
            // gives null.
            if (url.OpenAs == "html" || (url.OpenAs == null && url.HasExtensionIn("html;xhtml")))
                return new LingoReportViewer(project);
            return null;
        }
    }
}
