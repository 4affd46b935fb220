/*
 * Provides an abstract grid editor that lists database entries in two editable text columns, Left
 * and Right. When the editor opens, a subclass-supplied wrapper is created, given the editor's
 * ExecContext, asked to compute full counts and connected, unless a wrapper was already set.
 * Search runs the registry "Filter" value (default "*") through the wrapper, and its count then
 * controls whether LoadData fills the grid or shows "(no results found)". After each do or undo
 * operation, the empty note is checked again against the grid's actual row count.
 */
using System.Windows.Forms;

using TELTATRO;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.GridViewEditorKit;

namespace TELTATRO.LingoDatabaseEditorKit {
	public abstract class LingoDatabaseGridViewEditor : TELTATRO.GridViewEditorKit.GridViewEditor {
		public override string RegistryRoot {
			get {
				return "LingoDatabaseGridViewEditor";
			}
		}
		public override string TypeLabel {
			get {
				return "Database View";
			}
		}

		public override bool CanRunProperties {
			get {
				return mCanRunProperties;
			}
		}
		protected bool mCanRunProperties = true;

		public LingoDatabaseGridViewEditor() {
			HideExtension = true;
			CanPaste = false;
			CanDelete = true;

			MarkDeleted = true;
		}

		protected override void Dispose(bool disposing) {
			base.Dispose(disposing);
		}

		/// <summary>
		/// Only the "Left" and "Right" attributes count as child-node attributes, matching the two
		/// column names set in LoadColumns; the root node is ignored.
		/// </summary>
		public override bool IsChildNodeAttribute(System.Xml.XmlNode root, string attribute) {
			return attribute == "Left" || attribute == "Right";
		}

		public override void Init() {
			base.Init();
		}

		/// <summary>
		/// Runs after the base capabilities, so these values win: only plain Save is offered,
		/// whatever the base enabled.
		/// </summary>
		protected override void PostInitCapabilities() {
			base.PostInitCapabilities();
			CanSave = true;
			CanSaveAs = false;
			CanSaveTo = false;
		}

		protected override void Search() {
			// Both counters are reset first, so with no wrapper the count stays 0 and LoadData
			// shows the empty note; SearchResultFullCount is never set above 0 here.
			SearchResultFullCount = 0;
			SearchResultCount = 0;
			if (DatabaseWrapper != null) {
				string filter = Registry.GetString("Filter", "*");
				DatabaseDocument = DatabaseWrapper.Search(filter);
				// LastFullCount is filled because OnOpened sets ComputeFullCount on the wrapper
				// this editor creates.
				SearchResultCount = DatabaseWrapper.LastFullCount;
			}
		}

		protected override void LoadData() {
			try {
				// Loading goes up here and comes down in finally, so it stays balanced across the
				// early return and any exception.
				++Loading;

				Rows.Clear();
				GridView.Rows.Clear();

				// Relies on Search having run first; a zero count skips base loading and leaves
				// the grid empty.
				if (SearchResultCount == 0) {
					SetEmptyNote("(no results found)");
					return;
				}

				ResetEmptyNote();
				base.LoadData();
			} finally {
				--Loading;
			}
		}

		protected override GridViewPaneView CreateGridView() {
			return new LingoDatabaseGridViewPaneView();
		}

		public override void OnAfterDoOperation(Operation op) {
			base.OnAfterDoOperation(op);

			// Checked after the base has applied the operation, so deleting the last row switches
			// to the empty note.
			if (GridView.RowCount == 0) {
				SetEmptyNote("(no results found)");
				return;
			}
			ResetEmptyNote();
		}

		public override void OnAfterUndoOperation(Operation op) {
			base.OnAfterUndoOperation(op);

			if (GridView.RowCount == 0) {
				SetEmptyNote("(no results found)");
				return;
			}
			ResetEmptyNote();
		}

		protected abstract IDatabaseWrapper CreateDatabaseWrapper();

		protected override void OnOpened() {
			// Only a wrapper created here is marked as owned; ExecContext and ComputeFullCount are
			// set before Connect.
			if (DatabaseWrapper == null) {
				DatabaseWrapper = CreateDatabaseWrapper();
				DatabaseWrapper.ExecContext = ExecContext;
				DatabaseWrapper.ComputeFullCount = true;
				OwnsDatabaseWrapper = true;
				DatabaseWrapper.Connect();
			}
			base.OnOpened();
		}

		protected override void LoadColumns(GridViewPaneView view) {
			DataGridViewCellStyle leftCellStyle = new DataGridViewCellStyle();
			DataGridViewTextBoxColumn leftColumn = new DataGridViewTextBoxColumn {
				DefaultCellStyle = leftCellStyle,
				HeaderText = "Left Language",
				Name = "Left",
				Resizable = DataGridViewTriState.True,
				AutoSizeMode = DataGridViewAutoSizeColumnMode.NotSet,
				ReadOnly = false,
				Visible = true
			};
			// Only the Left column is marked searchable; Right is added without that call.
			view.SetSearchable(leftColumn, true);
			view.Columns.Add(leftColumn);

			DataGridViewCellStyle rightCellStyle = new DataGridViewCellStyle();
			DataGridViewTextBoxColumn rightColumn = new DataGridViewTextBoxColumn {
				DefaultCellStyle = rightCellStyle,
				HeaderText = "Right Language",
				Name = "Right",
				Resizable = DataGridViewTriState.True,
				AutoSizeMode = DataGridViewAutoSizeColumnMode.NotSet,
				ReadOnly = false,
				Visible = true
			};
			view.Columns.Add(rightColumn);

			// The filler column is added after both language columns, so it sits to their right.
			LoadFillerColumn(view);
		}

		protected override void BuildStandardToolStripItems(ToolStrip strip) {
			base.BuildStandardToolStripItems(strip);

			Command.AddSeparatorTo(strip);
			new ViewSearchFilterCommand().AddTo(this, strip);
			new ViewSearchViewCountCommand().AddTo(this, strip);
		}
	} // class LingoDatabaseGridViewEditor
} // namespace TELTATRO.LingoDatabaseEditorKit
