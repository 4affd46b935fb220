/*
 * Edits the XLIFF of an XHTML topic and adds a preview pane fed with the source and target
 * documents. The target document is the editor's own Document, which is reloaded from the
 * translated file each time preview mode is entered. The source document and its URL are cached on
 * first use. Preview is offered only below 500 segments and only while the segment table has no
 * errors. On save, the translation of the first title-type unit becomes the file's "title"
 * property.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.LingoMdiEditorApi;
using TELTATRO.LingoProjectKit;
using TELTATRO.XliffKit;
using TELTATRO.XmlKit;

namespace TELTATRO.LingoEditorKit
{
    public class LingoTopicEditor : LingoXliffEditor, ILingoPreviewingEditor, IOperationOriginator
    {
        /// <summary>
        /// Both are filled lazily by their properties below and are not reset anywhere in this
        /// class.
        /// </summary>
        private XmlDocument mSourceDocument;
        private IUrl mSourceCurrentUrl;

        public override bool OnCommand(CommandContext cc)
        {
            if (cc.Command is ViewTogglePreviewModeCommand)
                return OnViewTogglePreviewModeCommand(cc);
            return base.OnCommand(cc);
        }


        protected bool OnViewTogglePreviewModeCommand(CommandContext cc)
        {
            if (cc.InUpdate)
            {
                // Example: a topic with 499 segments can be previewed, but one with 500 cannot,
                // because the test is strictly less than MaxSegmentCountForPreview.
                cc.Enabled = (Count < MaxSegmentCountForPreview) && !SegmentTable.HasErrors;
                cc.Checked = IsPreviewing;
                return true;
            }
            // The PreviewPane peridically (on a timer tick) checks the current segment against the XML document and places any XHTML
            // in the XML Document.  This causes unexpected behavior, in the middle of editing and can activate outside preview mode.
            // To prevent this unexpected behavior when switching modes, check the segment first and finish the update before allowing
            // the code to update.
            if (SegmentTable.ValidateCurSegmentPair() == false)
                return true;
            try
            {
                DisableUIUpdates++;
                if (IsPreviewing)
                {
                    PreviewPane.Visible = false;
                    PaneView.Visible = true;
                    // Leaving preview mode hands focus back to the segment table.
                    PaneView.SelectPrimary();
                    return true;
                }
                // We have to restore the XLIFF file first to capture any changes to the target-xml in the table.  
                // We might not want all of these changes, but we do want to discard them when exiting preview mode.
                Boolean wasInTrial = GlobalVariables.InTrial;
                try
                {
                    // InTrial is switched off only while Restore runs. The finally block puts the
                    // previous value back even if Restore throws.
                    GlobalVariables.InTrial = false;
                    XliffFile.Restore();
                }
                finally
                {
                    GlobalVariables.InTrial = wasInTrial;
                }

                // Re-reads the translated file without its DOCTYPE into Document, so
                // TargetDocument and the preview see the restored content.
                XmlDocumentWrapper.LoadWithoutDocType(Document, CurrentUrl);
                OpenTime = CurrentUrl.TryGetLastWriteTime();
                PreviewPane.Open(SourceCurrentUrl, CurrentUrl);
                PaneView.Visible = false;
                PreviewPane.Visible = true;
                PreviewPane.SelectPrimary();
            }
            finally
            {
                DisableUIUpdates--;
            }
            return true;
        }

        /// <summary>
        /// The same limit appears as literal text in the message in OnOpened. Changing the limit
        /// here leaves that message unchanged.
        /// </summary>
        protected Int32 MaxSegmentCountForPreview
        {
            get { return 500; }
        }

        protected PreviewPaneView PreviewPane { get; set; }

        protected bool IsPreviewing
        {
            get { return PreviewPane.Visible; }
        }

        public XmlDocument SourceDocument
        {
            get
            {
                if (mSourceDocument != null)
                    return mSourceDocument;
                mSourceDocument = new XmlDocument();
                // Loaded without its DOCTYPE, the same way as the target document in the toggle
                // command.
                XmlDocumentWrapper.LoadWithoutDocType(mSourceDocument, SourceCurrentUrl);
                return mSourceDocument;
            }
        }

        public XmlDocument TargetDocument
        {
            get { return Document; }
        }
        protected IUrl SourceCurrentUrl
        {
            get
            {
                if (mSourceCurrentUrl != null)
                    return mSourceCurrentUrl;
                mSourceCurrentUrl = Project.GetSourceUrl(CurrentUrl);
                return mSourceCurrentUrl;
            }
        }

        public override bool IsXml
        {
            get { return true; }
        }

        public LingoTopicEditor(LingoProject proj) : base(proj) { }

        protected override void Dispose(bool disposing)
        {
            // PreviewPane is null in workers, because Init returns before creating it.
            if (disposing && PreviewPane != null)
                PreviewPane.Dispose();
            base.Dispose(disposing);
        }

        protected override void PostInitCapabilities()
        {
            base.PostInitCapabilities();
            // Saving is switched on after the base class has set its capabilities, so this setting
            // wins.
            CanSave = true;
        }

        public override void Init()
        {
            base.Init();
            if (IsWorker) return;

            PreviewPane = new PreviewPaneView(showMarkers: true)
                          {
                              Visible = false,
                              Dock = DockStyle.Fill,
                          };
            PreviewPane.Init(this);

            if (CanUsePanes == false)
            {
                EditorBody.Controls.Add(PreviewPane);
                EditorBody.Controls.SetChildIndex(PreviewPane, 1);
            }
        }

        protected override void OnOpened()
        {
            base.OnOpened();
            if (IsWorker) return;

            // The pane is loaded on every open even though it stays hidden. Files at or above the
            // limit get an error message instead.
            if (Count < MaxSegmentCountForPreview)
                PreviewPane.Open(SourceCurrentUrl, CurrentUrl);
            else
                UA.ReportException("This file is too big (more than 500 segments) to open in Preview Mode.");
        }

        protected override void BuildStandardToolStripItems(ToolStrip strip)
        {
            base.BuildStandardToolStripItems(strip);
            Command.AddSeparatorTo(strip);
            new ViewTogglePreviewModeCommand().AddTo(this, strip);
        }

        protected override void OnSaved()
        {
            base.OnSaved();
            // Example: units with Restype "Title" and "x-title" both match, because the test
            // ignores case. The target of the first matching unit is used. If no unit matches, the
            // existing property is left as it is.
            string firstTitle = XliffFile.TranslationUnits.Where(tu => tu.Restype.ContainsIgnoreCase("title")).Select(tu => tu.Target.OutputContent).FirstOrDefault();
            if (firstTitle != null)
                Project.SetFileProperty(CurrentUrl, "title", firstTitle);
        }

        // Leaves preview mode: hides the preview and shows the segment table again.
        public void ClearUI()
        {
            PreviewPane.Visible = false;
            PaneView.Visible = true;
        }

        // Trickery with TELTATRO.AppKit.Editor.RootEditor
        Editor ILingoPreviewingEditor.RootEditor
        {
            get { return RootEditor; }
        }
    }
}
