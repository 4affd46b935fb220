/*
 * Shows aligned source and target segments in a grid with sort-order, source, target, status and
 * filler columns, and turns alignment commands into undoable operations. OnCommand sends each
 * recognised command to a handler. During a UI update pass the handler only sets Enabled from a
 * Can* check on the current selection; otherwise it wraps one or more change objects in an
 * Operation from the editor and runs it. Uploading sends source/target pairs to the project's
 * translation memory, then writes each returned status back into the row through property changes.
 * The editor, operation originator and property holder are all looked up through CommandRouter.
 * LoadColumns must run before SpawnNewRow or any handler that reads cells by column name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using TELTATRO;
using TELTATRO.CoreKit;
using TELTATRO.AppKit;
using TELTATRO.XmlKit;
using TELTATRO.LingoTranslationMemoryInterfaceKit;
using TELTATRO.LingoProjectKit;
using TELTATRO.AlignMdiEditorApi;
using TELTATRO.LingoMdiEditorApi;
using TELTATRO.TextUtilitiesKit;


namespace TELTATRO.AlignFileEditorKit
{
	/// <summary>
	/// The table portion of the Align editor.
	/// </summary>
	public class AlignPaneView : PaneView
	{
		/// <summary>
		/// Builds the grid and fills the pane with it. Rows cannot be added or deleted by the user,
		/// so the row set changes only through the handlers' operations. Every selection change
		/// asks the router to refresh the UI, so the Can* checks are re-evaluated against the new
		/// selection.
		/// </summary>
		public AlignPaneView()
		{
			Dock = DockStyle.Fill;
			mGridView = new CustomDataGridView();
			base.Controls.Add(mGridView);
			GridView.AllowUserToResizeRows = true;
			GridView.AllowUserToResizeColumns = true;
			GridView.AllowUserToDeleteRows = false;
			GridView.AllowUserToAddRows = false;
			GridView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;

			mGridView.Dock = DockStyle.Fill;
			mGridView.Visible = true;
			mGridView.DoubleClick += new System.EventHandler(this.GridView_DoubleClick);
			mGridView.SelectionChanged += delegate { CommandRouter.UpdateUI(this); };
			mGridView.SupportsReplace = false; 
		}

		/// <summary>
		/// Columns 1 and 2 are Source and Target because LoadColumns puts SortOrder at index 0.
		/// Opening a read-only editor gives the user a caret without allowing typing; CanSplit
		/// needs that open editor, and the split handler reads its SelectionStart as the split
		/// point.
		/// </summary>
		private void GridView_DoubleClick(object sender, System.EventArgs e)
		{
			if (GridView.SelectedCells.Count > 0 &&
				(GridView.SelectedCells[0].ColumnIndex == 1 || GridView.SelectedCells[0].ColumnIndex == 2))
			{
				// The Source and Target columns are created read-only, so the cell must be
				// unlocked before BeginEdit can open an editor. The split handler sets it back to
				// read-only before ending the edit.
				GridView.SelectedCells[0].ReadOnly = false;
				GridView.BeginEdit(false);

				if (GridView.EditingControl != null)
				{
					((TextBox)GridView.EditingControl).ReadOnly = true;	// we want double click to allow editing,
					((TextBox)GridView.EditingControl).SelectionLength = 0;	// but we want to disable actual text entry. 
																			// and deselect the text. 
				}
			}
		}


		#region Dispose
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
		#endregion

		#region properties
		private int mDisableOperations;
		public int DisableOperations
		{
			get
			{
				return mDisableOperations;
			}
			set
			{
				mDisableOperations = value;
			}
		}


		/// <summary>
		/// Looked up again on every access. It is null when the router finds no editor or the
		/// editor is not an AlignFileEditor; LoadColumns and UploadStrings use it without a null
		/// check.
		/// </summary>
		public AlignFileEditor Editor
		{
			get
			{
				return CommandRouter.FindEditor(this) as AlignFileEditor;
			}
		}


		private CustomDataGridView mGridView;
		public CustomDataGridView GridView
		{
			get
			{
				return mGridView;
			}
			set
			{
				mGridView = value;
			}
		}

		private int mInSetSelection;
		public int InSetSelection
		{
			get
			{
				return mInSetSelection;
			}
			set
			{
				mInSetSelection = value;
			}
		}

		/// <summary>
		/// Returns the same editor object as PropertyHolder, seen through a different interface;
		/// handlers use it to start operations.
		/// </summary>
		public IOperationOriginator OperationOriginator
		{
			get
			{
				return CommandRouter.FindEditor(this);
			}
		}

		public IPropertyHolder PropertyHolder
		{
			get
			{
				return CommandRouter.FindEditor(this);
			}
		}
		#endregion

		#region Utilities
		/// <summary>
		/// Removes the columns as well as the rows, so LoadColumns must run again before
		/// SpawnNewRow or any handler that looks up cells by column name.
		/// </summary>
		public void Clear()
		{
			GridView.Rows.Clear();
			GridView.Columns.Clear();
		}
		#endregion

		#region LoadGrid()
		/// <summary>
		/// The order of the Add calls fixes the column indexes: SortOrder 0, Source 1, Target 2,
		/// Status 3. The double-click handler depends on this order. When the editor has no
		/// language set, the source falls back to "en" and the target to "ja".
		/// </summary>
		public virtual void LoadColumns()
		{
			GridView.AddStandardIntColumn("SortOrder", string.Empty);
			XmlLanguage source = XmlLanguageManager.Shared[Editor.SourceLanguage ?? "en"];
			DataGridViewCellStyle sourceCellStyle = new DataGridViewCellStyle();
			sourceCellStyle.WrapMode = DataGridViewTriState.True;
			// Right-to-left languages get right-aligned cells so their text starts from the
			// natural edge.
			sourceCellStyle.Alignment = source.IsRightToLeft ? DataGridViewContentAlignment.MiddleRight : DataGridViewContentAlignment.MiddleLeft;
			DataGridViewTextBoxColumn sourceEditorColumn = new DataGridViewTextBoxColumn();
			sourceEditorColumn.DefaultCellStyle = sourceCellStyle;
			sourceEditorColumn.HeaderText = source.Language;
			sourceEditorColumn.Name = "Source";
			sourceEditorColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			sourceEditorColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.NotSet;
			// Cells stay read-only; the only way to edit is the double-click path, which unlocks
			// one cell at a time.
			sourceEditorColumn.ReadOnly = true;
			sourceEditorColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
			GridView.SetSearchable(sourceEditorColumn, true);

			GridView.Columns.Add(sourceEditorColumn);

			XmlLanguage target = XmlLanguageManager.Shared[Editor.TargetLanguage ?? "ja"];
			DataGridViewCellStyle targetCellStyle = new DataGridViewCellStyle();
			targetCellStyle.WrapMode = DataGridViewTriState.True;
			targetCellStyle.Alignment = target.IsRightToLeft ? DataGridViewContentAlignment.MiddleRight : DataGridViewContentAlignment.MiddleLeft;
			DataGridViewTextBoxColumn targetEditorColumn = new DataGridViewTextBoxColumn();
			targetEditorColumn.DefaultCellStyle = targetCellStyle;
			targetEditorColumn.HeaderText = target.Language;
			targetEditorColumn.Name = "Target";
			targetEditorColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			targetEditorColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.NotSet;
			targetEditorColumn.ReadOnly = true;
			targetEditorColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
			GridView.SetSearchable(targetEditorColumn, true);
			GridView.Columns.Add(targetEditorColumn);

			DataGridViewCellStyle statusCellStyle = new DataGridViewCellStyle();
			statusCellStyle.WrapMode = DataGridViewTriState.True;
			DataGridViewTextBoxColumn statusEditorColumn = new DataGridViewTextBoxColumn();
			statusEditorColumn.DefaultCellStyle = statusCellStyle;
			statusEditorColumn.HeaderText = "Status";
			statusEditorColumn.Name = "Status";
			statusEditorColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			statusEditorColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.NotSet;
			statusEditorColumn.ReadOnly = true;
			statusEditorColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
			GridView.SetSearchable(statusEditorColumn, true);
			GridView.Columns.Add(statusEditorColumn);
			
			GridView.AddFillerColumn();
		}
		#endregion

		#region SpawnNewRow()
		/// <summary>
		/// Appends one row and sets SortOrder to the row count after the add, so values are
		/// 1-based: the third row spawned into an empty grid gets 3.
		/// </summary>
		public virtual DataGridViewRow SpawnNewRow()
		{
			int rowIndex = GridView.Rows.Add();
			DataGridViewRow row = GridView.Rows[rowIndex];
			
			// give it an id
			row.Cells["SortOrder"].Value = GridView.RowCount;
			return row;
		}
		#endregion

		#region OnCommand()
		/// <summary>
		/// Each recognised command is handled here, and its handler always returns true. Any other
		/// command is passed to the base pane.
		/// </summary>
		public override bool OnCommand(CommandContext cc)
		{
			if (cc.Command is EditAlignSwapCellsCommand)
				return OnEditAlignSwapCellsCommand(cc);
			else if (cc.Command is ToolsUploadStringsCommand)
				return OnToolsUploadStringsCommand(cc);
			else if (cc.Command is ToolsUploadAllStringsCommand)
				return OnToolsUploadAllStringsCommand(cc);
			else if (cc.Command is EditAlignShiftUpCommand)
				return OnEditAlignShiftUpCommand(cc);
			else if (cc.Command is EditAlignShiftDownCommand)
				return OnEditAlignShiftDownCommand(cc);
			else if (cc.Command is EditSplitSegmentCommand)
				return OnEditSplitSegmentCommand(cc);
			else if (cc.Command is EditJoinSegmentsCommand)
				return OnEditJoinSegmentsCommand(cc);
			else if (cc.Command is EditAddCellCommand)
				return OnEditAddCellCommand(cc);
			else if (cc.Command is EditRemoveCellCommand)
				return OnEditRemoveCellCommand(cc);

			return base.OnCommand(cc);
		}


		/// <summary>
		/// True only when every selected cell is in Source or Target and holds a null or empty
		/// string. A single non-empty cell, or a cell in another column, disables removal.
		/// </summary>
		private bool CanRemove
		{
			get
			{
				if (GridView.SelectedCells.Count == 0)
				{
					return false;
				}

				foreach(DataGridViewCell cell in GridView.SelectedCells)
				{
					if ((cell.OwningColumn.Name != "Source" && cell.OwningColumn.Name != "Target") ||
						!string.IsNullOrEmpty((string)cell.Value))
					{
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Needs exactly one selected Source or Target cell with at least two characters, so a
		/// one-character cell such as "a" cannot be split. An editor must also be open from a
		/// double-click to supply the caret position.
		/// </summary>
		private bool CanSplit
		{
			get
			{
				if (GridView.SelectedCells.Count != 1)
				{
					return false;
				}
				DataGridViewCell cell = GridView.SelectedCells[0];
				string colName = cell.OwningColumn.Name;
				if ((colName != "Source" && colName != "Target") || string.IsNullOrEmpty((string)cell.Value) || ((string)cell.Value).Length <= 1)
				{
					return false;
				}

				return GridView.EditingControl != null;
			}
		}

		/// <summary>
		/// Needs two or more selected cells in the same text column. For example, one Source cell
		/// plus one Target cell gives false, while two Source cells give true. The method returns
		/// true as soon as the second cell from one column is counted, so cells enumerated after
		/// that point are not checked. A cell outside Source and Target returns false only if it is
		/// reached before that point.
		/// </summary>
		private bool CanJoin
		{
			get
			{
				if (GridView.SelectedCells.Count <= 1)
				{
					return false;
				}

				int sourceCount = 0;
				int targetCount = 0;

				foreach(DataGridViewCell cell in GridView.SelectedCells)
				{
					switch(cell.OwningColumn.Name)
					{
						default:
							return false;
						case "Source":
							if (++sourceCount > 1)
							{
								return true;
							}
							break;
						case "Target":
							if (++targetCount > 1)
							{
								return true;
							}
							break;
					}
				}
				return false;
			}
		}


		/// <summary>
		/// Disabled when any cell of the first row is selected, because that row has nothing above
		/// it. Otherwise at least one selected cell must be in Source or Target. An empty grid
		/// never reaches CheckRow, because it has no selected cells.
		/// </summary>
		protected virtual bool CanShiftUp
		{
			get
			{
				if (GridView.SelectedCells.Count == 0 || !CheckRow(0))
				{
					return false;
				}

				bool canShift = false;

				foreach (DataGridViewCell cell in GridView.SelectedCells)
				{
					if (cell.OwningColumn.Name == "Source" || cell.OwningColumn.Name == "Target")
					{
						canShift = true;
						break;
					}
				}
				return canShift;
			}
		}

		

		/// <summary>
		/// The mirror of CanShiftUp: shifting down is disabled when any cell of the last row is
		/// selected.
		/// </summary>
		protected virtual bool CanShiftDown
		{
			get
			{
				if (GridView.SelectedCells.Count == 0 || !CheckRow(GridView.RowCount - 1))
				{
					return false;
				}

				bool canShift = false;

				foreach (DataGridViewCell cell in GridView.SelectedCells)
				{
					if (cell.OwningColumn.Name == "Source" || cell.OwningColumn.Name == "Target")
					{
						canShift = true;
						break;
					}
				}
				return canShift;
			}
		}

		/// <summary>
		/// Enabled only for exactly two selected cells in the same column; they may be in any rows.
		/// </summary>
		protected virtual bool CanSwap
		{
			get
			{
				return GridView.SelectedCells.Count == 2 && GridView.SelectedCells[0].ColumnIndex == GridView.SelectedCells[1].ColumnIndex;
			}
		}

		/// <summary>
		/// The receiving cell is the one directly below in the same column, or null when the
		/// selected cell is in the last row.
		/// </summary>
		private bool OnEditSplitSegmentCommand(CommandContext cc)
		{
			if (cc.InUpdate)
			{
				cc.Enabled = CanSplit;
				return true;
			}

			if (GridView.EditingControl == null)
			{
				UA.ReportWarning("Could not split without a location specified.");
				return true;
			}

			DataGridViewCell source = GridView.SelectedCells[0];
			DataGridViewCell target = source.RowIndex == source.DataGridView.RowCount - 1 ? null : GridView[source.ColumnIndex, source.RowIndex + 1];
			// The caret position is read before EndEdit, because after the edit ends the grid no
			// longer has an editing control to read it from.
			int splitPos = ((TextBox)(GridView.EditingControl)).SelectionStart;
			GridView.SelectedCells[0].ReadOnly = true;
			GridView.EndEdit();

			if (splitPos < 0)
			{
				UA.ReportWarning("Could not split without a location specified.");
				return true;
			}

			Operation operation = OperationOriginator.StartOperation(cc.OperationName);

			// When there is no row below, or the cell below already has text, a blank cell is
			// queued ahead of the split change so the split-off text goes into an empty cell.
			if (target == null || !string.IsNullOrEmpty(target.Value?.ToString()))
			{
				AddBlankAlignFileEditorChange addChange = new AddBlankAlignFileEditorChange(1, source.OwningRow);
				operation.AddChange(addChange);
			}
			SplitAlignFileEditorChange splitChange = new SplitAlignFileEditorChange(source, target, splitPos);
			operation.AddChange(splitChange);

			operation.Run();
			
			return true;
		}

		/// <summary>
		/// Always enabled. One blank cell is added at each row that has a selected cell, and all of
		/// these go into a single operation.
		/// </summary>
		private bool OnEditAddCellCommand(CommandContext cc)
		{
			if (cc.InUpdate)
			{
				cc.Enabled = true;
				return true;
			}

			Operation operation = OperationOriginator.StartOperation(cc.OperationName);

			foreach(DataGridViewRow row in GridView.SelectedCellRows)
			{
				AddBlankAlignFileEditorChange addChange = new AddBlankAlignFileEditorChange(1, row);
				operation.AddChange(addChange);
			}

			operation.Run();
			
			return true;
		}

		/// <summary>
		/// The whole selection is handed to one removal change; CanRemove has already checked that
		/// every selected cell is an empty Source or Target cell.
		/// </summary>
		private bool OnEditRemoveCellCommand(CommandContext cc)
		{
			if (cc.InUpdate)
			{
				cc.Enabled = CanRemove;
				return true;
			}

			Operation operation = OperationOriginator.StartOperation(cc.OperationName);

			RemoveBlankAlignFileEditorChange removeChange = 
				new RemoveBlankAlignFileEditorChange(GridView.SelectedCells);

			operation.AddChange(removeChange);
			
			operation.Run();
			
			return true;
		}

		/// <summary>
		/// The join and the removal of the cells it empties run as one operation. CellsToDelete is
		/// read from the join change before the operation runs.
		/// </summary>
		private bool OnEditJoinSegmentsCommand(CommandContext cc)
		{
			if (cc.InUpdate)
			{
				cc.Enabled = CanJoin;
				return true;
			}

			Operation operation = OperationOriginator.StartOperation(cc.OperationName);

			JoinAlignFileEditorChange joinChange = new JoinAlignFileEditorChange(GridView.SelectedCells);
			operation.AddChange(joinChange);

			Change removeChange = new RemoveBlankAlignFileEditorChange(joinChange.CellsToDelete);
			operation.AddChange(removeChange);
			
			operation.Run();
			
			return true;
		}

		protected virtual bool OnEditAlignSwapCellsCommand(CommandContext cc)
		{
			if (cc.InUpdate)
			{
				cc.Enabled = CanSwap;
				return true;
			}

			Operation operation = OperationOriginator.StartOperation(cc.OperationName);

			SwapAlignFileEditorChange swapChange = new SwapAlignFileEditorChange(GridView.SelectedCells[0], GridView.SelectedCells[1]);

			operation.AddChange(swapChange);
			
			operation.Run();
			
			return true;
		}

		/// <summary>
		/// The offset -1 moves the selected cells up one row. GetDisplayString turns cell values,
		/// including tokenized strings, into text for the change.
		/// </summary>
		protected virtual bool OnEditAlignShiftUpCommand(CommandContext cc)
		{
			if (cc.InUpdate)
			{
				cc.Enabled = CanShiftUp;
				return true;
			}

			Operation operation = OperationOriginator.StartOperation(cc.OperationName);

			ShiftAlignFileEditorChange shiftChange = new ShiftAlignFileEditorChange(GridView.SelectedCells, -1, new Displayer(GetDisplayString));

			operation.AddChange(shiftChange);
			
			operation.Run();
			
			return true;
		}

		protected virtual bool OnEditAlignShiftDownCommand(CommandContext cc)
		{
			if (cc.InUpdate)
			{
				cc.Enabled = CanShiftDown;
				return true;
			}

			Operation operation = OperationOriginator.StartOperation(cc.OperationName);

			ShiftAlignFileEditorChange shiftChange = new ShiftAlignFileEditorChange(GridView.SelectedCells, 1, new Displayer(GetDisplayString));

			operation.AddChange(shiftChange);
			
			operation.Run();
			
			return true;
		}


		/// <summary>
		/// Returns true when no cell in row p is selected; p must be a valid row index.
		/// </summary>
		private bool CheckRow(int p)
		{
			foreach( DataGridViewCell cell in GridView.Rows[p].Cells)
			{
				if (cell.Selected)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Enabled only when the project's TM controller exists and has at least one connection.
		/// Already-uploaded rows are counted across the whole grid, not just the selection, before
		/// asking for confirmation. Choosing Cancel still reports the command as handled.
		/// </summary>
		protected virtual bool OnToolsUploadStringsCommand(CommandContext cc)
		{
			if (cc.InUpdate)
			{
				cc.Enabled = Editor != null && Editor.Project.ProjectTMController != null && Editor.Project.ProjectTMController.TMConnections.Count > 0;
				return true;
			}

			int previouslyUploaded = 0;
			if (GridView.Columns["Status"] != null)
			{
				foreach (DataGridViewRow row in GridView.Rows)
				{
					string status = (row.Cells["Status"].Value as string);
					if (status == "Uploaded")
					{
						previouslyUploaded++;
					}
				}
			}
			if (previouslyUploaded > 0 &&
				!UA.ConfirmOKCancel("One or more strings have already been uploaded to a TM database. Uploading strings more than once may create TM duplicates. Do you want to continue?", "Previously Uploaded", MessageBoxIcon.Warning))
			{
				return true;
			}

			return UploadStrings(cc, RowsFromCells(GridView.SelectedCells));
		}

		/// <summary>
		/// Yields each distinct row once, in the order its first selected cell is enumerated; the
		/// dictionary serves only as a set. For example, cells in rows 4, 4 and 7 yield rows 4 and
		/// 7. Rows are produced lazily while the upload consumes them.
		/// </summary>
		private IEnumerable RowsFromCells(DataGridViewSelectedCellCollection cells)
		{
			Dictionary<DataGridViewRow, int> done = new Dictionary<DataGridViewRow, int>(cells.Count);
			foreach (DataGridViewCell cell in cells)
			{
				DataGridViewRow row = cell.DataGridView.Rows[cell.RowIndex];
				if (!done.ContainsKey(row))
				{
					yield return row;
					done.Add(row, 0);
				}
			}
		}

		/// <summary>
		/// Works the same as the selected-strings upload, except that every row in the grid is
		/// sent.
		/// </summary>
		protected virtual bool OnToolsUploadAllStringsCommand(CommandContext cc)
		{
			if (cc.InUpdate)
			{
				cc.Enabled = Editor != null && Editor.Project.ProjectTMController != null && Editor.Project.ProjectTMController.TMConnections.Count > 0;
				return true;
			}

			int previouslyUploaded = 0;
			if (GridView.Columns["Status"] != null)
			{
				foreach (DataGridViewRow row in GridView.Rows)
				{
					string status = (row.Cells["Status"].Value as string);
					if (status == "Uploaded")
					{
						previouslyUploaded++;
					}
				}
			}
			if (previouslyUploaded > 0 &&
				!UA.ConfirmOKCancel("One or more strings have already been uploaded to a TM database. Uploading strings more than once may create TM duplicates. Do you want to continue?", "Previously Uploaded", MessageBoxIcon.Warning))
			{
				return true;
			}

			return UploadStrings(cc, GridView.Rows);
		}

		void ReportLackingTranslationMemory()
		{
			UA.ConfirmOK("Lingo needs a Translation Memory to upload to." + Environment.NewLine + "Please choose or install one from the Translation menu.");
		}

		/// <summary>
		/// Source and target languages come from the editor's files. The overwrite mode is read
		/// from the registry and defaults to UpdateIfUnconfirmed. The file path and the project
		/// name are passed to the batch controller along with the rows.
		/// </summary>
		protected virtual bool UploadStrings(CommandContext cc, IEnumerable rows)
		{
			ITranslationMemoryController TMController = Editor.Project.ProjectTMController;
			string fromLang = Editor.SourceFile.Language;
			string toLang = Editor.TargetFile.Language;
			BatchUploadController uploadController = new BatchUploadController(fromLang, toLang, TMController, (OverwriteMode)Registry.Shared.GetEnumValue<OverwriteMode>("TM/OverwriteMode", OverwriteMode.UpdateIfUnconfirmed), Editor.CurrentUrl.ToFileSystemPath(), Editor.Project.BaseUrl.GetFileName(), null);
			uploadController.TranslationsToUpload = TranslationsToUpload(rows);
			uploadController.Upload();
			Operation op = OperationOriginator.StartOperation("Mark Uploaded");
			// Each result key is passed as the row index whose Status is set. Each mark runs as
			// its own operation through RunMarkOperation.
			foreach (KeyValuePair<int, IUploadInfo> item in uploadController.Results)
			{
				RunMarkOperation(item.Key, "Status", item.Value.Status);
			}
			op.Run();
			// After the status marks, the user sees the counts of new, updated, unchanged and
			// corrected segments.
			UA.Format("Uploaded {0} new segments, updated {1} segments.  Left {2} unchanged. {3} corrected from translation memory.",
				uploadController.NewCount.ToString(),
				uploadController.UpdatedCount.ToString(),
				uploadController.UnchangedCount.ToString(),
				uploadController.CorrectedCount.ToString());
			UA.ConfirmOK();
			return true;
		}

		/// <summary>
		/// Rows whose Source or Target tag is missing or empty are skipped. Each suggestion's
		/// context is the display text of the source in the row above and the row below, or "" at
		/// the grid edges or where that tag is missing.
		/// </summary>
		IEnumerable<ITranslationSuggestion> TranslationsToUpload(IEnumerable rows)
		{
			int index = 0;
			foreach (DataGridViewRow row in rows)
			{
				ITokenizedString sourceText = row.Cells["Source"].Tag as ITokenizedString;
				ITokenizedString resultText = row.Cells["Target"].Tag as ITokenizedString;
				if (sourceText == null || resultText == null || sourceText.IsEmpty || resultText.IsEmpty)
					continue;
				string preContext = (row.Index - 1 >= 0) ? ((mGridView.Rows[row.Index - 1].Cells["Source"].Tag as ITokenizedString)?.DisplayString ?? "") : "";
				string postContext = (row.Index + 1 < mGridView.Rows.Count) ? ((mGridView.Rows[row.Index + 1].Cells["Source"].Tag as ITokenizedString)?.DisplayString ?? "") : "";
				index++;
				// When the source and target tags do not match, both sides are sent as new
				// tokenized strings rebuilt from their display strings instead of the original
				// tokenized objects.
				if (!sourceText.MatchesTagsWith(resultText))
				{
					yield return new TranslationSuggestion(row.Index, new TokenizedString(sourceText.DisplayString), new TokenizedString(resultText.DisplayString), preContext, postContext, 0, "");
				}
				else
				{
					yield return new TranslationSuggestion(row.Index, sourceText, resultText, preContext, postContext, 0, "");
				}
			}
		}

		/// <summary>
		/// Sets one attribute of one row through a property path, as an undoable change. The
		/// operation is named from the column header when a column of that name exists; for
		/// "Status" that gives "Mark Status".
		/// </summary>
		private void RunMarkOperation(int row, string prop, object value)
		{
			DialogPropertyPath path = new DialogPropertyPath("row", row, "attribute", prop);
			string propertyName = prop;
			if (mGridView.Columns.Contains(prop))
			{
				propertyName = mGridView.Columns[prop].HeaderText;
			}
			Operation operation = OperationOriginator.StartOperation(string.Format("Mark {0}", propertyName));
			PropertyBag bag = new PropertyBag();
			bag[path] = value;
			PropertyChange pc = new PropertyChange(PropertyHolder, bag);
			operation.AddChange(pc);
			operation.TryRunWithUI();
		}

		/// <summary>
		/// Tokenized strings show their display string; any other value uses ToString.
		/// </summary>
		protected virtual string GetDisplayString(object obj)
		{
			if (obj is ITokenizedString)
			{
				return (obj as ITokenizedString).DisplayString;
			}
			return obj.ToString();
		}
		#endregion
	}

	#region supporting interface
	/// <summary>
	/// Exposes the source and target language codes, a way to add a given number of blank rows, and
	/// a RemoveBlankRows method that returns an int.
	/// </summary>
	public interface ISegmentManipulator
	{
		string SourceLanguage { get;}

		string TargetLanguage { get;}

		void AddBlankRows(int count);

		int RemoveBlankRows();
	}
	#endregion

	#region delegates
	/// <summary>
	/// For obtaining display strings from coupled and nested objects
	/// </summary>
	public delegate string Displayer(object obj);
	#endregion
}
