/*
 * Splits the termbase pane horizontally, with the term grid on top and a hosted WPF definition
 * view below. The grid pane keeps a reference back to this pane and calls UpdateTermForDefinition
 * and ClearDefinition as rows are loaded or clicked. UI update requests are passed down to the
 * grid.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

using TELTATRO.AppKit;
using TELTATRO.CoreKit;

using TELTATRO.LingoTermbaseKit;

namespace TELTATRO.LingoControlsKit
{
	public class

	TermbaseMainPaneView: PaneView, IUIUpdateConsumer
	{
		SplitContainer mSplitContainer;
		ElementHost mElementHost;
		TermbaseDefinition mDefinition;
		TermbaseGridViewPaneView mGridViewPaneView;

		int mPrevHeight;

		public TermbaseGridViewPaneView

		GridViewPaneView
		{
			get { return mGridViewPaneView; }
		}

		public

		TermbaseMainPaneView()
			: base()
		{
			mSplitContainer = new SplitContainer();
			mSplitContainer.Orientation = Orientation.Horizontal;
			mSplitContainer.Dock = DockStyle.Fill;
			mSplitContainer.SplitterWidth = 10;

			Controls.Add(mSplitContainer);

			mGridViewPaneView = new TermbaseGridViewPaneView();
			// The grid's load and click handlers call back through this reference, so it is set as
			// soon as the grid is created.
			mGridViewPaneView.TermbaseMainPaneView = this;
			mGridViewPaneView.Dock = DockStyle.Fill;
			mSplitContainer.Panel1.Controls.Add(mGridViewPaneView);

			mDefinition = new TermbaseDefinition();
			mElementHost = new ElementHost();
			mElementHost.Dock = DockStyle.Fill;
			mElementHost.Child = mDefinition;

			mSplitContainer.Panel2.Controls.Add(mElementHost);

			SizeChanged += new EventHandler(TermbaseMainPaneView_SizeChanged);
			mPrevHeight = Height;
		}

		void

		TermbaseMainPaneView_SizeChanged(object sender, EventArgs e)
		{
			// A resize that lands on exactly 127 is reverted to the previously recorded height, in
			// the same way as the concordance pane.
			if (Height == 127) Height = mPrevHeight;
			mPrevHeight = Height;
		}

		public void

		UpdateTermForDefinition(int index)
		{
			// The definition is cleared first, so a missing table or an out-of-range index leaves
			// it empty.
			mDefinition.ClearAllVisibility();

			if (mGridViewPaneView.Table == null) return;
			if (index < 0 || index >= mGridViewPaneView.Table.RowCount) return;

			// Reads the terms stored in the row's "Source" and "Term" cell tags; a tag of another
			// type becomes null.
			mDefinition.SourceTerm = mGridViewPaneView.Table["Source", index].Tag as TermbaseTerm;
			mDefinition.TargetTerm = mGridViewPaneView.Table["Term", index].Tag as TermbaseTerm;
			mDefinition.UpdateUIProcess();
		}

		public void

		ClearDefinition()
		{
			mDefinition.ClearAllVisibility();
		}

		public override void

		UpdateUI()
		{
			base.UpdateUI();

			// The grid refreshes its own UI only while it does not hold focus.
			if (!mGridViewPaneView.ContainsFocus)
				mGridViewPaneView.UpdateUI();
		}

		public void

		InitiateUpdate()
		{
			mGridViewPaneView.InitiateUpdate();
		}
	}

}
