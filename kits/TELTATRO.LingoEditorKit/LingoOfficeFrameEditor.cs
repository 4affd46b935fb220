/*
 * Adds a side-by-side preview mode to an XLIFF segment editor. Turning preview on first writes the
 * working XLIFF back to disk. The translated file and its source counterpart are then rendered to
 * HTML for doc, docx and rtf, or to TIFF images placed in an HTML template for other files. Both
 * results are loaded into two XmlDocuments, and their paths go to a PreviewPane that takes the
 * place of the segment pane. Preview paths are worked out once and cached, so the files that are
 * written, opened and later deleted are the same ones.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using TELTATRO.AlignFileEditorKit;
using TELTATRO.AppKit;
using TELTATRO.ControlsKit;
using TELTATRO.CoreKit;
using TELTATRO.LingoControlsKit;
using TELTATRO.LingoMdiEditorApi;
using TELTATRO.LingoProjectKit;
using TELTATRO.LingoTranslationMemoryInterfaceKit;
using TELTATRO.MsWordInteropKit;
using TELTATRO.MsPowerPointInteropKit;
using TELTATRO.RibbonKit;
using TELTATRO.SpellCheckKit;
using TELTATRO.TextUtilitiesKit;
using TELTATRO.XmlKit;

namespace TELTATRO.LingoEditorKit
{
	public class LingoOfficeFrameEditor : LingoXliffEditor, ILingoPreviewingEditor
	{
		/// <summary>
		/// Holds the loaded source preview; null means the source rendering must be rebuilt on the
		/// next switch into preview.
		/// </summary>
		XmlDocument mSourceDocument;
		IUrl mSourceCurrentUrl;
		XmlDocument mTargetDocument;
		IUrl mTargetCurrentUrl;
		/// <summary>
		/// Count must be strictly below this, so a file of exactly 500 segments gets no preview.
		/// </summary>
		protected int MaxSegmentCountForPreview { get { return 500;}}
		protected PreviewPaneView PreviewPane { get; set; }
		protected bool IsPreviewing { get { return PreviewPane.Visible; } }
		/// <summary>
		/// Only fm, mif and book count as non-XML; having no URL also counts as non-XML.
		/// </summary>
		public override bool IsXml { get { return CurrentUrl != null && !CurrentUrl.HasExtensionIn("fm;mif;book"); } }
		public LingoOfficeFrameEditor(LingoProject proj) : base(proj) {}

		#region Field Properties

		public XmlDocument SourceDocument { 
			get
			{ 
				return mSourceDocument; 
			}
		}

		public XmlDocument TargetDocument
		{
			get
			{
				return mTargetDocument;
			}
		}

		/// <summary>
		/// Computed on first use and then cached. For example, Report.docx gives Report.docx.html
		/// and Slides.pptx gives Slides.pptx.tif.
		/// </summary>
		protected IUrl TargetCurrentUrl { 
			get 
			{ 
				if (mTargetCurrentUrl != null) return mTargetCurrentUrl;
				if (CurrentUrl.HasExtensionIn("doc;docx;rtf"))
				{
					mTargetCurrentUrl = CurrentUrl.AddExtension("html");
				}
				else
				{
					mTargetCurrentUrl = CurrentUrl.AddExtension("tif");
				}
				return mTargetCurrentUrl; 
			} 
		}
		/// <summary>
		/// Same rule, applied to the project's source counterpart of CurrentUrl, so each preview
		/// file sits beside its own document.
		/// </summary>
		protected IUrl SourceCurrentUrl { 
			get 
			{ 
				if (mSourceCurrentUrl != null) return mSourceCurrentUrl;
				if (CurrentUrl.HasExtensionIn("doc;docx;rtf"))
				{
					mSourceCurrentUrl = Project.GetSourceUrl(CurrentUrl).AddExtension("html");
				}
				else
				{
					mSourceCurrentUrl = Project.GetSourceUrl(CurrentUrl).AddExtension("tif");
				}
				return mSourceCurrentUrl;
			}
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && PreviewPane != null)
			{
				PreviewPane.Dispose();
			}
			base.Dispose(disposing);
		}
		
		#region LifeCycle

		public override void Init()
		{
			base.Init();
			// Worker editors never create PreviewPane, so every later preview step also returns
			// early for them.
			if (IsWorker) return;

			PreviewPane = new PreviewPaneView(false);
			PreviewPane.Visible = false;
			PreviewPane.Dock = DockStyle.Fill;
			PreviewPane.Init(this);
			if (!CanUsePanes)
			{
				this.EditorBody.Controls.Add(PreviewPane);
				// When panes are unavailable, the preview is added directly to the editor body,
				// behind the existing pane view.
				this.EditorBody.Controls.SetChildIndex(PreviewPane, 1); // the pane view is the 0th control
			}
		}

		protected override void OnOpened()
		{
			base.OnOpened();

			if (IsWorker) return;

			// Small files that are not excluded open preview right away. Large eligible files
			// report an error, and the excluded extensions do nothing.
			if (Count < MaxSegmentCountForPreview && !CurrentUrl.HasExtensionIn("mif;fm;book;ppt"))
			{
				PreviewPane.Open(SourceCurrentUrl,TargetCurrentUrl);
			}
			else if (!CurrentUrl.HasExtensionIn("mif;fm;book;ppt"))
			{
				UA.ReportException("This file is too big (more than 500 segments) to open in Preview Mode.");
			}
		}

		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			// the Root is null if we are proofing
			if (!CurrentUrl.HasExtensionIn("mif;fm;book;ppt") && ((LingoFile)Project).Root != null)
				DeletePreviewFiles();
		}

		#endregion

		protected override void BuildStandardToolStripItems(ToolStrip strip)
		{
			base.BuildStandardToolStripItems(strip);
			Command.AddSeparatorTo(strip);
			new ViewTogglePreviewModeCommand().AddTo(this, strip);
		}

		public override bool OnCommand(CommandContext cc)
		{
			if (cc.Command is ViewTogglePreviewModeCommand)
			{
				return OnViewTogglePreviewModeCommand(cc);
			}
			else
			{
				return base.OnCommand(cc);
			}
		}
		protected bool OnViewTogglePreviewModeCommand(CommandContext cc)
		{
			// Update pass: enabled only under the segment limit, with an error-free segment table
			// and an extension that is not excluded; the checkmark follows pane visibility.
			if (cc.InUpdate)
			{
				cc.Enabled = Count < MaxSegmentCountForPreview && SegmentTable != null && !SegmentTable.HasErrors && !CurrentUrl.HasExtensionIn("mif;fm;book;ppt");
				cc.Checked = IsPreviewing;
				return true;
			}

			// If the current segment pair fails validation, the toggle is swallowed as handled and
			// nothing changes.
			if (!SegmentTable.ValidateCurSegmentPair()) return true;
			
			try
			{
				// Suppresses UI updates across the whole pane swap; the finally block restores the
				// counter even if a conversion throws.
				DisableUIUpdates++;

				if (IsPreviewing)
				{
					PreviewPane.Visible = false;
					PaneView.Visible = true;
					PaneView.SelectPrimary();
					DeletePreviewFiles();
					// Dropping the source document forces the source rendering to be regenerated
					// the next time preview is entered.
					mSourceDocument = null;
				}
				else
				{
					// We want to be sure the file on disk reflects the currently edited state 
					bool wasInTrial = GlobalVariables.InTrial;
					try
					{
						// The flag is cleared only for Restore and put back in finally, so an
						// exception cannot leave it altered.
						GlobalVariables.InTrial = false;
						XliffFile.Restore();
					}
					finally
					{
						GlobalVariables.InTrial = wasInTrial;
					}

                    if (CurrentUrl.HasExtensionIn("doc;docx;rtf"))
                    {
                        {
							// The target document has runs with identical formatting joined before
							// being saved as filtered HTML at TargetCurrentUrl.
							AsposeWrapper wrapper = new AsposeWrapper();
                            wrapper.OpenCurrentDocument(CurrentUrl, false);
                            wrapper.JoinRunsWithSameFormatting();
                            wrapper.SaveCurrentDocumentAs(CurrentUrl.AddExtension("html"), MsWordWrapper.FileFormat.FilteredHtml);
                        }

                        //SourceUrl (File.xlf) last write may be later than the source file (File.doc.html)
                        //in case when project is created, but preview page may be opened several hours later.
                        //This may trigger some verifications.
                        if (SourceDocument == null || FileSystem.Shared.GetLastWriteDate(SourceCurrentUrl) < FileSystem.Shared.GetLastWriteDate(XliffFile.SourceUrl))
                        {
                            // Runs when nothing is loaded yet or the HTML is older than the XLIFF
                            // source, so a stale rendering is never reused.
                            mSourceDocument = null;
							AsposeWrapper wrapper = new AsposeWrapper();
                            wrapper.OpenCurrentDocument(SourceCurrentUrl.RemoveExtension(), false);
                            wrapper.SaveCurrentDocumentAs(SourceCurrentUrl, MsWordWrapper.FileFormat.FilteredHtml);
                        }

                        mTargetDocument = new XmlDocument();
                        // Both HTML renderings are loaded without their DOCTYPE into fresh
                        // documents.
                        XmlDocumentWrapper.LoadWithoutDocType(mTargetDocument, TargetCurrentUrl);
                        
                        mSourceDocument = new XmlDocument();
                        XmlDocumentWrapper.LoadWithoutDocType(mSourceDocument, SourceCurrentUrl);
                    }
                    else
                    {
						// Any file that is not doc, docx or rtf is treated as a presentation and
						// rendered to a TIFF beside it.
						PptAspose ppt = new PptAspose();
                        ppt.OpenPresentation(CurrentUrl);
                        ppt.SaveCurrentPresentationAsTiff(CurrentUrl.AddExtension("tif"));
                        // Unlike the Word branch, the source TIFF is rebuilt only when no source
                        // document is loaded, with no date check.
                        if (SourceDocument == null)
                        {
                            ppt = new PptAspose();
                            ppt.OpenPresentation(SourceCurrentUrl.RemoveExtension());
                            ppt.SaveCurrentPresentationAsTiff(SourceCurrentUrl);
                        }

                        mTargetDocument = new XmlDocument();
                        // Each TIFF is shown by loading the image template and pointing its img
                        // element's src at the image path.
                        XmlDocumentWrapper.Load(mTargetDocument, new Url("resources:Templates/ImagePreviewTemplate.htm"));
                        XmlNode nd = XmlNodeWrapper.LookupDecendant(mTargetDocument.DocumentElement, "img");
                        XmlNodeWrapper.SetAttribute(nd, "src", TargetCurrentUrl);
                        
                        mSourceDocument = new XmlDocument();
                        XmlDocumentWrapper.Load(mSourceDocument, new Url("resources:Templates/ImagePreviewTemplate.htm"));
                        nd = XmlNodeWrapper.LookupDecendant(mSourceDocument.DocumentElement, "img");
                        XmlNodeWrapper.SetAttribute(nd, "src", SourceCurrentUrl);
                    }
                    // Records the document's write time after rendering, just before the preview
                    // pane opens the two files.
                    OpenTime = CurrentUrl.TryGetLastWriteTime();
                    PreviewPane.Open(SourceCurrentUrl, TargetCurrentUrl);
					PaneView.Visible = false;
					PreviewPane.Visible = true;
					PreviewPane.SelectPrimary();
				}
			}
			finally
			{
				DisableUIUpdates--;
			}
			
			return true;
		}

		public void DeletePreviewFiles()
		{
			// Uses the cached preview paths, so it removes exactly the files the toggle created.
			FileSystem.TryDeleteFile(SourceCurrentUrl);
			FileSystem.TryDeleteFile(TargetCurrentUrl);
		}

		#region List Tools

		protected override bool OnToolsSpellCheckIgnoredWordsDialogCommand(CommandContext cc)
		{
			// The ignored-words dialog is always disabled, and running it is a handled no-op.
			if (cc.InUpdate) cc.Enabled = false;
			return true;
		}

		protected override void LoadIgnoredWords()
		{
			// Each load starts with an empty dictionary, and SaveIgnoredWords writes nothing, so
			// ignored words do not survive reopening.
			SegmentTable.IgnoredWords = new IgnoredWordsDictionary();
		}

		protected override void SaveIgnoredWords(IUrl ignoredWordHolder)
		{
			
		}

		#endregion

		#region ILingoPreviewingEditor Members

		// Leaves preview mode: hides the preview and shows the segment table again.
		public void ClearUI()
		{
			PreviewPane.Visible = false;
			PaneView.Visible = true;
		}

		/// <summary>
		/// Explicit interface implementation that exposes the inherited RootEditor.
		/// </summary>
		Editor ILingoPreviewingEditor.RootEditor
		{
			get { return RootEditor; }
			
		}

		#endregion
	}
}
