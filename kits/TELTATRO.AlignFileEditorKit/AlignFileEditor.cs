/*
 * Shows a source file and its paired target file side by side in a grid, one row per segment index
 * plus an upload status column, and writes the grid back to both files on save. OnOpened works out
 * which side the opened url is, builds the partner file through the project, loads the column
 * layout, and then LoadData fills rows through AddRow and LoadPair, which keep each cell's display
 * text in Value and its tokenized string in Tag. SaveTo reads those Tags back into both files by
 * row index and records segment counts in the project. The Loading counter and the view's
 * DisableOperations and InSetSelection counters are raised before bulk work and lowered in finally
 * blocks.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using TELTATRO.XmlTextKit;
using TELTATRO.TextUtilitiesKit;
using TELTATRO.CoreKit;
using TELTATRO.AppKit;
using TELTATRO.XmlKit;
using TELTATRO.LingoProjectKit;
using TELTATRO.AlignProjectKit;

using TELTATRO.AlignMdiEditorApi;
using TELTATRO.LingoMdiEditorApi;

namespace TELTATRO.AlignFileEditorKit {
	public class AlignFileEditor : Editor, ISegmentManipulator {


		#region Properties

		private AlignPaneView mAlignView;
		protected AlignPaneView AlignView {
			get { return mAlignView; }
		}

		/// <summary>
		/// Counter, not a flag: OnOpened and LoadData each raise it and lower it in a finally, so a
		/// nested load leaves it above zero until the outermost one ends.
		/// </summary>
		private int mLoading;

		private AlignSegmentFile mSourceFile;

		public AlignSegmentFile SourceFile {
			get { return mSourceFile; }
			protected set { mSourceFile = value; }
		}

		private AlignSegmentFile mTargetFile;

		public AlignSegmentFile TargetFile {
			get { return mTargetFile; }
			protected set { mTargetFile = value; }
		}


		/// <summary>
		/// Handles paths whose first element is "row", whose second is a row index and whose
		/// remainder starts with "attribute"; the last element names the column. For example, the
		/// elements row, 3, attribute, Status set the Status cell of row 3. String values are
		/// trimmed first, and every other path goes to the base class.
		/// </summary>
		public override void SetProperty(PropertyPath path, object value) {
			if (path.TryGetAt(0) == "row") {
				int index = Value.GetIntValue(path.TryGetAt(1), -1);
				// Any index below zero is rejected, including the -1 passed to GetIntValue as its
				// fallback.
				if (index < 0)
					throw new ArgumentOutOfRangeException("path");

				PropertyPath subpath = path.Subpath(2, path.Count - 2);
				if (subpath.TryGetAt(0) == "attribute") {
					if (value is string)
						value = value.ToString().Trim();
					string attribute = subpath.Last;
					SetTagAndValue(index, attribute, value);
				}
				else {
					base.SetProperty(path, value);
				}
			}
			else {
				base.SetProperty(path, value);
			}
		}

		/// <summary>
		/// Status cells keep the UploadStatus in Tag and a text in Value: None and New show blank,
		/// Failed, TimedOut and Declined show "Failed to upload", and any other status shows
		/// "Uploaded". A null status clears both. Every other column only gets its Value set.
		/// </summary>
		private void SetTagAndValue(int index, string attribute, object value) {

			if (attribute == "Status") {
				if (value == null) {
					GridView[attribute, index].Tag = null;
					GridView[attribute, index].Value = string.Empty;
					return;
				}
				// A non-null value that is not an UploadStatus throws on this cast.
				var uStatus = (UploadStatus)value;
				GridView[attribute, index].Tag = uStatus;
				switch (uStatus) {
					case UploadStatus.None:
					case UploadStatus.New:
						GridView[attribute, index].Value = string.Empty;
						break;
					case UploadStatus.Failed:
					case UploadStatus.TimedOut:
					case UploadStatus.Declined:
						GridView[attribute, index].Value = "Failed to upload";
						break;
					default:
						GridView[attribute, index].Value = "Uploaded";
						break;
				}
				return;
			}

			GridView[attribute, index].Value = value;
		}

		protected CustomDataGridView GridView {
			get { return AlignView.GridView; }
		}

		protected int Loading {
			get { return mLoading; }
			set { mLoading = value; }
		}

		private AlignProject mProject;
		public AlignProject Project {
			get { return mProject; }
			set { mProject = value; }
		}

		public string SourceLanguage {
			get { return SourceFile.Language; }
		}

		public string TargetLanguage {
			get { return TargetFile.Language; }
		}

		#endregion Properties

		#region Overrides

		protected override void LoadSettings() {
			base.LoadSettings();
		}

		protected override void SaveSettings() {
			base.SaveSettings();
			// The column layout is stored under "Columns" and read back under the same key in
			// OnOpened.
			GridView.SaveSettings(Registry, "Columns");
		}

		public override string RegistryRoot {
			get { return "LingoAlignFileEditor"; }
		}

		public override string TypeLabel {
			get {
				return "Alignment Tool";
			}
		}

		protected override void BuildStandardToolStripItems(ToolStrip strip) {
			if (!CanUseMenuStrip && TypeLabel != null) {
				Command.AddLabelTo(strip, TypeLabel);
				Command.AddSeparatorTo(strip);
			}
			new EditAlignSwapCellsCommand().AddTo(this, strip);
			new EditAlignShiftDownCommand().AddTo(this, strip);
			new EditAlignShiftUpCommand().AddTo(this, strip);
			new EditSplitSegmentCommand().AddTo(this, strip);
			new EditJoinSegmentsCommand().AddTo(this, strip);
			new EditAddCellCommand().AddTo(this, strip);
			new EditRemoveCellCommand().AddTo(this, strip);
			Command.AddSeparatorTo(strip);
			new ToolsUploadStringsCommand().AddTo(this, strip);
			new ToolsUploadAllStringsCommand().AddTo(this, strip);
		}

		public AlignFileEditor(AlignProject project) {
			mProject = project;
			HelpSystemCSHID = "Alignment_Tool";
		}

		protected override void Dispose(bool disposing) {
			base.Dispose(disposing);
		}

		public override void Init() {
			base.Init();

			mAlignView = new AlignPaneView();

			// The view is put straight into the editor body only when panes are not available;
			// child index 0 places it first in the control order.
			if (!CanUsePanes) {
				EditorBody.Controls.Add(AlignView);
				EditorBody.Controls.SetChildIndex(AlignView, 0);
			}
		}

		protected override void PostInitCapabilities() {
			CanSaveAs = false;
			CanSaveTo = false;
			DelaySelectOnOpen = true;
			AutoSelectOnOpen = false;
		}


		/// <summary>
		/// The counters suppress view operations and selection handling while the new row's cells
		/// are filled, and the finally restores them even if LoadPair throws.
		/// </summary>
		public virtual void AddRow(ITokenizedString src, ITokenizedString tgt, UploadStatus status) {
			try {
				AlignView.DisableOperations++;
				AlignView.InSetSelection++;

				DataGridViewRow row = AlignView.SpawnNewRow();
				LoadPair(src, tgt, status, row);
			}
			finally {
				AlignView.InSetSelection--;
				AlignView.DisableOperations--;
			}
		}

		/// <summary>
		/// Pads the shorter file with SetMinCount so that both files have one entry per row. For
		/// example, a source of 5 and a target of 3 give 5 rows, with target rows 3 and 4 taken
		/// from the padded entries. Each row's status is read from the source file only.
		/// </summary>
		protected virtual void LoadData() {
			try {
				this.Loading++;
				// Clearing first keeps a reopen from appending a second copy of every row.
				GridView.Rows.Clear();
				int count = Math.Max(TargetFile.Count, SourceFile.Count);
				SourceFile.SetMinCount(count);
				TargetFile.SetMinCount(count);

				for (int i = 0; i < count; i++) {

					ITokenizedString src = SourceFile[i];
					ITokenizedString tgt = TargetFile[i];
					UploadStatus status = SourceFile.GetStatusAtIndex(i);
					AddRow(src, tgt, status);
				}
			}
			finally {
				this.Loading--;
			}
		}

		/// <summary>
		/// A null string shows as empty text but keeps a null Tag; SaveTo later stores
		/// TokenizedString.Empty for such rows.
		/// </summary>
		private void LoadPair(ITokenizedString src, ITokenizedString tgt, UploadStatus status, DataGridViewRow row) {
			string srcValue = src == null ? string.Empty : src.DisplayString;
			string tgtValue = tgt == null ? string.Empty : tgt.DisplayString;

			row.Cells["Source"].Value = srcValue;
			row.Cells["Source"].Tag = src;

			row.Cells["Target"].Value = tgtValue;
			row.Cells["Target"].Tag = tgt;

			SetTagAndValue(row.Index, "Status", status);
		}

		protected override void OnOpened() {
			base.OnOpened();
			if (CurrentUrl == null)
				return;

			// The opened file is read to learn its category. A Source file gets its partner from
			// GetTargetUrl, and any other category is treated as the target and gets its partner
			// from GetSourceUrl.
			AlignSegmentFile tmpFile = new AlignSegmentFile(CurrentUrl);
			SmallImage = SmallTypeImage = ApplicationResources.Shared.ExternalImageManager.GetSmallImageForExtension(tmpFile.OriginalFile);

			IUrl soFarAsGood;
			if (tmpFile.Category == SegmentFileCategory.Source) {
				soFarAsGood = Project.GetTargetUrl(CurrentUrl);
				SourceFile = tmpFile;
				TargetFile = new AlignSegmentFile(soFarAsGood);
			}
			else {
				soFarAsGood = Project.GetSourceUrl(CurrentUrl);
				TargetFile = tmpFile;
				SourceFile = new AlignSegmentFile(soFarAsGood);
			}

			try {
				this.Loading++;
				AlignView.DisableOperations++;
				// Columns must exist and have their saved settings applied before LoadData writes
				// cells by column name.
				AlignView.Clear();
				AlignView.SuspendLayout();
				AlignView.LoadColumns();
				GridView.LoadSettings(Registry, "Columns");
				AlignView.ResumeLayout();
				LoadData();
				CommandRouter.HookupControls(this);
			}
			finally {
				AlignView.DisableOperations--;
				this.Loading--;
			}
		}

		public override string ComputeTitleFile() {
			return string.Format("{0} | {1}", Project.GetDisplayName(SourceFile.SourceUrl), Project.GetDisplayName(TargetFile.SourceUrl));
		}

		/// <summary>
		/// Copies each row back into both files at the row's index. A Status cell without a Tag
		/// counts as None. Both files are saved before their segmentCount properties are stored and
		/// the project is saved.
		/// </summary>
		public override bool SaveTo(IUrl url) {
			foreach (DataGridViewRow row in GridView.Rows) {
				ITokenizedString src = row.Cells["Source"].Tag as ITokenizedString;
				ITokenizedString tgt = row.Cells["Target"].Tag as ITokenizedString;
				UploadStatus status = (UploadStatus)(row.Cells["Status"].Tag ?? UploadStatus.None);
				mSourceFile.SetStatusAtIndex(row.Index, status);
				mSourceFile[row.Index] = src ?? TokenizedString.Empty;
				mTargetFile[row.Index] = tgt ?? TokenizedString.Empty;
			}
			mSourceFile.Save();
			mTargetFile.Save();
			Project.SetFileProperty(mSourceFile.SourceUrl, "segmentCount", mSourceFile.Count);
			Project.SetFileProperty(mTargetFile.SourceUrl, "segmentCount", mTargetFile.Count);
			Project.Save();
			if (Project.CurrentEditor != null) // the file map shows the new counts
				Project.CurrentEditor.Open(Project.SourceUrl);
			return true;
		}

		#endregion Overrides

		#region Utility

		public override void SelectPrimary() {
			if (mAlignView != null && mAlignView.GridView != null)
			{
				mAlignView.GridView.Select();
			}
			else {
				base.SelectPrimary();
			}
		}

		/// <summary>
		/// Walks up from the last row and removes rows while both the Source and Target text are
		/// empty, stopping at the first row that has any text. For example, rows with texts "A", ""
		/// and "" lose the last two and the method returns 2. The matching file entries are set to
		/// null.
		/// </summary>
		public int RemoveBlankRows() {
			int start = GridView.RowCount - 1;
			int count = 0;
			for (int i = start; i >= 0; i--) {
				if (!RowIsRemovable(GridView.Rows[i]))
					break;
				SourceFile[i] = null;
				TargetFile[i] = null;
				GridView.Rows.RemoveAt(i);
				count++;
			}
			return count;
		}

		public void AddBlankRows(int count) {
			for (int i = 0; i < count; i++) {
				AddRow(null, null, UploadStatus.None);
			}
		}

		private bool RowIsRemovable(DataGridViewRow row) {
			return string.IsNullOrEmpty((string)row.Cells["Source"].Value) && string.IsNullOrEmpty((string)row.Cells["Target"].Value);
		}

		#endregion

		#region static
		/// <summary>
		/// Returns null unless the project is an AlignProject and the url has one of the align
		/// segment file extensions.
		/// </summary>
		public static Editor CreateEditor(IUrl url, LingoProject project) {
			if (!(project is AlignProject)) {
				return null;
			}

			if (!url.HasExtensionIn(AlignSegmentFile.ExtensionList)) {
				return null;
			}

			return new AlignFileEditor(project as AlignProject);
		}
		#endregion static
	}
}
