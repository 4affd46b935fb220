/*
 * Shows two read-only document views side by side, the source on the left panel and the
 * translation on the right, each under a header box and a title box. Init must set the editor
 * first, because Open, ClearUI and SelectFromUrl all read their documents or status through it.
 * Open loads both documents into the views. It then hooks the target view's do, undo and redo
 * events to reload the target document. It also copies the target view's vertical scroll into the
 * source view. URL fragments passed to SelectFromUrl become selections applied to both views, and
 * Detach removes the reload hooks on dispose or when the editor closes.
 */
#region Using statements

using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using TELTATRO.AppKit;
using TELTATRO.XmlTextKit;
using XmlNode = System.Xml.XmlNode;
using TELTATRO.CoreKit;
using TELTATRO.XmlKit;
using Value = TELTATRO.CoreKit.Value;
#endregion

namespace TELTATRO.LingoEditorKit
{
	/// <summary>
	/// Side-by-side preview of the source and translated documents.
	/// </summary>
	public partial class PreviewPaneView : UserControl, IPaneView, IKeyRouter, IResponder, IEditorClosedEventSink
	{
		#region Private Members

		/// <summary>
		/// mTopicView holds the translated document; it owns the reload handlers, receives commands
		/// first, and its scroll position is copied into mSourceTopicView.
		/// </summary>
		private LingoBoxViewHostControl	mTopicView;
		private LingoBoxViewHostControl	mSourceTopicView;

		private CustomSplitContainer mSplitter;
		private TextBox mSourceHeader;
		private TextBox mHeader;
		private TextBox mSourceTitle;
		private TextBox mTitle;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
		private DataGridViewImageColumn dataGridViewImageColumn1;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;

		private Pane mPane;

		#endregion
        
		/// <summary>
		/// Lets an outer key router feed a key back through this control's own ProcessCmdKey chain.
		/// </summary>
		public virtual bool PostProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
		{
			return ProcessCmdKey(ref msg, keyData);
		}
		/// <summary>
		/// The base chain gets the key first; only an unhandled key goes to the editor found from
		/// this control, and it stays unhandled when no editor is found.
		/// </summary>
		protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
		{
			// Is the parent editor willing to process this command key?
			bool handled = base.ProcessCmdKey(ref msg, keyData);
			if (!handled)
			{
				Editor editor = CommandRouter.FindEditor(this);

				if (editor != null)
				{
					handled = editor.PostProcessCmdKey(ref msg, keyData);
				}
			}

			return handled;
		}


		// model
        public ILingoPreviewingEditor Editor { get; protected set; }

        /// <summary>
        /// Interface IPaneView
        /// </summary>
        public IOperationOriginator OperationOriginator
        {
            get { return Editor; }
        }

		/// <summary>
		/// showMarkers sets ShowMarkers in the layout settings of both views.
		/// </summary>
		public PreviewPaneView(bool showMarkers)
		{
			InitializeComponent(showMarkers);
            this.BorderStyle = BorderStyle.None;
		}

		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
                // Detach runs before the views are disposed, so the handlers come off while
                // mTopicView.BoxView is still reachable.
                Detach();

				mTopicView.Dispose();
				mSourceTopicView.Dispose();
				mSplitter.Dispose();
                mSourceHeader.Dispose();
                mHeader.Dispose();
                mSourceTitle.Dispose();
                mTitle.Dispose();
            }
			base.Dispose( disposing );
		}

		/// <summary>
		/// Must be called before Open, ClearUI or SelectFromUrl, all of which dereference Editor.
		/// </summary>
		public void Init(ILingoPreviewingEditor editor)
		{
			Editor = editor;
		}

        protected void ClearUI()
        {
            Editor.ClearUI();
        }


        #region IEditorClosedEventSink members

        public void OnEditorClosed(Editor e)
        {
            Detach();
        }

        /// <summary>
        /// The null checks make this harmless before Open has attached anything. Removing a handler
        /// that was never added is a no-op for .NET events, so repeated calls are also fine.
        /// </summary>
        public void Detach()
        {
            if (mTopicView.BoxView!= null && mTopicView.BoxView.OperationManager!=null)
            {
                mTopicView.BoxView.OperationManager.AfterDo -= new OperationEventHandler(OperationManager_Reload);
                mTopicView.BoxView.OperationManager.AfterUndo -= new OperationEventHandler(OperationManager_Reload);
                mTopicView.BoxView.OperationManager.AfterRedo -= new OperationEventHandler(OperationManager_Reload);
            }
        }

		#endregion

		#region IO Members

		/// <summary>
		/// The URLs are only checked for existence; the documents themselves come from Editor. If
		/// either file is missing, nothing is loaded and no handlers are attached.
		/// </summary>
		public void Open(IUrl source, IUrl target)
		{
			if (!source.DoesFileExist() || !target.DoesFileExist())
			{
				return;
			}

			if (Editor.SourceDocument != null)
			{
                mSourceTopicView.LoadDocument(Editor.SourceDocument);
			}

            if (Editor.TargetDocument != null)
            {
                mTopicView.LoadDocument(Editor.TargetDocument);
            }

            if (mTopicView.BoxView != null)
            {
                mTopicView.BoxLayout.Settings.ShowTagsInvisible = false;
                // Removing before adding keeps exactly one subscription per event when Open runs
                // again; without it, each reopen would add another reload per operation.
                mTopicView.BoxView.OperationManager.AfterDo -= new OperationEventHandler(OperationManager_Reload);
                mTopicView.BoxView.OperationManager.AfterUndo -= new OperationEventHandler(OperationManager_Reload);
                mTopicView.BoxView.OperationManager.AfterRedo -= new OperationEventHandler(OperationManager_Reload);
                mTopicView.BoxView.OperationManager.AfterDo += new OperationEventHandler(OperationManager_Reload);
                mTopicView.BoxView.OperationManager.AfterUndo += new OperationEventHandler(OperationManager_Reload);
                mTopicView.BoxView.OperationManager.AfterRedo += new OperationEventHandler(OperationManager_Reload);
                mTopicView.IsPreview = true;
				mTopicView.BoxView.Scroll += new ScrollEventHandler(BoxView_Scroll);
			}

            if (mSourceTopicView.BoxView != null)
            {
                mSourceTopicView.BoxLayout.Settings.ShowTagsInvisible = false;
                // The source scrollbars are hidden at all three levels because its position is
                // driven only from the target view.
                mSourceTopicView.VerticalScroll.Visible = false;
                mSourceTopicView.BoxView.VerticalScroll.Visible = false;
                mSourceTopicView.BoxView.BoxViewHostControl.VerticalScroll.Visible = false;
                mSourceTopicView.IsPreview = true;
            }
		}

		/// <summary>
		/// Re-hides the source scrollbar on every scroll, then copies ScrollY, so both views show
		/// the same vertical offset.
		/// </summary>
		private void BoxView_Scroll(object sender, ScrollEventArgs e)
		{
			mSourceTopicView.BoxView.VerticalScroll.Visible = false;
			mSourceTopicView.BoxView.ScrollY = mTopicView.BoxView.ScrollY;
		}
		

		/// <summary>
		/// A string Tag wins over the URL; PlainFragment is used only when it starts with
		/// "element:". For any other fragment, the Tag-object checks at the end decide.
		/// </summary>
		internal void SelectFromUrl(IUrl url)
		{
			string fragment = "";

		    if (url.Tag is string)
				fragment = (string) url.Tag;
		    else if (url.PlainFragment != "" && url.PlainFragment.StartsWith("element:"))
				fragment = url.PlainFragment;

			if (fragment.StartsWith("range:"))
			{
				string start = fragment.Substring(6);
				// The range text is unescaped only when it begins with '%', so unescaped range
				// text passes through unchanged.
				if (start[0] == '%')
					start = Uri.UnescapeDataString(start);
				XmlNodeRange range	= new XmlNodeRange(start);

				SelectText(range);

                return;
			}
			else if (fragment.StartsWith("find:"))
			{
				string src = fragment.Substring(5);
				// Escaped text is unescaped before searching, e.g. "find:foo%20bar" searches for
				// "foo bar".
				src = Uri.UnescapeDataString(src);

				// Search for next visible occurrence of the specified string
				Find(src);

				return;
			}
			else if (fragment.StartsWith("element:"))
			{
				string listPos = fragment.Substring(8);
				// For "element:12", listPos is "12" and the element at document position 12 in the
				// target document is selected.
				int documentPos = Value.GetIntValue(listPos, -1);

				if (documentPos >= 0)
				{
					// Map the position to our current view info
					XmlNode element = XmlDocumentWrapper.GetElementAt(mTopicView.BoxDocument.XmlDocument, documentPos);
					if (element != null)
					{
						XmlNodeRange range = new XmlNodeRange(element);
				
						SelectText(range);

						return;
					}
				}

				// Reached when the position is negative or no element exists at that position.
				Editor.RootEditor.SetStatus("Failed to lookup element at position {0}", documentPos);
				return;
			}

			// Reached with an empty fragment or any unrecognised prefix; a FindSelection or
			// XmlNodeRange Tag is applied directly.
			if (url.Tag is FindSelection)
				SelectText((FindSelection) url.Tag);
			else if (url.Tag is XmlNodeRange)
				SelectText((XmlNodeRange) url.Tag);
		}

		protected void SelectText(FindSelection sel)
		{
            // The same selection object goes to both views, so the source view marks the same
            // place as the target.
            mTopicView.BoxView.SelectText(sel);
            mSourceTopicView.BoxView.SelectText(sel);
		}

		protected void SelectText(XmlNodeRange sel)
		{
            mTopicView.BoxView.SelectText(sel);
            mSourceTopicView.BoxView.SelectText(sel);
		}

		// Selects the first occurrence of text in the translated document (and the same place in the source).
		protected void Find(string text)
		{
			// Text nodes are scanned in document order with a case-insensitive current-culture
			// match, and only the first hit is selected. The range lies inside one node, so text
			// split across nodes is not found. For example, "world" in "Hello World" gives index 6
			// and a range from 6 to 11.
			XmlNodeList nodes = mTopicView.BoxDocument.XmlDocument.SelectNodes("//text()");
			foreach (XmlNode node in nodes)
			{
				int index = node.Value.IndexOf(text, StringComparison.CurrentCultureIgnoreCase);
				if (index < 0)
					continue;
				SelectText(new XmlNodeRange(XmlNodePath.FromPosition(node, index), XmlNodePath.FromPosition(node, index + text.Length)));
				return;
			}
		}
		#endregion

		private void OperationManager_Reload(object sender, OperationEventArgs e)
		{
			// A hidden pane skips the reload; nothing here reloads it when it becomes visible
			// again.
			if (mTopicView == null || !Visible)
				return;

			mTopicView.BoxDocument.Load(Editor.TargetDocument);

            // footnotes have to be handled in a case dependent manner
            BoxLayout layout = mTopicView.BoxLayout;
            if (layout == null || layout.BoxDocument == null || layout.Stylesheet == null)
                return;

            XmlNode element = layout.BoxDocument.RootNode;
            // Footnotes are invalidated only when the root reports any, and only after the layout,
            // its document and its stylesheet are all present.
            if (layout.HasFootnotes(element))
                layout.InvalidateFootnotes();
		}

		#region Component Designer generated code


		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent(bool showMarkers)
		{
            TELTATRO.CoreKit.ExecContext execContext1 = new TELTATRO.CoreKit.ExecContext();
            TELTATRO.XmlTextKit.BoxLayoutSettings layoutSettings1 = new TELTATRO.XmlTextKit.BoxLayoutSettings();
            TELTATRO.XmlTextKit.BoxViewSettings viewSettings1 = new TELTATRO.XmlTextKit.BoxViewSettings();
            TELTATRO.CoreKit.ExecContext execContext2 = new TELTATRO.CoreKit.ExecContext();
            TELTATRO.XmlTextKit.BoxLayoutSettings layoutSettings2 = new TELTATRO.XmlTextKit.BoxLayoutSettings();
            TELTATRO.XmlTextKit.BoxViewSettings viewSettings2 = new TELTATRO.XmlTextKit.BoxViewSettings();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            this.mSplitter = new TELTATRO.AppKit.CustomSplitContainer();
			this.mSourceTopicView = new LingoBoxViewHostControl();
			this.mTopicView = new LingoBoxViewHostControl();
            this.mSourceTitle = new System.Windows.Forms.TextBox();
            this.mSourceHeader = new System.Windows.Forms.TextBox();
            this.mTitle = new System.Windows.Forms.TextBox();
            this.mHeader = new System.Windows.Forms.TextBox();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewImageColumn1 = new System.Windows.Forms.DataGridViewImageColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			((System.ComponentModel.ISupportInitialize)(this.mSplitter)).BeginInit();
            this.mSplitter.Panel1.SuspendLayout();
            this.mSplitter.Panel2.SuspendLayout();
            this.mSplitter.SuspendLayout();
			this.SuspendLayout();
			// 
			// mSplitter
			//
			this.mSplitter.AutoChangeLayout = false;
            this.mSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mSplitter.Location = new System.Drawing.Point(0, 0);
			this.mSplitter.Name = "mSplitter";
            this.mSplitter.Panel1.Controls.Add(this.mSourceTopicView);
            this.mSplitter.Panel1.Controls.Add(this.mSourceTitle);
            this.mSplitter.Panel1.Controls.Add(this.mSourceHeader);
            this.mSplitter.Panel2.Controls.Add(this.mTopicView);
            this.mSplitter.Panel2.Controls.Add(this.mTitle);
            this.mSplitter.Panel2.Controls.Add(this.mHeader);
            this.mSplitter.RegistryName = null;
            this.mSplitter.Size = new System.Drawing.Size(580, 400);
            this.mSplitter.SplitterDistance = 274;
			this.mSplitter.TabIndex = 0;
			// 
			// mSourceTopicView
			// 
            this.mSourceTopicView.Dock = System.Windows.Forms.DockStyle.Fill;
			execContext1.LastException = null;
            this.mSourceTopicView.ExecContext = execContext1;
            this.mSourceTopicView.FileArchive = null;
            this.mSourceTopicView.IsPreview = false;
			layoutSettings1.AllowCementAutoNumbers = true;
            layoutSettings1.CheckSchemaOnOpen = false;
            layoutSettings1.CheckSchemaOnSave = false;
            layoutSettings1.CheckSchemaWhileEditing = false;
            layoutSettings1.CollapseMargins = false;
            layoutSettings1.CustomStylesheetLink = null;
            layoutSettings1.DisplayType = TELTATRO.CssKit.CssDisplayType.Screen;
            layoutSettings1.DoQuickCompilerLayout = false;
            layoutSettings1.EnableClearType = true;
            layoutSettings1.EnableGdiPlusTextRenderer = false;
            layoutSettings1.EnableHyphenation = true;
            layoutSettings1.EnableItalicCorrection = true;
            layoutSettings1.EnableOrphanAndWidowControl = true;
            layoutSettings1.EnablePageBreaks = true;
            layoutSettings1.EnablePositioning = true;
            layoutSettings1.InjectEmptyPages = false;
            layoutSettings1.InvertPageLayouts = false;
            layoutSettings1.LayoutMode = TELTATRO.XmlTextKit.LayoutMode.Paged;
            layoutSettings1.MarkerWidth = 100;
            layoutSettings1.Medium = null;
            layoutSettings1.Printing = false;
            layoutSettings1.PrintTargetFormat = TELTATRO.XmlTextKit.PrintTargetFormat.VTP;
            layoutSettings1.ProcessAutoNumbers = true;
            layoutSettings1.RedactedTextConversion = TELTATRO.CssKit.CssRedactedTextConversion.PrintAsUnderline;
            layoutSettings1.RefreshDiffColors = false;
            layoutSettings1.RejectChanges = false;
            layoutSettings1.ResolveVariablesToTheirNames = false;
            layoutSettings1.ScaleFont = 1F;
            layoutSettings1.ShowBookmarkNames = true;
            layoutSettings1.ShowChanges = false;
            layoutSettings1.ShowComments = false;
            layoutSettings1.ShowConflictMarkers = true;
            layoutSettings1.ShowDiffColors = false;
            layoutSettings1.ShowDiffMarkers = true;
            layoutSettings1.ShowEndnotes = false;
            layoutSettings1.ShowErrorMarkers = true;
            layoutSettings1.ShowGeneratedContent = true;
            layoutSettings1.ShowInlineMarkers = true;
            layoutSettings1.ShowInnerTagsOnly = false;
            layoutSettings1.ShowInvisibleElements = true;
            layoutSettings1.ShowLanguages = true;
            layoutSettings1.ShowMarkers = showMarkers;
            layoutSettings1.ShowNamedElements = true;
            layoutSettings1.ShowResolveChanges = true;
            layoutSettings1.ShowSmallTagImages = false;
            layoutSettings1.ShowTags = false;
            layoutSettings1.ShowTagsInMonoColor = true;
            layoutSettings1.ShowTagsInMonoFont = true;
            layoutSettings1.ShowTagsInvisible = true;
            layoutSettings1.ShowThumbnails = false;
            layoutSettings1.ShowVariableNames = true;
            layoutSettings1.ShowWebImages = true;
            layoutSettings1.SkipImageLayout = false;
            layoutSettings1.SpellCheck = true;
            layoutSettings1.StylesheetLink = TELTATRO.XmlTextKit.StylesheetLink.Default;
            layoutSettings1.SupportsVector = false;
            layoutSettings1.TableTextSeparator = ";";
            layoutSettings1.TrackChanges = false;
            layoutSettings1.WordWrap = true;
            this.mSourceTopicView.LayoutSettings = layoutSettings1;
            this.mSourceTopicView.Location = new System.Drawing.Point(0, 40);
            this.mSourceTopicView.Name = "mSourceTopicView";
            this.mSourceTopicView.Pane = null;
            this.mSourceTopicView.Registry = null;
            this.mSourceTopicView.Size = new System.Drawing.Size(274, 360);
            this.mSourceTopicView.SynchronizedTextControl = this.mTopicView;
            this.mSourceTopicView.TabIndex = 0;
			viewSettings1.AlinkConceptEntryMode = false;
            viewSettings1.DisplayGeneratedContentInDifferentColor = false;
            viewSettings1.DragAndDropText = true;
            viewSettings1.EnableIntelliSense = true;
            viewSettings1.EnableLocks = false;
            viewSettings1.IndexEntryMode = false;
            viewSettings1.InsertEmptyAltText = false;
            viewSettings1.IsSupportEditor = false;
            viewSettings1.OverwriteMode = false;
            viewSettings1.PageColumnCount = 1;
            viewSettings1.ReadOnly = true;
            viewSettings1.RulerUnit = TELTATRO.CoreKit.Unit.Centimeter;
            viewSettings1.Scale = TELTATRO.AppKit.ScaleMode.Page;
            viewSettings1.Selectable = true;
            viewSettings1.ShowBlocks = true;
            viewSettings1.ShowCaretSpans = false;
            viewSettings1.ShowColumns = false;
            viewSettings1.ShowConditions = true;
            viewSettings1.ShowGridlines = true;
            viewSettings1.ShowHorizontalRuler = false;
            viewSettings1.ShowLocks = true;
            viewSettings1.ShowReviewComments = true;
            viewSettings1.ShowRows = false;
            viewSettings1.ShowSpace = false;
            viewSettings1.ShowSpans = true;
            viewSettings1.ShowVariableHighlight = true;
            viewSettings1.ShowVerticalRuler = false;
            viewSettings1.TextEditOnly = false;
            this.mSourceTopicView.ViewSettings = viewSettings1;
			// 
			// mTopicView
			// 
			this.mTopicView.Dock = System.Windows.Forms.DockStyle.Fill;
			execContext2.LastException = null;
            this.mTopicView.ExecContext = execContext2;
			this.mTopicView.FileArchive = null;
            this.mTopicView.IsPreview = false;
			layoutSettings2.AllowCementAutoNumbers = true;
            layoutSettings2.CheckSchemaOnOpen = false;
            layoutSettings2.CheckSchemaOnSave = false;
            layoutSettings2.CheckSchemaWhileEditing = false;
            layoutSettings2.CollapseMargins = false;
            layoutSettings2.CustomStylesheetLink = null;
            layoutSettings2.DisplayType = TELTATRO.CssKit.CssDisplayType.Screen;
            layoutSettings2.DoQuickCompilerLayout = false;
            layoutSettings2.EnableClearType = true;
            layoutSettings2.EnableGdiPlusTextRenderer = false;
            layoutSettings2.EnableHyphenation = true;
            layoutSettings2.EnableItalicCorrection = true;
            layoutSettings2.EnableOrphanAndWidowControl = true;
            layoutSettings2.EnablePageBreaks = true;
            layoutSettings2.EnablePositioning = true;
            layoutSettings2.InjectEmptyPages = false;
            layoutSettings2.InvertPageLayouts = false;
            layoutSettings2.LayoutMode = TELTATRO.XmlTextKit.LayoutMode.Paged;
            layoutSettings2.MarkerWidth = 100;
            layoutSettings2.Medium = null;
            layoutSettings2.Printing = false;
            layoutSettings2.PrintTargetFormat = TELTATRO.XmlTextKit.PrintTargetFormat.VTP;
            layoutSettings2.ProcessAutoNumbers = true;
            layoutSettings2.RedactedTextConversion = TELTATRO.CssKit.CssRedactedTextConversion.PrintAsUnderline;
            layoutSettings2.RefreshDiffColors = false;
            layoutSettings2.RejectChanges = false;
            layoutSettings2.ResolveVariablesToTheirNames = false;
            layoutSettings2.ScaleFont = 1F;
            layoutSettings2.ShowBookmarkNames = true;
            layoutSettings2.ShowChanges = false;
            layoutSettings2.ShowComments = false;
            layoutSettings2.ShowConflictMarkers = true;
            layoutSettings2.ShowDiffColors = false;
            layoutSettings2.ShowDiffMarkers = true;
            layoutSettings2.ShowEndnotes = false;
            layoutSettings2.ShowErrorMarkers = true;
            layoutSettings2.ShowGeneratedContent = true;
            layoutSettings2.ShowInlineMarkers = true;
            layoutSettings2.ShowInnerTagsOnly = false;
            layoutSettings2.ShowInvisibleElements = true;
            layoutSettings2.ShowLanguages = true;
            layoutSettings2.ShowMarkers = showMarkers;
            layoutSettings2.ShowNamedElements = true;
            layoutSettings2.ShowResolveChanges = true;
            layoutSettings2.ShowSmallTagImages = false;
            layoutSettings2.ShowTags = false;
            layoutSettings2.ShowTagsInMonoColor = true;
            layoutSettings2.ShowTagsInMonoFont = true;
            layoutSettings2.ShowTagsInvisible = true;
            layoutSettings2.ShowThumbnails = false;
            layoutSettings2.ShowVariableNames = true;
            layoutSettings2.ShowWebImages = true;
            layoutSettings2.SkipImageLayout = false;
            layoutSettings2.SpellCheck = true;
            layoutSettings2.StylesheetLink = TELTATRO.XmlTextKit.StylesheetLink.Default;
            layoutSettings2.SupportsVector = false;
            layoutSettings2.TableTextSeparator = ";";
            layoutSettings2.TrackChanges = false;
            layoutSettings2.WordWrap = true;
            this.mTopicView.LayoutSettings = layoutSettings2;
			this.mTopicView.Location = new System.Drawing.Point(0, 40);
			this.mTopicView.Name = "mTopicView";
            this.mTopicView.Pane = null;
            this.mTopicView.Registry = null;
            this.mTopicView.Size = new System.Drawing.Size(302, 360);
            this.mTopicView.SynchronizedTextControl = this.mSourceTopicView;
            this.mTopicView.TabIndex = 0;
			viewSettings2.AlinkConceptEntryMode = false;
            viewSettings2.DisplayGeneratedContentInDifferentColor = false;
            viewSettings2.DragAndDropText = true;
            viewSettings2.EnableIntelliSense = false;
            viewSettings2.EnableLocks = false;
            viewSettings2.IndexEntryMode = false;
            viewSettings2.InsertEmptyAltText = false;
            viewSettings2.IsSupportEditor = false;
            viewSettings2.OverwriteMode = false;
            viewSettings2.PageColumnCount = 1;
            viewSettings2.ReadOnly = true;
            viewSettings2.RulerUnit = TELTATRO.CoreKit.Unit.Centimeter;
            viewSettings2.Scale = TELTATRO.AppKit.ScaleMode.Page;
            viewSettings2.Selectable = true;
            viewSettings2.ShowBlocks = true;
            viewSettings2.ShowCaretSpans = false;
            viewSettings2.ShowColumns = false;
            viewSettings2.ShowConditions = true;
            viewSettings2.ShowGridlines = true;
            viewSettings2.ShowHorizontalRuler = false;
            viewSettings2.ShowLocks = true;
            viewSettings2.ShowReviewComments = true;
            viewSettings2.ShowRows = false;
            viewSettings2.ShowSpace = false;
            viewSettings2.ShowSpans = true;
            viewSettings2.ShowVariableHighlight = true;
            viewSettings2.ShowVerticalRuler = false;
            viewSettings2.TextEditOnly = true;
            this.mTopicView.ViewSettings = viewSettings2;
			// 
			// mSourceTitle
			// 
			this.mSourceTitle.BackColor = System.Drawing.Color.DarkGray;
			this.mSourceTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.mSourceTitle.ForeColor = System.Drawing.Color.White;
			this.mSourceTitle.Location = new System.Drawing.Point(0, 20);
			this.mSourceTitle.Name = "mSourceTitle";
			this.mSourceTitle.ReadOnly = true;
			this.mSourceTitle.Size = new System.Drawing.Size(274, 20);
			this.mSourceTitle.TabIndex = 1;
			this.mSourceTitle.Text = "Source Title:";
			// 
			// mSourceHeader
			// 
			this.mSourceHeader.BackColor = System.Drawing.Color.DarkGray;
			this.mSourceHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.mSourceHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.mSourceHeader.ForeColor = System.Drawing.Color.White;
			this.mSourceHeader.Location = new System.Drawing.Point(0, 0);
			this.mSourceHeader.Name = "mSourceHeader";
			this.mSourceHeader.ReadOnly = true;
			this.mSourceHeader.Size = new System.Drawing.Size(274, 20);
			this.mSourceHeader.TabIndex = 2;
            this.mSourceHeader.Text = "Source File";
            this.mSourceHeader.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// mTitle
			// 
			this.mTitle.BackColor = System.Drawing.Color.DarkGray;
			this.mTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.mTitle.ForeColor = System.Drawing.Color.White;
			this.mTitle.Location = new System.Drawing.Point(0, 20);
			this.mTitle.Name = "mTitle";
			this.mTitle.ReadOnly = true;
			this.mTitle.Size = new System.Drawing.Size(302, 20);
			this.mTitle.TabIndex = 1;
			this.mTitle.Text = "Translated Title:";
			// 
			// mHeader
			// 
			this.mHeader.BackColor = System.Drawing.Color.DarkGray;
			this.mHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.mHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.mHeader.ForeColor = System.Drawing.Color.White;
			this.mHeader.Location = new System.Drawing.Point(0, 0);
			this.mHeader.Name = "mHeader";
			this.mHeader.ReadOnly = true;
			this.mHeader.Size = new System.Drawing.Size(302, 20);
			this.mHeader.TabIndex = 2;
			this.mHeader.Text = "Translated File";
			this.mHeader.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// dataGridViewTextBoxColumn1
			// 
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.dataGridViewTextBoxColumn1.DefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewTextBoxColumn1.HeaderText = "";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			// 
			// dataGridViewImageColumn1
			// 
            this.dataGridViewImageColumn1.HeaderText = "";
            this.dataGridViewImageColumn1.Name = "dataGridViewImageColumn1";
            this.dataGridViewImageColumn1.ReadOnly = true;
            this.dataGridViewImageColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewImageColumn1.Width = 16;
			// 
			// dataGridViewTextBoxColumn2
			// 
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn2.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridViewTextBoxColumn2.HeaderText = "Type";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
			// 
			// dataGridViewTextBoxColumn3
			// 
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn3.DefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridViewTextBoxColumn3.HeaderText = "Source";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
			// 
			// dataGridViewTextBoxColumn4
			// 
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn4.DefaultCellStyle = dataGridViewCellStyle4;
            this.dataGridViewTextBoxColumn4.HeaderText = "Translation";
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ReadOnly = true;
			// 
			// dataGridViewTextBoxColumn5
			// 
            this.dataGridViewTextBoxColumn5.HeaderText = "Suggestion Info";
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.ReadOnly = true;
            this.dataGridViewTextBoxColumn5.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn5.Visible = false;
			// 
			// dataGridViewTextBoxColumn6
			// 
            this.dataGridViewTextBoxColumn6.HeaderText = "Difference";
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            this.dataGridViewTextBoxColumn6.ReadOnly = true;
            this.dataGridViewTextBoxColumn6.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			// 
			// dataGridViewTextBoxColumn7
			// 
            this.dataGridViewTextBoxColumn7.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn7.HeaderText = "";
            this.dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
            this.dataGridViewTextBoxColumn7.ReadOnly = true;
			// 
			// PreviewPaneView
			// 
			this.Controls.Add(this.mSplitter);
			this.Name = "PreviewPaneView";
			this.Size = new System.Drawing.Size(580, 400);
            this.mSplitter.Panel1.ResumeLayout(false);
            this.mSplitter.Panel1.PerformLayout();
            this.mSplitter.Panel2.ResumeLayout(false);
            this.mSplitter.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mSplitter)).EndInit();
            this.mSplitter.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

        bool IPaneView.Focus()
        {
            return Focus();
        }

        /// <summary>
        /// Only ToolsFindNextCommand is claimed; any other command returns false so routing
        /// continues to the next responder.
        /// </summary>
        public bool OnCommand(CommandContext cc)
        {
            return
                cc.Command is ToolsFindNextCommand &&
                OnToolsFindNextCommand(cc);
        }

        protected bool OnToolsFindNextCommand(CommandContext cc)
        {
            // During an update pass, the command is enabled only while a find context exists. On
            // execution it does nothing but still returns true, which claims the command.
            if (cc.InUpdate)
            {
                cc.Enabled = FindAndReplacePaneViews.CurrentContext != null;
                return true;
            }

            return true;
        }



        protected override void OnScroll(ScrollEventArgs se)
        {
            base.OnScroll(se);
        }

        #region IKeyRouter Members

        public Pane Pane
        {
            get { return mPane; }
            set { mPane = value; }
        }

        string IPaneView.Name
        {
            get { return Name; }
            set { Name = value; }
        }

        bool IPaneView.Visible
        {
            get { return Visible; }
            set { Visible = value; }
        }

        public bool PerformClose()
        {
            // The pane's view is cleared before the pane closes; with no pane, the view reports
            // itself closed.
            Pane pane = this.Pane;
            if (pane != null)
            {
                pane.View = null;
                return pane.PerformClose();
            }
            return true;
        }

        /// <summary>
        /// Focus goes to the translated view rather than to the control itself.
        /// </summary>
        public virtual void SelectPrimary()
        {
            // tweaked to active child control
            mTopicView.SelectPrimary();
        }

        #endregion

        #region IRouteResponder members

        bool IPaneView.ContainsFocus { get { return ContainsFocus; } }
        /// <summary>
        /// The translated view answers commands first; the next responder is looked up from the
        /// parent, and none exists while the control is unparented.
        /// </summary>
        public IResponder GetFirstResponder()
        {
            return mTopicView;
        }

        public IResponder GetNextResponder()
        {
            if (this.Parent == null)
                return null;
            return CommandRouter.FindResponder(this.Parent);
        }

#endregion IRouteResponder

        #region IPaneView members
        public void UpdateUI()
        {
            if (mTopicView.BoxView != null)
            {
                // A missing title yields an empty string, so the box shows "Translated Title: "; a
                // title "Intro" gives "Translated Title: Intro".
                string title = mTopicView.BoxView.LookupFileProperty("title", "");
                string koTit = string.Format("Translated Title: {0}", title);
                mTitle.Text = koTit;
            }

            if (mSourceTopicView.BoxView != null)
            {
                string title = mSourceTopicView.BoxView.LookupFileProperty("title", "");
                string soTit = string.Format("Source Title: {0}", title);
                mSourceTitle.Text = soTit;
            }
        }
        #endregion
    }
}
