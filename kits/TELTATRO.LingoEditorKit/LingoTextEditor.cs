using System.Windows.Forms;
using System.Xml;

using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.LingoMdiEditorApi;
using TELTATRO.LingoProjectKit;
using TELTATRO.TextUtilitiesKit;
using TELTATRO.XliffKit;
using TELTATRO.XmlKit;

using XmlNode = System.Xml.XmlNode;

namespace TELTATRO.LingoEditorKit
{
    public class LingoTextEditor : SimpleTextEditor
    {
        protected bool? IsSource
        {
            get
            {
                if (Project == null)
                    return null;

                if (CurrentUrl == null)
                    return null;

                // Null without a project or URL; otherwise true only for files under the source
                // folder.
                return Project.SourceFolder.IsPrefixOf(CurrentUrl);
            }
        }

        protected bool IsValidXml
        {
            get
            {
                // This reflects only whether the last load succeeded; the current text is not
                // reparsed.
                if (Document == null)
                    return false;
                return true;
            }
        }

        protected XmlDocument Document { get; set; }
        public LingoProject Project { get; private set; }
        public override string TypeLabel { get { return "Correction Editor"; } }
        public override string RegistryRoot { get { return "LingoTextEditor"; } }

        public LingoTextEditor(LingoProject project)
        {
            EnableInfoBar = true;
            HelpSystemCSHID = "CSHIDXXX";

            Project = project;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        protected override void BuildStandardToolStripItems(ToolStrip strip)
        {
            // If it is a valid file within a Publication, just use the
            // default tool strip on the assumption the user wants to translate
            // the content instead of just editing the file as pseudo-XML.
            if (CurrentUrl != null && Project != null && Project.TargetFolder.IsPrefixOf(CurrentUrl))
            {
                base.BuildStandardToolStripItems(strip);
                return;
            }
            if (CanUseMenuStrip == false)
            {
                if (TypeLabel != null)
                    Command.AddLabelTo(strip, TypeLabel);
            }
            if (EnableInfoBar)
                new ViewToggleShowInfoBarCommand().AddTo(this, strip);
            Command.AddSeparatorTo(strip);
            new FileCopyCorrectedToTargetCommand().AddTo(this, strip);
        }

        protected override void InitInfoBar()
        {
            InfoBar.InfoText = "Fix the XML in this file and then save it so Lingo can open it for translating.";
        }

        protected override void OnSaved()
        {
            base.OnSaved();
            XmlDocument testValidXmlDoc = new XmlDocument();
            try
            {
                // Try to convert the text to XML so it can be previewed.
                XmlDocumentWrapper.Load(testValidXmlDoc, CurrentUrl);
            }
            catch (XmlException)
            {
                // A failed parse clears Document, so IsValidXml turns false and the copy command
                // reparses the text box.
                Document = null;
                return;
            }
            bool? wasSource = IsSource;
            Document = testValidXmlDoc;
            //If this was a source, make it a target and copy it to the target folder
            if (wasSource != null)
            {
                // Files from the source folder are tagged with the source language, others with
                // the project language. Only source files are copied on.
                XmlNodeWrapper.SetAttribute(testValidXmlDoc.DocumentElement, "xml:lang", wasSource.Value ? ((LingoFile)Project).SourceLanguage : Project.Language);
                if (wasSource.Value)
                    CommandRouter.TryInvoke(this, this, new FileCopyCorrectedToTargetCommand());
            }
            UA.Format("You have fixed the XML in the file. You can now translate it by reopening it from the file list.");
            UA.ConfirmOK();
        }

        public static Editor CreateEditor(IUrl url, LingoProject project)
        {
            if (project == null)
                return null;
            // Only URLs opened as "fixxml" get this editor; otherwise the result is null.
            if (url.OpenAs == "fixxml")
                return new LingoTextEditor(project);
            return null;
        }

        public override bool OnCommand(CommandContext cc)
        {
            if (cc.Command is FileCopyCorrectedToTargetCommand)
                return OnFileCopyCorrectedToTargetCommand(cc);
            return base.OnCommand(cc);
        }

        protected bool OnFileCopyCorrectedToTargetCommand(CommandContext cc)
        {
            if (cc.InUpdate)
            {
                // Copying is enabled only for files under the source folder. Without a project or
                // URL, IsSource is null and the command is disabled.
                cc.Enabled = IsSource ?? false;
                return true;
            }
            // To overwrite the Target file on the publication with corrected
            // code, we need to write the *corrected* code into the XML Document.
            if (IsValidXml == false)
            {
                // If the text needs changing into an XmlDocument
                XmlDocument doc = new XmlDocument();
                try
                {
                    // Parse the text box rather than the file, so unsaved corrections are copied.
                    // A parse error aborts the command and writes nothing.
                    XmlDocumentWrapper.Load(doc, CurrentUrl, TextBox.Text, null, System.Xml.XmlSpace.None);
                }
                catch (XmlException)
                {
                    cc.Aborted = true;
                    return true;
                }
                Document = doc;
            }
            // Step 2: Set the [xml:lang] of the Source file to the [xml:lang] of the Target file; otherwise
            //         Lingo Projects will not treat the file as a target file.
            Document.DocumentElement.SetAttributeString("xml:lang", Project.Language);

            // Step 3: Save the file to the Target folder of the publication, whether it has already
            // been translated or not.  It will be out of date if it has already been translated. 
            IUrl target = Project.GetTargetUrl(CurrentUrl);
            // An existing target file is overwritten, translated or not.
            XmlDocumentWrapper.SaveAsXhtml(Document, target);

            // Step 4: Make its XLIFF with the project's languages, so that it opens for translating, and show its units in the file list.
            Project.SetFileProperty(target, "segmentCount", XliffFile.GetXliff(target, Project.SourceLanguage, Project.Language).Count);
            // Reload the file list so the new segment count shows.
            CommandRouter.TryInvoke(RootEditor.FindPaneView("FileList"), this, new FileReloadCommand());
            return true;
        }
    }
}
