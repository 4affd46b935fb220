/*
 * Shows an align project's source and target file pairs in a grid pane, one row per pair with
 * segment counts, and writes the row order back to the project on save. InitiateUpdate follows the
 * root editor's current project and calls LoadProject, which sets Project, resets Filter and
 * CurrentUrl and calls OnOpened. OnOpened rebuilds the columns, restores column settings and calls
 * LoadData. LoadData asks the project for the pairs matching Filter and adds each one through
 * AddRow and LoadPair, which also sizes the row. The filter toolbar command lists the project's
 * filters plus up to ten recently chosen ones kept in the registry, and choosing one reloads the
 * grid.
 */
namespace TELTATRO.AlignFileMapKit {

	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Drawing;
	using System.Windows.Forms;

	using TELTATRO.AppKit;
	using TELTATRO.CoreKit;
	using TELTATRO.LingoProjectKit;
	using TELTATRO.AlignProjectKit;
    using TELTATRO.AlignMdiEditorApi;

	/// <summary>
	///   Editor for align file maps.</summary>
	public class AlignFileMapEditor : Editor, IUIUpdateConsumer {
		#region constructor

		public AlignFileMapEditor () : base () {
			this.EnableInfoBar = true;
			this.HelpSystemCSHID = "File_Map_Window_Pane";
		}

		protected override void Dispose (bool disposing) {
			base.Dispose (disposing);
		}

		#endregion


		#region methods

		#region command responders

		/// <summary>
		/// Serves both phases of the filter command. During update it enables the control, fills
		/// the drop-down list when asked, and shows the current filter, or the project default when
		/// none is set. Otherwise it applies cc.Argument as the new filter.
		/// </summary>
		protected bool OnViewFilterFilesCommand (CommandContext cc) {
			if (cc.InUpdate) {
				cc.Enabled = (Project != null);
				if (cc.LoadNewItems) {
					if (Project == null) {
						return true;
					}

					DialogItemList itemList = new DialogItemList ();
					Project.LoadFileFilters (itemList);
					cc.Items = itemList;

					// Recent custom filters are appended after the project's own filters in the
					// drop-down list.
					using (Registry r = new Registry (Registry, "FileMapFilters")) {
						StringList list = r.GetStringList ();
						foreach (string s in list) {
							itemList.Add (new DialogItem (s));
							Types.Add (s);
						}
					}
				}
				if (this.Filter == null) {
					cc.Value = (this.Project != null) ? this.Project.DefaultFilter : null;
				} else {
					cc.Value = this.Filter;
				}
				return true;
			}

			string str = cc.Argument as string;
			DialogItemList filterList = new DialogItemList ();
			Project.LoadFileFilters (filterList);
			// Only filters the project does not define are remembered, most recent first and
			// capped at ten: choosing b from [a, b, c] stores [b, a, c].
			if (filterList.FindItemWithValue (str) == null) {
				using (Registry r = new Registry (this.Registry, "FileMapFilters")) {
					StringList list = r.GetStringList ();
					list.Remove (str);
					list.Insert (0, str);
					list.TrimToCount (10);
					r.SetList (list);
				}
			}
			// RefreshFilter reloads every row through LoadData.
			this.Filter = str;
			RefreshFilter ();
			return true;
		}

		public override bool OnCommand (CommandContext cc) {
			if (cc.Command is ViewFilterFilesCommand) {
				return OnViewFilterFilesCommand (cc);
			}
			return base.OnCommand (cc);
		}

		#endregion


		/// <summary>
		/// Follows the root editor's current project, and WithinUpdate makes nested calls return at
		/// once. A project that is not an AlignProject unloads the current one, a different
		/// SourceUrl loads the new one, and the same project is left as it is.
		/// </summary>
		public void InitiateUpdate () {
			if (this.WithinUpdate > 0) {
				return;
			}
			try {
				this.WithinUpdate ++;

				object project = this.RootEditor.GetCurrentProject ();
				AlignProject alignProject = project as AlignProject;
				if (alignProject == null) {
					if (this.mProject != null) {
						// alignProject is null here, so LoadProject takes its no-project branch
						// and shows the empty note.
						LoadProject (alignProject);
					}
					return;
				}

				if (this.mProject == null || !alignProject.SourceUrl.Equals (this.mProject.SourceUrl)) {
					LoadProject (alignProject);
					return;
				}

			} finally {
				this.WithinUpdate --;
			}
		}
		/// <summary>
		/// Any argument that is not an AlignProject, null included, clears Project and CurrentUrl
		/// and shows an empty note. An AlignProject becomes Project, and OnOpened reloads the grid.
		/// </summary>
		protected void LoadProject (object project) {
			if (!(project is AlignProject)) {
				this.Project = null;
				this.CurrentUrl = null;
				this.SetEmptyNote ("(no align project loaded)");
				return;
			}
			this.Project = (AlignProject) project;
			this.Filter = null; // LoadData starts from the new project's default filter
			this.CurrentUrl = this.Project.SourceUrl;
			this.OnOpened ();
			return;
		}

		#region members

		/// <summary>
		/// Holds the filter strings read from the registry while the drop-down list is filled; each
		/// fill appends them again.
		/// </summary>
		private List<string> mTypes = new List<string>();
		protected List<string> Types {
			get { return mTypes; }
			set { mTypes = value; }
		}

		private AlignMapPaneView mAlignView;
		protected AlignMapPaneView AlignView {
			get { return mAlignView; }
		}

		protected CustomDataGridView GridView {
			get { return mAlignView.GridView; }
		}
		/// <summary>
		/// Counter raised around OnOpened and LoadData while rows are rebuilt; nested calls add to
		/// it.
		/// </summary>
		private int mLoading;
		protected int Loading {
			get { return mLoading; }
			set { mLoading = value; }
		}

		/// <summary>
		/// Null means the project's default filter, which LoadData fills in on the next load.
		/// </summary>
		private string mFilter;
		protected string Filter {
			get { return mFilter; }
			set { mFilter = value; }
		}

		private AlignProject mProject;
		public AlignProject Project {
			get { return mProject; }
			protected set { mProject = value; }
		}
		#endregion

		#endregion

		#region methods



		protected override void LoadSettings () {
			base.LoadSettings ();
		}
		protected override void SaveSettings () {
			base.SaveSettings ();
			// Column settings are stored under Columns, the same key OnOpened reads back.
			GridView.SaveSettings (Registry, "Columns");
		}

		#region Build Item Methods

		protected override void BuildStandardToolStripItems (ToolStrip strip)
		{
			new ViewToggleShowInfoBarCommand ().AddTo (this, strip);
			Command.AddSeparatorTo (strip);
			Command.AddLabelTo (strip, "Filter:");
			new ViewFilterFilesCommand ().AddTo (this, strip);
			Command.AddSeparatorTo (strip);
			new EditAlignSwapCellsCommand ().AddTo (this, strip);
			new EditAlignShiftDownCommand ().AddTo (this, strip);
			new EditAlignShiftUpCommand ().AddTo (this, strip);
		}

		#endregion

		/// <summary>
		/// Appends one row for a file pair. The view's DisableOperations and InSetSelection
		/// counters stay raised while the cells are filled, and they are lowered even if LoadPair
		/// throws.
		/// </summary>
		public virtual void AddRow (IUrl src, IUrl tgt) {
			try {
				AlignView.DisableOperations ++;
				AlignView.InSetSelection ++;
				DataGridViewRow row = AlignView.SpawnNewRow ();
				LoadPair (src, tgt, row);
			} finally {
				AlignView.InSetSelection --;
				AlignView.DisableOperations --;
			}
		}

		protected virtual void LoadData () {
			try {
				Loading ++;
				// Rows are cleared first, so with no project the grid stays empty.
				GridView.Rows.Clear ();
				if (Project != null) {
					if (Filter == null) {
						Filter = Project.DefaultFilter;
					}
					
					IEnumerable<KeyValuePair<IUrl, IUrl>> fileMap = Project.FilePairsOfType (Filter);
					foreach(var pair in fileMap)
					{
						AddRow (pair.Key, pair.Value);
					}
				}
			} finally {
				Loading --;
			}
		}

		private void RefreshFilter () {
			LoadData();
		}

		/// <summary>
		/// Fills the four cells of a row, and a null side gets empty text, a null Tag and a count
		/// of 0. Each url's own Tag is cast to int as its segment count. The url itself goes into
		/// the cell's Tag, where SaveTo and ComputeSelection read it. The longer of the two names
		/// without extension sizes the row: for report and report_final, the second is measured.
		/// </summary>
		private void LoadPair (IUrl src, IUrl tgt, DataGridViewRow row) {
			string displayWidthCalculateString = string.Empty;
			if (src == null) {
				row.Cells ["Source"].Value = string.Empty;
				row.Cells ["Source"].Tag = null;
				row.Cells ["SourceCount"].Value = 0;
			} else {
				row.Cells ["Source"].Value = Project.GetDisplayName (src);
				row.Cells ["Source"].Tag = src;
				row.Cells ["SourceCount"].Value = (int) src.Tag;
				displayWidthCalculateString = src.NameWithoutExtension;
			}
			if (tgt == null) {
				row.Cells ["Target"].Value = string.Empty;
				row.Cells ["Target"].Tag = null;
				row.Cells ["TargetCount"].Value = 0;
			} else {
				row.Cells ["Target"].Value = Project.GetDisplayName (tgt);
				row.Cells ["Target"].Tag = tgt;
				row.Cells ["TargetCount"].Value = (int) tgt.Tag;
				if (tgt.NameWithoutExtension.Length > displayWidthCalculateString.Length) {
					displayWidthCalculateString = tgt.NameWithoutExtension;
				}
			}

			CalculateRowSize (displayWidthCalculateString, row);
		}

		/// <summary>
		/// Measures the text wrapped to the Target column width and only ever grows the row. A
		/// measured height of 15 gives (int)(15 × 1.3333) + 5 = 24, so a 22 pixel row becomes 24
		/// while a 30 pixel row stays. The Source column then takes the Target column's width.
		/// </summary>
		protected void CalculateRowSize (string text, DataGridViewRow row) {

			TextFormatFlags tff = TextFormatFlags.Default;
			tff |= TextFormatFlags.NoClipping;
			tff |= TextFormatFlags.NoPrefix;
			tff |= TextFormatFlags.WordBreak;

			Size cellWidthFix = new Size (row.DataGridView.Columns["Target"].Width, row.Height);
			Size size = TextRenderer.MeasureText (text, row.DefaultCellStyle.Font ?? row.DataGridView.Font, cellWidthFix, tff);

			row.Height = Math.Max (row.Height, (int) (size.Height * 1.3333) + 5);
			row.DataGridView.Columns["Source"].Width = row.DataGridView.Columns["Target"].Width;
		}

		/// <summary>
		/// Reloads the project from CurrentUrl when none is held or its SourceUrl differs, and
		/// registers this editor as the project's current editor. It then rebuilds the columns
		/// before the rows, since LoadPair reads cells by column name.
		/// </summary>
		protected override void OnOpened () {
			this.SmallTypeImage = new ViewOpenFileMapCommand().Image;

			base.OnOpened ();
			if (this.CurrentUrl != null) {

				if (this.Project == null || !this.Project.SourceUrl.Equals (this.CurrentUrl)) {
					this.Project = new AlignProject ();
					this.Project.Load (this.CurrentUrl);
				}

				this.Project.CurrentEditor = this;
			}
			try {
				this.Loading ++;
				AlignView.DisableOperations ++;

				AlignView.Clear ();
				AlignView.SuspendLayout ();
				AlignView.LoadColumns ();

				// Saved column settings are applied after LoadColumns, so they act on the newly
				// created columns.
				GridView.LoadSettings (this.Registry, "Columns");

				AlignView.ResumeLayout ();

				LoadData ();
			} finally {
				AlignView.DisableOperations --;
				this.Loading --;
			}
		}

		/// <summary>
		/// Passes each row's Source and Target urls, in grid order, to Project.Reassign and then
		/// saves the project; an empty side passes null. The url argument is not used.
		/// </summary>
		public override bool SaveTo (IUrl url) {
			foreach (DataGridViewRow row in GridView.Rows) {
				IUrl sUrl = (row.Cells ["Source"].Tag) as IUrl;
				IUrl tUrl = (row.Cells ["Target"].Tag) as IUrl;
				Project.Reassign (sUrl, tUrl);
			}
			Project.Save ();
			return true;
		}

		public override bool EnableSaveCommand () {
			// Saving needs both a loaded project and a current url.
			if (this.CurrentUrl == null || this.Project == null) {
				return false;
			}
			return base.EnableSaveCommand ();
		}

		#region selection 

		private Dictionary<DataGridViewRow,IUrl> mPushedSelection;

		/// <summary>
		/// Maps each row that has a selected cell to one url: the Source url, or the Target url
		/// when the Source text is empty. Rows with both sides empty are left out, and several
		/// selected cells in one row give a single entry.
		/// </summary>
		private Dictionary<DataGridViewRow, IUrl> ComputeSelection () {
			Dictionary<DataGridViewRow, IUrl> result = new Dictionary<DataGridViewRow, IUrl>(GridView.SelectedCells.Count);
			foreach (DataGridViewCell cell in GridView.SelectedCells) {
				DataGridViewRow row = cell.OwningRow;
				if (result.ContainsKey(row)) {
					continue;
				}
				DataGridViewCell target = row.Cells ["Source"];
				if (string.IsNullOrEmpty ((string) target.Value)) {
					target = row.Cells ["Target"];
				}
				if (!string.IsNullOrEmpty ((string) target.Value)) {
					result.Add (row, (IUrl) target.Tag);
				}
			}
			return result;
		}

		#endregion

		#endregion


		#region IEditor Members

		public override string RegistryRoot { get { return "AlignFileMapEditor"; } }

		/// <summary>
		///   Return a label that identifies the type of this object</summary>
		public override string TypeLabel { get { return "File Alignment Tool"; } }

		/// <summary>
		///   Return true if <b><paramref name="url" /></b> points to a document
		///   which is considered linked to this one. Such links are used to create
		///   and update .lnk files, and also to close linked documents, if the
		///   document is closed.
		///</summary>
		public override bool IsLinkedDocument (IUrl url) {
			return false;
		}

		[System.Diagnostics.DebuggerStepThrough]
		protected override void InitInfoBar () {
			InfoBar.InfoText = "Note: Changes to the file map are disabled while aligning segments.";
		}

		public override void Init ()
		{
			base.Init ();
			mAlignView = new AlignMapPaneView ();
			// Add it only manually when panes are not present.
			if (!this.CanUsePanes) {
				this.EditorBody.Controls.Add (mAlignView);
				// Child index 0 puts the view first in the body's control collection.
				this.EditorBody.Controls.SetChildIndex (mAlignView, 0);
			}
		}

		protected override void PostInitCapabilities () {
			this.CanSaveAs = false;
			this.CanSaveTo = false;

			this.DelaySelectOnOpen = true;
			this.AutoSelectOnOpen = false;

			this.AutoSaveAfterEachOperation = true;
		}
		/// <summary>
		/// When the root editor is not already closing, this first asks it to close the current
		/// project. If that returns false, the base handling is skipped. Otherwise the project's
		/// current editor is cleared before the base close runs.
		/// </summary>
		protected override void OnFormClosing (FormClosingEventArgs e) {

            this.Aborted = false;
            if (this.RootEditor.WithinClosing == 0) {
                if (!this.RootEditor.CloseCurrentProject())
                {
                    return;
                }
                if (this.mProject != null) {
                    this.mProject.CurrentEditor = null;
                }
			}
			base.OnFormClosing (e);
		}

		/// <summary>
		/// Answers the path prop/name with the project's display name for CurrentUrl when a project
		/// is loaded. Every other path, and prop/name without a project, falls through to the base.
		/// </summary>
		public override object TryGetProperty (PropertyPath path, object defaultValue) {
			string seg0 = path.TryGetAt (0);

			switch (seg0) {
			case "prop":
				string seg1 = path.TryGetAt (1);
				switch (seg1) {
				case "name":
					if (Project != null) {
						return Project.GetDisplayName (this.CurrentUrl);
					}
					break;
				}
				break;
			}
			return base.TryGetProperty (path, defaultValue);
		}

		#endregion


	}


}
