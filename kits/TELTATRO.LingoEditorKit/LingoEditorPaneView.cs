using System.Windows.Forms;
using System.Windows.Forms.Integration;
using TELTATRO.AppKit;

namespace TELTATRO.LingoEditorKit
{
	/// <summary>
	/// The pane of a translation editor: the WPF segment table (source and target of each segment) in an ElementHost.
	/// </summary>
	public class LingoEditorPaneView : BaseLingoEditorPaneView
	{
		private BaseLingoGVPaneView mSegmentTable;
		private ElementHost mHost;

		public override BaseLingoGVPaneView SegmentTable
		{
			get { return mSegmentTable; }
			protected set { mSegmentTable = value; }
		}

		// Builds the segment table for ed: edits of a segment run as undoable operations of ed.
		public override void Init(LingoEditor ed)
		{
			Editor = ed;
			SegmentTable = new LingoTranslationEditorPaneView(SourceSegmentEditor_TokenizedStringChanged,
				TargetSegmentEditor_TokenizedStringChanged, ed.SourceTargetSegment_SelectionChanged, ed.IsXml);
			mHost = new ElementHost();
			mHost.Dock = DockStyle.Fill;
			mHost.Child = SegmentTable;
			Controls.Add(mHost);
		}

		public override IResponder GetFirstResponder()
		{
			return this;
		}

		protected virtual void SourceSegmentEditor_TokenizedStringChanged(object sender, TokenizedStringChangedArgs e)
		{
			// An event already marked Handled, or one that arrives with no selected row, is left
			// alone. Setting Handled afterwards keeps any later handler from applying the same
			// edit again.
			if (e.Handled || SegmentTable.FirstSelectedRowIndex < 0)
				return;
			SegmentTable.RunSetOperation(SegmentTable.FirstSelectedRowIndex, "Source", e.NewValue, Editor);
			e.Handled = true;
		}

		protected virtual void TargetSegmentEditor_TokenizedStringChanged(object sender, TokenizedStringChangedArgs e)
		{
			if (e.Handled || SegmentTable.FirstSelectedRowIndex < 0)
				return;
			// The "Source" and "Translation" strings must match the property names that
			// RunSetOperation switches on, or the edit is recorded but not applied to the unit.
			SegmentTable.RunSetOperation(SegmentTable.FirstSelectedRowIndex, "Translation", e.NewValue, Editor);
			e.Handled = true;
		}
	}
}
