/*
 * Grid pane view listing an align project's file pairs in four columns: Source and Target, each
 * with a segment count beside it. AlignFileMapEditor calls LoadColumns and SpawnNewRow and fills
 * the cells by column name. Double-clicking a complete pair opens its source file in a contained
 * editor and greys the grid. While any AlignFileEditor stays open, shift and swap are refused, and
 * the first check that finds none restores the colours.
 */
namespace TELTATRO.AlignFileMapKit {

	using System;
	using System.Drawing;
	using System.Windows.Forms;
	
	using TELTATRO.AlignFileEditorKit;
	using TELTATRO.AlignProjectKit;
	using TELTATRO.AppKit;
	using TELTATRO.CoreKit;
	using TELTATRO.LingoProjectKit;
	using TELTATRO.AlignMdiEditorApi;
	
	/// <summary>
	///   The AlignMapPaneView class can be used for managing pairs of source and target files within one align project.</summary>
	public class AlignMapPaneView : AlignPaneView {
		#region constructor methods

		public AlignMapPaneView () : base () {
			GridView.CellDoubleClick += GridView_CellDoubleClick;
		}

		protected override void Dispose (bool disposing) {
			base.Dispose (disposing);
		}

		/// <summary>
		/// Does nothing without a project, leaving the existing columns. Otherwise it rebuilds the
		/// columns with the names that LoadPair, SaveTo and the double-click handler use. Name
		/// columns take language names as headers, are searchable and cannot be sorted. Count
		/// columns hold ints, sort automatically and are not searchable. A filler column is added
		/// last.
		/// </summary>
		public override void LoadColumns () {
			if (this.Editor.Project == null) {
				return;
			}
			GridView.Columns.Clear ();

			DataGridViewCellStyle baseCell = new DataGridViewCellStyle();
			baseCell.WrapMode = DataGridViewTriState.True;

			DataGridViewTextBoxColumn sourceCol = new DataGridViewTextBoxColumn();
			sourceCol.DefaultCellStyle = baseCell;
			sourceCol.HeaderText = XmlKit.XmlLanguageManager.Shared.GetName (this.Editor.Project.SourceLanguage);
			sourceCol.Name = "Source";
			sourceCol.Resizable = DataGridViewTriState.True;
			sourceCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.NotSet;
			sourceCol.ReadOnly = true;
			sourceCol.SortMode = DataGridViewColumnSortMode.NotSortable;
            GridView.SetSearchable((DataGridViewColumn) sourceCol, true);

			GridView.Columns.Add (sourceCol);
			GridView.AddColumnToGroup (sourceCol, "Source");

			DataGridViewCellStyle sourceCellStyle = new DataGridViewCellStyle ();
			sourceCellStyle.WrapMode = DataGridViewTriState.True;

			DataGridViewTextBoxColumn sourceCountCol = new DataGridViewTextBoxColumn();
			sourceCountCol.DefaultCellStyle = sourceCellStyle;
			sourceCountCol.HeaderText = "Segment Count";
			sourceCountCol.Name = "SourceCount";
			sourceCountCol.Resizable = DataGridViewTriState.True;
			sourceCountCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.NotSet;
			sourceCountCol.ReadOnly = true;
			sourceCountCol.SortMode = DataGridViewColumnSortMode.Automatic;
			sourceCountCol.ValueType = typeof(int);
			GridView.SetSearchable((DataGridViewColumn) sourceCountCol, false);

			GridView.Columns.Add (sourceCountCol);
			GridView.AddColumnToGroup (sourceCountCol, "Source");

			DataGridViewCellStyle targetCell = new DataGridViewCellStyle();
			targetCell.WrapMode = DataGridViewTriState.True;

			DataGridViewTextBoxColumn targetCol = new DataGridViewTextBoxColumn();
			targetCol.DefaultCellStyle = targetCell;
			targetCol.HeaderText = XmlKit.XmlLanguageManager.Shared.GetName (this.Editor.Project.Language);
			targetCol.Name = "Target";
			targetCol.Resizable = DataGridViewTriState.True;
			targetCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.NotSet;
			targetCol.ReadOnly = true;
			targetCol.SortMode = DataGridViewColumnSortMode.NotSortable;
            GridView.SetSearchable((DataGridViewColumn) targetCol, true);
			GridView.AddColumnToGroup (targetCol, "Target");

			GridView.Columns.Add (targetCol);

			DataGridViewCellStyle targetCellStyle = new DataGridViewCellStyle ();
			targetCellStyle.WrapMode = DataGridViewTriState.True;

			DataGridViewTextBoxColumn targetCountCol = new DataGridViewTextBoxColumn();
			targetCountCol.DefaultCellStyle = targetCellStyle;
			targetCountCol.HeaderText = "Segment Count";
			targetCountCol.Name = "TargetCount";
			targetCountCol.Resizable = DataGridViewTriState.True;
			targetCountCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.NotSet;
			targetCountCol.ReadOnly = true;
			targetCountCol.SortMode = DataGridViewColumnSortMode.Automatic;
			targetCountCol.ValueType = typeof(int);
			GridView.SetSearchable((DataGridViewColumn) targetCountCol, false);
			GridView.AddColumnToGroup (targetCountCol, "Target");

			GridView.Columns.Add (targetCountCol);

			GridView.AddFillerColumn ();
		}

		#endregion

		#region Event Handler

		/// <summary>
		/// Header clicks, with index -1, are ignored, and so are rows without a source url or with
		/// empty target text. The project is stored in the url's Tag before the root editor opens
		/// it.
		/// </summary>
		private void GridView_CellDoubleClick (object sender, DataGridViewCellEventArgs e) {
			if (e.RowIndex < 0 || e.ColumnIndex < 0) {
				return;
			}
			DataGridViewCell source = GridView ["Source", e.RowIndex];
			Url sourceUrl = source.Tag as Url;
			if (sourceUrl == null) {
				return;
			}
			if (string.IsNullOrEmpty ((string) GridView ["Target", e.RowIndex].Value)) {
				return;
			}

			sourceUrl.Tag = Editor.Project;
			Disable ();
			Editor.RootEditor.OpenContainedEditor (sourceUrl);
		}

		/// <summary>
		/// Greys the grid only when it has more than one row; Enable undoes the same colours under
		/// the same condition.
		/// </summary>
		private void Disable () {
			if (GridView.RowCount > 1) {
				GridView.DefaultCellStyle.BackColor = System.Drawing.Color.DarkGray;
				GridView.DefaultCellStyle.ForeColor = System.Drawing.Color.White;
			}
		}
		private void Enable () {
			if (GridView.RowCount > 1) {
				GridView.DefaultCellStyle.BackColor = System.Drawing.Color.White;
				GridView.DefaultCellStyle.ForeColor = System.Drawing.Color.Black;
			}
		}

		#endregion

		/// <summary>
		/// Adds a blank row at the end and returns it by its index.
		/// </summary>
		public override DataGridViewRow SpawnNewRow () {
			int index = GridView.Rows.Add ();
			DataGridViewRow result = GridView.Rows [index];
			return result;
		}

		/// <summary>
		/// Pairs each name column with its count column and back again; any other name throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		private string CalculateOtherColumnName (string columnName) {
			switch (columnName) {
			case "Source":
				return "SourceCount";
			case "Target":
				return "TargetCount";
			case "SourceCount":
				return "Source";
			case "TargetCount":
				return "Target";
			default:
				throw new ArgumentOutOfRangeException ("columnName");
			}
		}

		#region properties

		/// <summary>
		/// Looked up through CommandRouter on each access, and the as cast yields null when the
		/// editor found is not an AlignFileMapEditor.
		/// </summary>
		public AlignFileMapEditor Editor { [System.Diagnostics.DebuggerStepThrough] get { return CommandRouter.FindEditor (this) as AlignFileMapEditor; } }

		/// <summary>
		///   Get the current operation enable / disable state.</summary>
		private bool MovementDisabled {
			// True while any contained editor of the root is an AlignFileEditor. Reading it when
			// none is open also calls Enable, which restores the grid's colours after Disable.
			get {
				foreach (Editor e in Editor.RootEditor.ContainedEditors) {
					if (e is AlignFileEditor) {
						return true;
					}
				}
				Enable ();
				return false;
			}
		}

		/// <summary>
		/// Shift down, shift up and swap are each allowed only when movement is not disabled and
		/// the base view allows them; MovementDisabled is read first.
		/// </summary>
		protected override bool CanShiftDown {
			get {
				return !MovementDisabled && base.CanShiftDown;
			}
		}

		protected override bool CanShiftUp {
			get {
				return !MovementDisabled && base.CanShiftUp;
			}
		}

		protected override bool CanSwap {
			get {
				return !MovementDisabled && base.CanSwap;
			}
		}

        /// <summary>
        /// Urls are shown by the project's display name; other values use the base text.
        /// </summary>
        protected override string GetDisplayString(object obj)
        {
            if (obj is IUrl)
                return Editor.Project.GetDisplayName(obj as IUrl);

            return base.GetDisplayString(obj);            
        }

		public override bool OnCommand (CommandContext cc) {
			return base.OnCommand (cc);
		}

		#endregion
	}
}
