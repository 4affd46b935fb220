/*
 * Lists termbase matches for the reference text of the most recently focused text provider, in a
 * grid under a small toolbar. InitiateUpdate finds that provider by walking up from the nearest
 * focused control. When the provider's reference string changes, it calls LoadData, which searches
 * the termbases through a background worker and loads the resulting source/target term pairs into
 * the table. Clicking a row asks the owning TermbaseMainPaneView to show that term's definition,
 * and double-clicking writes the working segment text plus the term back into the provider. While
 * a load is being applied, mInLoading makes the update and selection handlers return early.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using System.ComponentModel;

using System.Collections.Generic;


using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.LingoProjectKit;
using TELTATRO.LingoTermbaseKit;
using TELTATRO.TextUtilitiesKit;

namespace TELTATRO.LingoControlsKit
{
	public enum

	FilesToTag
	{
		RecentlyCompleted,
		AllCompleted,
		AllFiles
	}

	public class

	TermbaseGridViewPaneView: PaneView, IUIUpdateConsumer
	{
		TermbaseDataGridView mTable;
		CustomToolStrip mToolstrip;

		/// <summary>
		/// Reference string from the last update. InitiateUpdate compares the provider's current
		/// reference with it to decide whether a new search is needed.
		/// </summary>
		ITokenizedString

		CurrentReference
		{
			get; set;
		}

		/// <summary>
		/// Counter raised only while search results are loaded into the table.
		/// </summary>
		int mInLoading;

		/// <summary>
		/// Provider whose reference text drives the table. It is cleared when that control is
		/// disposed or when its reference text is empty.
		/// </summary>
		ITokenizedSelectedTextProvider mLastView;
		ITermbaseAdminController mTermbaseManager;

		CustomBackgroundWorker mBackgroundWorker;

		TermbaseMainPaneView mTermbaseMainPaneView;

		public CustomDataGridView

		Table
		{
			get { return mTable; }
		}

		bool

		HasLoadedProject
		{
			get { return true; }
		}

		public MdiEditor

		MdiEditor
		{
			get { return (MdiEditor)OwnerEditor.RootEditor; }
		}

		public override String

		RegistryRoot
		{
			get { return "TermbasePaneView"; }
		}

		public ITokenizedString

		this[int index]
		{
			get
			{
				// Returns null when there is no table or provider, or when the index is outside
				// the rows. Otherwise it joins the working segment text and the row's term: "The "
				// and "house" give "The house".
				if (mTable == null || mLastView == null) return null;
				if (index < 0 || index >= mTable.RowCount) return null;

				return new TokenizedString(mLastView.WorkingSegmentText
						+ (mTable["Term", index].Tag as ITermbaseTerm).Text);
			}
		}

		public CustomToolStrip

		Toolstrip
		{
			get { return mToolstrip; }
		}

		public ITermbaseAdminController

		TermbaseManager
		{
			get
			{
				// Fetched lazily from the owner editor and cached; it stays null until an owner
				// editor exists.
				if (mTermbaseManager == null && OwnerEditor != null)
					mTermbaseManager = OwnerEditor.TermbaseAdminController;
				return mTermbaseManager;
			}
		}

		public TermbaseMainPaneView

		TermbaseMainPaneView
		{
			get { return mTermbaseMainPaneView; }
			set { mTermbaseMainPaneView = value; }
		}

		public

		TermbaseGridViewPaneView()
			: base()
		{
			Init();

			// Starts as Empty rather than null, so the first Equals comparison in InitiateUpdate
			// has an object to call on.
			CurrentReference = TokenizedString.Empty;

			HelpSystemCSHID = "Termbase_Window_Pane";
		}

		protected override void

		Dispose(bool disposing)
		{
			if (disposing)
			{
				// Stops and releases any running termbase search before the control is torn down.
				CancelBackgroundWorker();
			}
			base.Dispose(disposing);
		}

		protected virtual void

		BuildContextMenu(ContextMenuStrip ms)
		{
			new ViewRefreshCommand().AddTo(this, ms);
		}

		protected virtual void

		BuildToolStrip(ToolStrip ts)
		{
			new TELTATRO.LingoMdiEditorApi.ToolsQuickAddTermbaseTermsCommand().AddTo(this, ts);
			new TELTATRO.LingoMdiEditorApi.ToolsManageTermbasesCommand().AddTo(this, ts);
		}

		public virtual void

		Init()
		{
			SuspendLayout();

			MinimumSize = new Size(50, 50);

			LocalContextMenu = true;

			mTable = new TermbaseDataGridView();
			mTable.Dock = DockStyle.Fill;
			mTable.BorderStyle = BorderStyle.Fixed3D;
			Controls.Add(mTable);
			mTable.CellDoubleClick += new DataGridViewCellEventHandler(mTable_CellDoubleClick);
			mTable.CellClick += new DataGridViewCellEventHandler(mTable_CellClick);
			mTable.SelectionChanged += new EventHandler(mTable_SelectionChanged);

			Controls.Add(mTable);

			mToolstrip = new CustomToolStrip();
			mToolstrip.Dock = DockStyle.Top;
			mToolstrip.AllowDrop = false;
			mToolstrip.AllowItemReorder = false;
			mToolstrip.AllowMerge = false;
			mToolstrip.GripStyle = ToolStripGripStyle.Hidden;
			mToolstrip.Renderer = new CustomToolStripProfessionalRenderer() { EnableRenderToolStripBorder = false, EnableRenderToolStripBackground = true, EnableRoundBorder = false };
			// The toolstrip is added after the table. Later-added controls are docked first, so
			// the toolstrip takes the top edge and the table fills the rest.
			Controls.Add(mToolstrip);

			mTable.Init();
			mTable.ContextMenuStrip = NewContextMenuStrip();

			BuildToolStrip(mToolstrip);

			ResumeLayout();
		}

		public new ContextMenuStrip

		NewContextMenuStrip()
		{
			// The base menu comes from Command, and the virtual BuildContextMenu then adds items;
			// by default that is only a refresh command.
			ContextMenuStrip ms = Command.NewContextMenuStrip(this);
			BuildContextMenu(ms);
			return ms;
		}

		public override void

		SelectPrimary()
		{
			mTable.Select();
		}

		void

		CancelBackgroundWorker()
		{
			if (mBackgroundWorker != null)
			{
				// After cancel and dispose, the field is nulled so a second call does nothing.
				mBackgroundWorker.CancelThreadAsync();
				mBackgroundWorker.Dispose();
				mBackgroundWorker = null;
			}
		}

		protected
		void

		LoadData()
		{
			// Any earlier search is cancelled first, so only the latest search can fill the table.
			CancelBackgroundWorker();

			mBackgroundWorker = new CustomBackgroundWorker(new ExecContext());

			IEnumerable<KeyValuePair<ITermbaseTerm, ITermbaseTerm>> result = null;
			// The reference text is captured now; an empty reference leaves the table untouched
			// and forgets the provider.
			string src = mLastView.ReferenceSegmentText;

			if (string.IsNullOrEmpty(src))
			{
				SetEmptyNote("(no selection available)");
				mLastView = null;
				return;
			}

			SetEmptyNote("loading...");

			mBackgroundWorker.DoWork += delegate
			{
				// Because ProcessResults is an iterator, only the termbase search runs here. The
				// pairing itself runs later, when LoadTerms enumerates the result.
				result = ProcessResults(src, TermbaseManager.SearchInTermbases(src));
			};

			mBackgroundWorker.RunWorkerCompleted += delegate
			{
				// Results are dropped if the pane was disposed or hidden while the search ran.
				if (IsDisposed || !Visible)
				{
					mBackgroundWorker = null;
					SetEmptyNote("(no selection available)");
					return;
				}

				try
				{
					// The counter stays raised while LoadTerms fills the grid, so the selection
					// and update handlers ignore the changes it causes; finally lowers it even if
					// loading throws.
					mInLoading++;
					ResetEmptyNote();

					mTable.LoadTerms(src, result);
					// The definition pane shows the first row; with no rows it is just cleared.
					mTermbaseMainPaneView.UpdateTermForDefinition(0);
				}
				finally
				{
					mInLoading--;
				}

			};

			mBackgroundWorker.RunWorkerAsync();
		}

		/// <summary>
		/// For each query result, the term whose text equals the result key becomes the source
		/// term, and if several match, the last one wins. Every term in a different language is
		/// then paired with it. Key "house" with terms en "house", de "Haus", fr "maison" yields
		/// (house, Haus) and (house, maison).
		/// </summary>
		IEnumerable<KeyValuePair<ITermbaseTerm, ITermbaseTerm>> ProcessResults(
				string source, IEnumerable<KeyValuePair<string, ITermbaseEntry>> queryResults)
		{
			ITermbaseTerm sourceTerm = null;

			foreach (var res in queryResults)
			{
				foreach (var t in res.Value.Terms)
				{
					if (t.Text == res.Key) sourceTerm = t;
				}
				foreach (var term in res.Value.Terms)
				{
					if (term.Language != sourceTerm.Language)
						yield return new KeyValuePair<ITermbaseTerm, ITermbaseTerm>(sourceTerm, term);
				}
			}
		}

		public void

		InitiateUpdate()
		{
			// No update runs while results are being loaded into the table.
			if (mInLoading > 0) return;

			if (TermbaseManager == null)
			{
				mTable.Rows.Clear();
				SetEmptyNote(GenerateEmptyNote());
				return;
			}
			if (!HasLoadedProject)
			{
				mTable.Rows.Clear();
				SetEmptyNote("(no project loaded)");
				mTermbaseManager = null;
				return;
			}

			// When we have the focus, we must not steal that attention.
			if (ContainsFocus)
			{
				mToolstrip.UpdateUI();
				return;
			}

			ResetEmptyNote();
			bool lastViewUpdated = false;

			// FindView starts at the nearest focused control and returns the first control, itself
			// or an ancestor, that provides tokenized text.
			ITokenizedSelectedTextProvider x = FindView(Win32Wrapper.NearestFocusedControl);
			if (x != null && x != mLastView)
			{
				Control v = (Control)x;
				// Removing before adding keeps exactly one Disposed handler on the view, even when
				// it has been tracked before.
				v.Disposed -= new EventHandler(LastViewDisposed);
				v.Disposed += new EventHandler(LastViewDisposed);

				// A read-only provider is not tracked: the method returns before mLastView
				// changes.
				if (x.ReadOnly) return;
			}

			// When focus is outside any provider, the previous results stay on screen; only when
			// nothing is tracked does the pane show the empty note.
			if (x == null)
			{
				if (mLastView == null)
				{
					SetEmptyNote("(no selection available)");
					mTermbaseMainPaneView.ClearDefinition();
				}
				return;
			}

			if (x != mLastView)
			{
				mLastView = x;
			}

			if (mLastView != null)
			{
				// A reload is flagged only when the reference string differs from the one last
				// seen; null is stored as Empty.
				lastViewUpdated = !CurrentReference.Equals(mLastView.ReferenceTokenizedString);
				CurrentReference = mLastView.ReferenceTokenizedString ?? TokenizedString.Empty;
			}
			else
			{
				CurrentReference = TokenizedString.Empty;
			}

			if (CurrentReference.IsEmpty)
			{
				SetEmptyNote("(no selection available)");
				mTermbaseMainPaneView.ClearDefinition();
				return;
			}

			// Repeated updates on the same segment therefore do not search again.
			if (lastViewUpdated)
			{
				ResetEmptyNote();
				LoadData();
			}
			mToolstrip.UpdateUI();
		}

		void

		LastViewDisposed(object sender, EventArgs e)
		{
			Control c = (Control)sender;
			c.Disposed -= new EventHandler(LastViewDisposed);
			// The tracked view is cleared only if the disposed control is that view.
			if ((Control)mLastView == c) mLastView = null;
		}

		ITokenizedSelectedTextProvider

		FindView(Control x)
		{
			while (x != null)
			{
				if (x is ITokenizedSelectedTextProvider)
					return (ITokenizedSelectedTextProvider)x;
				x = x.Parent;
			}
			return null;
		}

		string

		GenerateEmptyNote()
		{
			return "(not available)";
		}

		void

		mTable_SelectionChanged(object sender, EventArgs e)
		{
			if (mInLoading > 0) return;
		}

		void

		mTable_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			// Header clicks arrive with a row index of -1 and are ignored.
			if (e.RowIndex < 0) return;
			if (e.RowIndex >= mTable.Rows.Count) return;

			mTermbaseMainPaneView.UpdateTermForDefinition(e.RowIndex);
		}

		void

		mTable_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			ITokenizedString term = this[e.RowIndex];

			if (term == null || term.IsEmpty) return;
			// Replaces the provider's working text with its current working text followed by the
			// double-clicked term.
			mLastView.WorkingTokenizedString = term;
		}

		protected override void

		OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
		}
	}

}
