/*
 * Extension helpers that check whether a file can be processed on this machine.
 * CanHandleRightToLeft rejects files whose extension is in the project's translation-candidate
 * list. LackingOffice and LackingFrame report through the dialog's UA.ReportException and return
 * true when an application the file needs is missing. They return false when the file is null, has
 * an unrelated extension, or passes every check.
 */
using TELTATRO.CoreKit;
using TELTATRO.AppKit;
using TELTATRO.AppKit.Layered;
using TELTATRO.LingoProjectKit;
using TELTATRO.FramePluginKit;
using TELTATRO.LingoProjectKit.Xliff;
using System.Windows.Forms;
using System.IO;
using TELTATRO.MsWordInteropKit;
using TELTATRO.LingoMachineTranslationKit;
using TELTATRO.MsPowerPointInteropKit;

namespace TELTATRO.LingoControlsKit
{
    /// <summary>
    /// Extension methods for Lingo Controls.
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// Returns false for any file whose extension is in
        /// FrameLingoProject.TranslationCandidateExtensions, and true for all others.
        /// </summary>
        public static bool CanHandleRightToLeft(this IUrl u)
        {
            return !u.HasExtensionIn(FrameLingoProject.TranslationCandidateExtensions);
        }
        public static bool LackingOffice(this Dialog dlg, IUrl originalFile)
        {
            // Null files and files that are neither Office documents nor rtf return false here,
            // before any AsposeWrapper is created.
            if (originalFile == null || (!originalFile.HasExtensionIn(LingoProject.OfficeDocumentExtensionList) && !originalFile.HasExtensionIn(new string[] { "rtf" }))) return false;
            // The wrapper exists only for the Word version probes, and the finally block below
            // quits it.
            var wrapper = new AsposeWrapper();
            try
            {
                var isMinimumDocxInstalled = wrapper.IsMinimumDocxVersionInstalled(dlg);
                var isMinimumWordMLInstalled = wrapper.IsMinimumWordMLVersionInstalled(dlg);
                // The two PowerPoint probes run only when the extension matches "ppt"; otherwise
                // both flags count as installed.
                var pptInstalled = originalFile.HasExtensionIn("ppt") ? PptApplication.IsPowerPointInstalled() : true;
                var pptCompatPackInstalled = originalFile.HasExtensionIn("ppt") ? PptApplication.IsCompatibilityPackInstalled() : true;

                // The branches are tested in order, and the first one that matches reports and
                // returns. At most one message is shown per call.
                if (originalFile.HasExtensionIn("docx") && !isMinimumDocxInstalled)
                {
                    dlg.UA.ReportException(string.Format("File {0} cannot be opened because Microsoft Word 2007 or newer is not installed. To import/export Word documents without Microsoft Word installed, open the Options dialog and on the General tab click \"Import/Export Word Files Without MS Office.\"", originalFile.Name));
                    return true;
                }
                else if (originalFile.HasExtensionIn("doc") && !isMinimumWordMLInstalled)
                {
                    dlg.UA.ReportException(string.Format("File {0} cannot be opened because Microsoft Word is not installed. To import/export Word documents without Microsoft Word installed, open the Options dialog and on the General tab click \"Import/Export Word Files Without MS Office.\"", originalFile.Name));
                    return true;
                }
                else if (originalFile.HasExtensionIn("rtf") && !isMinimumWordMLInstalled)
                {
                    dlg.UA.ReportException(string.Format("File {0} cannot be opened because Microsoft Word is not installed. To import/export Word documents without Microsoft Word installed, open the Options dialog and on the General tab click \"Import/Export Word Files Without MS Office.\"", originalFile.Name));
                    return true;
                }
                else if (originalFile.HasExtensionIn("pptx") && !pptInstalled && !pptCompatPackInstalled)
                {
                    dlg.UA.ReportException(string.Format("Microsoft PowerPoint 2003 with the Compatibility Pack or a newer version is required for this file: {0}", originalFile.Name));
                    return true;
                }
                else if (originalFile.HasExtensionIn("ppt") && !pptInstalled)
                {
                    dlg.UA.ReportException(string.Format("In order to update this project, Microsoft PowerPoint is required for this file: {0}", originalFile.Name));
                    return true;
                }
                return false;
            }
            finally
            {
                // This runs on every exit path, including the early returns and any exception from
                // the probes, so the wrapper is always quit.
                wrapper.Quit(false);
                wrapper = null;
            }
        }
        public static bool LackingFrame(this Dialog dlg, IUrl originalFile)
        {
            // Files that are null or do not match "fm;book" return false without creating a
            // FramePlugin.
            if (originalFile == null || !originalFile.HasExtensionIn("fm;book")) return false;
            var x = new FramePlugin();
            // A null result means no FrameMaker version was found, so the file cannot be handled.
            if (x.LookupHighestFrameMakerVersion() == null)
            {
                dlg.UA.ReportException(string.Format("Adobe FrameMaker is required for this file: {0}", originalFile.Name));
                return true;
            }
            return false;
        }
    }
}
