/*
 * Edits the XLIFF of a picture file and adds two things: a preview mode and a command to swap the
 * background image. The skeleton, source and target documents are built on first use and then
 * cached. The skeleton is read from the XLIFF's skeleton location. The source and target documents
 * are small HTML pages whose img points at the source or translated picture, and previewing
 * editors read them through the interface. Preview mode swaps the visibility of the segment table
 * and the preview pane. Both occupy the same space. The pane exists only after Init has run on a
 * non-worker instance.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.LingoMdiEditorApi;
using TELTATRO.LingoProjectKit;
using TELTATRO.XmlKit;

using Control = System.Windows.Forms.Control;
using Point = System.Drawing.Point;

namespace TELTATRO.LingoEditorKit
{
    public class LingoPictureEditor : LingoXliffEditor, ILingoPreviewingEditor, IOperationOriginator
    {
        /// <summary>
        /// These three documents are cached on first read by the properties below. This class never
        /// clears them, so later reads return the same document even if CurrentUrl changes.
        /// </summary>
        private XmlDocument mSkeletonDocument;
        private XmlDocument mSourceDocument;
        private XmlDocument mTargetDocument;

        /// <summary>
        /// Maps the translated file's URL to the matching file in the project's source folder.
        /// </summary>
        protected IUrl SourceCurrentUrl
        {
            get { return Project.GetSourceUrl(CurrentUrl); }
        }

        protected PreviewPaneView PreviewPane { get; set; }

        protected bool IsPreviewing
        {
            // Preview mode is nothing more than the pane's visibility. The getter requires that
            // Init has already created PreviewPane.
            get { return PreviewPane.Visible; }
        }

        public XmlDocument TargetDocument
        {
            get
            {
                if (mTargetDocument != null)
                    return mTargetDocument;
                mTargetDocument = new XmlDocument();
                // Fills the preview template with an img whose src is the translated picture. Only
                // this in-memory copy changes, never the template resource.
                XmlDocumentWrapper.Load(mTargetDocument, new Url("resources:Templates/ImagePreviewTemplate.htm"));
                XmlNode imgNode = XmlNodeWrapper.LookupDecendant(mTargetDocument.DocumentElement, "img");
                imgNode.SetAttribute("src", CurrentUrl);
                return mTargetDocument;
            }
        }

        public XmlDocument SourceDocument
        {
            get
            {
                if (mSourceDocument != null)
                    return mSourceDocument;
                mSourceDocument = new XmlDocument();
                XmlDocumentWrapper.Load(mSourceDocument, new Url("resources:Templates/ImagePreviewTemplate.htm"));
                XmlNode imgNode = XmlNodeWrapper.LookupDecendant(mSourceDocument.DocumentElement, "img");
                // This is the same template as for the target, but here the img points at the
                // source picture instead.
                imgNode.SetAttribute("src", SourceCurrentUrl);
                return mSourceDocument;
            }
        }

        protected XmlDocument Skeleton
        {
            get
            {
                if (mSkeletonDocument != null)
                    return mSkeletonDocument;
                mSkeletonDocument = new XmlDocument();
                // Parses the XLIFF file's skeleton into a document. The replace command edits this
                // document and saves it back to the same location.
                XmlDocumentWrapper.Load(mSkeletonDocument, XliffFile.Skeleton);
                return mSkeletonDocument;
            }
        }

        public LingoPictureEditor(LingoProject p) : base(p) { }

        protected bool OnFileReplaceBackgroundImageCommand(CommandContext cc)
        {
            // During the update pass the command is always enabled, and nothing else happens.
            if (cc.InUpdate)
            {
                cc.Enabled = true;
                return true;
            }
            IUrl url;
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                // The dialog's remembered state is restored under "ReplaceImage". It is stored
                // again only after a file is chosen. Cancelling marks the command aborted and
                // leaves the skeleton untouched.
                Dialog.RestoreNamedFileDialog(dialog, "ReplaceImage");
                InitReplaceImageDialog(CurrentUrl, dialog);
                DialogResult dr = dialog.ShowDialog(this);
                if (dr == DialogResult.Cancel)
                {
                    cc.Aborted = true;
                    return true;
                }
                url = new Url(dialog.FileName);
                Dialog.StoreNamedFileDialog(dialog, "ReplaceImage");
            }

            // The new image is written into the cached skeleton and saved at once. In preview
            // mode, XliffFile.Restore runs before the pane refreshes. Outside preview mode nothing
            // else is rebuilt.
            Skeleton.ReplaceBackgroundImage(url);
            XmlDocumentWrapper.Save(Skeleton, XliffFile.Skeleton);
            if (IsPreviewing)
            {
                XliffFile.Restore();
                PreviewPane.Refresh();
            }
            return true;
        }

        protected bool OnViewTogglePreviewModeCommand(CommandContext cc)
        {
            if (cc.InUpdate)
            {
                cc.Enabled = true;
                cc.Checked = IsPreviewing;
                return true;
            }
            try
            {
                // The counter is decremented in the finally block, so the early return that leaves
                // preview mode still rebalances it. UpdateUI below runs only on the path that
                // enters preview mode.
                DisableUIUpdates++;
                if (IsPreviewing)
                {
                    PreviewPane.Visible = false;
                    PaneView.Visible = true;
                    return true;
                }
                // Entering preview mode follows this order: restore the XLIFF file, record the
                // target's current write time as OpenTime, open the pane on the source and target
                // URLs, then swap which view is visible.
                XliffFile.Restore();
                OpenTime = CurrentUrl.TryGetLastWriteTime();
                PreviewPane.Open(SourceCurrentUrl, CurrentUrl);
                PaneView.Visible = false;
                PreviewPane.Visible = true;
            }
            finally
            {
                DisableUIUpdates--;
            }
            UpdateUI();
            return true;
        }

        protected override void OnOpened()
        {
            base.OnOpened();
            // Workers skip Init's pane creation, so they must stop here before touching
            // PreviewPane.
            if (IsWorker) return;
            if (IsPreviewing)
                PreviewPane.Open(SourceCurrentUrl, CurrentUrl);
        }

        public override bool OnCommand(CommandContext cc)
        {
            // Only the preview toggle and the image replacement are handled here. Every other
            // command goes to the base editor.
            if (cc.Command is ViewTogglePreviewModeCommand)
                return OnViewTogglePreviewModeCommand(cc);
            if (cc.Command is FileReplaceBackgroundImageCommand)
                return OnFileReplaceBackgroundImageCommand(cc);
            return base.OnCommand(cc);
        }

        public override void Init()
        {
            base.Init();
            if (IsWorker) return;

            // The pane starts hidden and fills the editor body. The segment table stays visible
            // until the toggle command swaps them.
            PreviewPane = new PreviewPaneView(showMarkers: true)
                          {
                              Visible = false,
                              Dock = DockStyle.Fill,
                          };

            PreviewPane.Init(this);

            // The DcoumentPane and the PreviewPane must now share the same
            // physical viewing space.
            if (CanUsePanes == false)
            {
                EditorBody.Controls.Add(PreviewPane);
                EditorBody.Controls.SetChildIndex(PreviewPane, 1);
            }
        }

        protected override void BuildStandardToolStripItems(ToolStrip strip)
        {
            base.BuildStandardToolStripItems(strip);
            Command.AddSeparatorTo(strip);
            new ViewTogglePreviewModeCommand().AddTo(this, strip);
            new FileReplaceBackgroundImageCommand().AddTo(this, strip);
        }

        public override System.IO.MemoryStream SaveToMemory(IUrl url)
        {
            // Serializes the editor's Document as UTF-8. The url argument plays no part in the
            // result.
            System.IO.MemoryStream ms = XmlDocumentWrapper.SaveToMemory(Document, System.Text.Encoding.UTF8);
            return ms;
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
