using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using TELTATRO.CoreKit;

namespace TELTATRO.AppKit {
	/// <summary>
	/// A data grid view that answers the clipboard commands, numbers its rows, shows a note when empty,
	/// groups columns (cells of a group move together), and stores its column layout in the registry.
	/// </summary>
	public class CustomDataGridView : DataGridView, IResponder {
		/// <summary>Above 0 while rows are loaded.</summary>
		protected int mInLoad;

		/// <summary>
		/// Maps a column to its group name. A column is in at most one group, the last one given to
		/// AddColumnToGroup.
		/// </summary>
		readonly Dictionary<DataGridViewColumn, string> mGroups = new Dictionary<DataGridViewColumn, string>();
		readonly HashSet<DataGridViewColumn> mSearchable = new HashSet<DataGridViewColumn>();
		string mEmptyNote;

		/// <summary>A grid with the standard settings.</summary>
		public CustomDataGridView() {
			AutoPatchHeaderCellsWithNonBreakingSpaces = true;
			AutoSaveSettings = true;
			AutoSelectOnRightClick = true;
			BorderColor = Color.DarkGray;
			HandleClipboardCommands = true;
			SaveColumnOrder = true;
			SaveUniqueColumnOrder = true;
			SyncXmlChild = "Node";
			SyncXmlRoot = "Root";
			// With the far alignment below, row numbers end this many pixels left of the header's
			// right edge.
			RowIndexFormatRightMargin = 5;
			RowIndexFormat = new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center, Trimming = StringTrimming.Character };
		}

		#region Settings (mostly set by the designer)

		/// <summary>Whether a click in a check box cell commits the value at once.</summary>
		public bool AutoCommitCheckBoxes { get; set; }

		/// <summary>Whether the spaces of added column headers become non-breaking spaces.</summary>
		public bool AutoPatchHeaderCellsWithNonBreakingSpaces { get; set; }

		/// <summary>Whether the owner stores the column layout when it stores its settings.</summary>
		public bool AutoSaveSettings { get; set; }

		/// <summary>Whether a right click selects the cell under the mouse.</summary>
		public bool AutoSelectOnRightClick { get; set; }

		/// <summary>The color of the frame drawn around the grid when it has no 3D border.</summary>
		public Color BorderColor { get; set; }

		/// <summary>Whether the row headers show the row numbers.</summary>
		public bool DisplayRowIndeces { get; set; }

		/// <summary>How the row numbers are drawn.</summary>
		public StringFormat RowIndexFormat { get; set; }

		/// <summary>The space right of the row numbers.</summary>
		public int RowIndexFormatRightMargin { get; set; }

		/// <summary>Whether the grid answers cut, copy, paste and delete.</summary>
		public bool HandleClipboardCommands { get; set; }

		/// <summary>Whether the Delete command removes the rows of the selected cells.</summary>
		public bool RemoveRowsOnDelete { get; set; }

		/// <summary>Whether the Delete command removes the selected rows.</summary>
		public bool RemoveSelectedRowsOnDelete { get; set; }

		/// <summary>Whether <see cref="SaveSettings"/> stores the column order.</summary>
		public bool SaveColumnOrder { get; set; }

		/// <summary>Whether the column order is stored under the grid's own name.</summary>
		public bool SaveUniqueColumnOrder { get; set; }

		/// <summary>Whether a right click on the column headers offers to show or hide columns.</summary>
		public bool ShowColumnHeaderContextMenu { get; set; }

		/// <summary>Whether the text of the grid can be searched.</summary>
		public bool SupportsFind { get; set; }

		/// <summary>Whether the text of the grid can be replaced.</summary>
		public bool SupportsReplace { get; set; }

		/// <summary>Whether changing the check box of a selected row changes those of every selected row.</summary>
		public bool UpdateSelectedCheckBoxesInBulk { get; set; }

		/// <summary>Whether the rows mirror XML elements.</summary>
		public bool SyncXml { get; set; }

		/// <summary>The name of the XML element of a row.</summary>
		public string SyncXmlChild { get; set; }

		/// <summary>The name of the XML element holding the rows.</summary>
		public string SyncXmlRoot { get; set; }

		/// <summary>Whether row values are read from child elements instead of attributes.</summary>
		public bool SyncXmlFromChildValues { get; set; }

		/// <summary>The column whose values make up the grid's list value, or null.</summary>
		public DataGridViewColumn ListValueColumn { get; set; }

		/// <summary>Above 0 while values are loaded into the grid.</summary>
		public int InLoadValue { get; set; }

		/// <summary>Whether the grid is being set up.</summary>
		public bool WithinInit { get; set; }

		/// <summary>Where a find in the grid started, or null.</summary>
		public object FindAndReplaceStartSelection { get; set; }

		#endregion
		#region Columns

		/// <summary>Adds a text column.</summary>
		public DataGridViewTextBoxColumn AddStandardTextColumn(string name, string header, bool readOnly = false) {
			DataGridViewTextBoxColumn c = new DataGridViewTextBoxColumn();
			c.Name = name;
			c.HeaderText = header;
			c.ReadOnly = readOnly;
			c.SortMode = DataGridViewColumnSortMode.Automatic;
			Columns.Add(c);
			return c;
		}

		/// <summary>Adds a right-aligned integer column.</summary>
		public DataGridViewTextBoxColumn AddStandardIntColumn(string name, string header, bool readOnly = true) {
			DataGridViewTextBoxColumn c = AddStandardTextColumn(name, header, readOnly);
			c.ValueType = typeof(int);
			c.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			return c;
		}

		/// <summary>Adds a combo box column, its items sorted when sorted.</summary>
		public DataGridViewComboBoxColumn AddStandardComboBoxColumn(string name, string header, bool readOnly, bool sorted) {
			DataGridViewComboBoxColumn c = new DataGridViewComboBoxColumn();
			c.Name = name;
			c.HeaderText = header;
			c.ReadOnly = readOnly;
			c.Sorted = sorted;
			c.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
			Columns.Add(c);
			return c;
		}

		/// <summary>Adds an empty last column that takes the free width.</summary>
		public DataGridViewTextBoxColumn AddFillerColumn() {
			DataGridViewTextBoxColumn c = new DataGridViewTextBoxColumn();
			c.Name = "_Filler";
			c.HeaderText = "";
			c.ReadOnly = true;
			c.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			c.SortMode = DataGridViewColumnSortMode.NotSortable;
			Columns.Add(c);
			return c;
		}

		/// <summary>Makes the text of column searchable (by a find in the grid) or not.</summary>
		public void SetSearchable(DataGridViewColumn column, bool searchable) {
			if (searchable)
				mSearchable.Add(column);
			else
				mSearchable.Remove(column);
		}

		/// <summary>Puts column into the group named group: the cells of a group in one row move together.</summary>
		public void AddColumnToGroup(DataGridViewColumn column, string group) {
			mGroups[column] = group;
		}

		/// <summary>The group of cell's column, or an empty string.</summary>
		public string GroupForCell(DataGridViewCell cell) {
			string group;
			return mGroups.TryGetValue(cell.OwningColumn, out group) ? group : string.Empty;
		}

		/// <summary>The cells of cell's row in the group of cell's column (just cell when it has no group), in column order.</summary>
		public IEnumerable<DataGridViewCell> GroupedCellsForCell(DataGridViewCell cell) {
			string group = GroupForCell(cell);
			if (group.Length == 0)
				return new[] { cell };
			// Evaluated lazily against the row's cells in column index order, not display order.
			return cell.OwningRow.Cells.Cast<DataGridViewCell>().Where(c => GroupForCell(c) == group);
		}

		/// <summary>The rows of the selected cells, each once.</summary>
		public IEnumerable<DataGridViewRow> SelectedCellRows {
			// Distinct because several selected cells can share a row; ordered top to bottom.
			get { return SelectedCells.Cast<DataGridViewCell>().Select(c => c.OwningRow).Distinct().OrderBy(r => r.Index); }
		}

		/// <summary>Removes the selected rows (or the rows of the selected cells).</summary>
		public void RemoveSelectedRows() {
			// Whole selected rows win; otherwise the rows of the selected cells are used. They are
			// copied to a list because removing rows changes the selection. The new row for adding
			// can't be removed and is skipped.
			List<DataGridViewRow> rows = SelectedRows.Count > 0 ? SelectedRows.Cast<DataGridViewRow>().ToList() : SelectedCellRows.ToList();
			foreach (DataGridViewRow r in rows)
				if (!r.IsNewRow)
					Rows.Remove(r);
		}

		/// <summary>Patches the header of a new column.</summary>
		protected override void OnColumnAdded(DataGridViewColumnEventArgs e) {
			base.OnColumnAdded(e);
			// Non-breaking spaces keep a header such as "File name" from wrapping at its spaces.
			if (AutoPatchHeaderCellsWithNonBreakingSpaces && e.Column.HeaderText != null)
				e.Column.HeaderText = e.Column.HeaderText.Replace(' ', '\u00a0');
		}

		#endregion
		#region Settings in the registry

		/// <summary>Stores the width, visibility and order of the columns below key of r.</summary>
		public void SaveSettings(Registry r, string key) {
			// Keys look like "Find/grid/Path/Width" for key "Find", grid name "grid" and column
			// "Path". Without a unique order or a name they look like "Find/Path/Width", and that
			// choice moves width and visibility too, not just order. Fill columns are skipped
			// since their width follows the grid.
			string prefix = ColumnKey(key);
			foreach (DataGridViewColumn c in Columns) {
				if (c.AutoSizeMode == DataGridViewAutoSizeColumnMode.Fill)
					continue;
				r.Set(prefix + c.Name + "/Width", c.Width);
				r.Set(prefix + c.Name + "/Visible", c.Visible);
				if (SaveColumnOrder)
					r.Set(prefix + c.Name + "/Index", c.DisplayIndex);
			}
		}

		/// <summary>Restores what <see cref="SaveSettings"/> stored.</summary>
		public void LoadSettings(Registry r, string key) {
			string prefix = ColumnKey(key);
			foreach (DataGridViewColumn c in Columns.Cast<DataGridViewColumn>().ToList()) {
				if (c.AutoSizeMode == DataGridViewAutoSizeColumnMode.Fill)
					continue;
				// Missing values keep the current layout: width 0 and index -1 change nothing, and
				// an index beyond the current columns is ignored. Display indexes are applied one
				// column at a time, and each assignment shifts the others.
				int width = r.GetInt(prefix + c.Name + "/Width", 0);
				if (width > 0)
					c.Width = width;
				c.Visible = r.GetBool(prefix + c.Name + "/Visible", c.Visible);
				int index = r.GetInt(prefix + c.Name + "/Index", -1);
				if (SaveColumnOrder && index >= 0 && index < Columns.Count)
					c.DisplayIndex = index;
			}
		}

		string ColumnKey(string key) {
			return key + "/" + (SaveUniqueColumnOrder && !string.IsNullOrEmpty(Name) ? Name + "/" : "");
		}

		#endregion
		#region Empty note and painting

		/// <summary>Shows text in the grid while it has no rows.</summary>
		public void SetEmptyNote(string text) {
			mEmptyNote = text;
			Invalidate();
		}

		/// <summary>Removes the note of <see cref="SetEmptyNote"/>.</summary>
		public void ResetEmptyNote() {
			if (mEmptyNote == null)
				return;
			mEmptyNote = null;
			Invalidate();
		}

		/// <summary>Draws the empty note and the frame.</summary>
		protected override void OnPaint(PaintEventArgs e) {
			// a default cell style set without a font or colours takes the grid's, as on .NET (not on Mono, which draws no text then)
			DataGridViewCellStyle style = DefaultCellStyle;
			if (style.Font == null)
				style.Font = Font;
			if (style.ForeColor.IsEmpty)
				style.ForeColor = ForeColor;
			if (style.BackColor.IsEmpty)
				style.BackColor = SystemColors.Window;
			if (style.SelectionForeColor.IsEmpty)
				style.SelectionForeColor = SystemColors.HighlightText;
			if (style.SelectionBackColor.IsEmpty)
				style.SelectionBackColor = SystemColors.Highlight;
			// The note draws after the grid so it appears over the empty background.
			base.OnPaint(e);
			// The lone new row for adding counts as empty.
			if (mEmptyNote != null && (Rows.Count == 0 || (Rows.Count == 1 && Rows[0].IsNewRow))) {
				Rectangle r = DisplayRectangle;
				// The note starts below the column headers.
				r.Y += ColumnHeadersVisible ? ColumnHeadersHeight : 0;
				TextRenderer.DrawText(e.Graphics, mEmptyNote, Font, r, SystemColors.GrayText,
					TextFormatFlags.HorizontalCenter | TextFormatFlags.Top | TextFormatFlags.WordBreak);
			}
			// Drawn last, inset one pixel so the right and bottom lines fall inside the control.
			if (BorderStyle == BorderStyle.FixedSingle)
				using (Pen p = new Pen(BorderColor))
					e.Graphics.DrawRectangle(p, 0, 0, Width - 1, Height - 1);
		}

		/// <summary>Draws the row number into the row header.</summary>
		protected override void OnRowPostPaint(DataGridViewRowPostPaintEventArgs e) {
			base.OnRowPostPaint(e);
			if (!DisplayRowIndeces || !RowHeadersVisible)
				return;
			// Row numbers are one-based: row index 0 shows "1".
			Rectangle r = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, RowHeadersWidth - RowIndexFormatRightMargin, e.RowBounds.Height);
			using (Brush b = new SolidBrush(RowHeadersDefaultCellStyle.ForeColor))
				e.Graphics.DrawString((e.RowIndex + 1).ToString(CultureInfo.CurrentCulture), Font, b, r, RowIndexFormat);
		}

		#endregion
		#region Mouse and check boxes

		/// <summary>Selects the cell under a right click; offers the columns on a right click of the headers.</summary>
		protected override void OnCellMouseDown(DataGridViewCellMouseEventArgs e) {
			base.OnCellMouseDown(e);
			if (e.Button != MouseButtons.Right)
				return;
			// RowIndex is below 0 for the header row. A new menu is built on each click, and fill
			// columns aren't offered.
			if (e.RowIndex < 0 && ShowColumnHeaderContextMenu) {
				ContextMenuStrip menu = new ContextMenuStrip();
				foreach (DataGridViewColumn c in Columns.Cast<DataGridViewColumn>().Where(c => c.AutoSizeMode != DataGridViewAutoSizeColumnMode.Fill)) {
					DataGridViewColumn column = c;
					ToolStripMenuItem item = new ToolStripMenuItem(c.HeaderText) { Checked = c.Visible };
					item.Click += delegate { column.Visible = !column.Visible; };
					menu.Items.Add(item);
				}
				// Disposal is posted so it runs after the Closed event has finished, not inside
				// it.
				menu.Closed += delegate { BeginInvoke(new MethodInvoker(menu.Dispose)); };
				menu.Show(this, PointToClient(MousePosition));
				return;
			}
			// A right click on an already selected cell keeps a multiple selection intact.
			if (AutoSelectOnRightClick && e.RowIndex >= 0 && e.ColumnIndex >= 0 && !this[e.ColumnIndex, e.RowIndex].Selected) {
				ClearSelection();
				CurrentCell = this[e.ColumnIndex, e.RowIndex];
			}
		}

		/// <summary>Commits a check box at once when <see cref="AutoCommitCheckBoxes"/> is set.</summary>
		protected override void OnCurrentCellDirtyStateChanged(EventArgs e) {
			base.OnCurrentCellDirtyStateChanged(e);
			// Otherwise a check box edit stays uncommitted until the cell is left, and
			// CellValueChanged would come late.
			if (AutoCommitCheckBoxes && IsCurrentCellDirty && CurrentCell is DataGridViewCheckBoxCell)
				CommitEdit(DataGridViewDataErrorContexts.Commit);
		}

		/// <summary>Edits the current cell; a cell made writable in a read-only column can be edited, as on .NET (Mono refuses it).</summary>
		public override bool BeginEdit(bool selectAll) {
			DataGridViewColumn column = CurrentCell == null || CurrentCell.ReadOnly ? null : CurrentCell.OwningColumn;
			if (column == null || !column.ReadOnly)
				return base.BeginEdit(selectAll);
			// The column is writable only for the base call, and read-only again afterwards even
			// if BeginEdit throws.
			column.ReadOnly = false;
			try {
				return base.BeginEdit(selectAll);
			} finally {
				column.ReadOnly = true;
			}
		}

		/// <summary>Gives every selected row the new check box value when <see cref="UpdateSelectedCheckBoxesInBulk"/> is set.</summary>
		protected override void OnCellValueChanged(DataGridViewCellEventArgs e) {
			base.OnCellValueChanged(e);
			// mInLoad also guards the loop below: setting other rows' values raises this method
			// again, and the counter stops that from spreading further.
			if (!UpdateSelectedCheckBoxesInBulk || mInLoad > 0 || e.RowIndex < 0 || e.ColumnIndex < 0)
				return;
			DataGridViewCell cell = this[e.ColumnIndex, e.RowIndex];
			// Only a change in a selected row spreads, and only to the other selected rows.
			if (!(cell is DataGridViewCheckBoxCell) || !cell.OwningRow.Selected)
				return;
			mInLoad++;
			try {
				foreach (DataGridViewRow r in SelectedRows)
					if (r.Index != e.RowIndex)
						r.Cells[e.ColumnIndex].Value = cell.Value;
			} finally {
				mInLoad--;
			}
		}

		#endregion
		#region Commands (IResponder)

		/// <summary>Answers cut, copy, paste and delete.</summary>
		public virtual bool OnCommand(CommandContext cc) {
			if (cc.Command is EditCutCommand)
				return OnEditCutCommand(cc);
			if (cc.Command is EditCopyCommand)
				return OnEditCopyCommand(cc);
			if (cc.Command is EditPasteCommand)
				return OnEditPasteCommand(cc);
			if (cc.Command is EditDeleteCommand)
				return OnEditDeleteCommand(cc);
			return false;
		}

		/// <summary>The grid itself.</summary>
		public IResponder GetFirstResponder() {
			return this;
		}

		/// <summary>The responder holding the grid.</summary>
		public IResponder GetNextResponder() {
			// The chain ends at a grid with no parent.
			return Parent == null ? null : CommandRouter.FindResponder(Parent);
		}

		/// <summary>Copies the selected cells, then empties them.</summary>
		protected virtual bool OnEditCutCommand(CommandContext cc) {
			if (!HandleClipboardCommands)
				return false;
			if (cc.InUpdate) {
				// Cut needs a writable grid and at least one writable selected cell. Read-only
				// cells are still copied but keep their values.
				cc.Enabled = !ReadOnly && SelectedCells.Cast<DataGridViewCell>().Any(c => !c.ReadOnly);
				return true;
			}
			CopySelection();
			ClearSelectedCells();
			return true;
		}

		/// <summary>Copies the selected cells as tab-separated text.</summary>
		protected virtual bool OnEditCopyCommand(CommandContext cc) {
			if (!HandleClipboardCommands)
				return false;
			if (cc.InUpdate) {
				cc.Enabled = SelectedCells.Count > 0;
				return true;
			}
			CopySelection();
			return true;
		}

		/// <summary>Pastes tab-separated text from the current cell on.</summary>
		protected virtual bool OnEditPasteCommand(CommandContext cc) {
			if (!HandleClipboardCommands)
				return false;
			if (cc.InUpdate) {
				cc.Enabled = !ReadOnly && CurrentCell != null && Clipboard.ContainsText();
				return true;
			}
			// Line breaks are normalized and trailing ones dropped, so "a\tb\r\nc\td\r\n" pastes
			// two rows of two cells. Text that is only line breaks still gives one empty line,
			// which is written into the current cell.
			string[] lines = Clipboard.GetText().Replace("\r\n", "\n").TrimEnd('\n').Split('\n');
			int row = CurrentCell.RowIndex;
			// Fills right and down from the current cell and stops at the last row and column
			// without adding any. Read-only cells are skipped but still use up their column.
			foreach (string line in lines) {
				if (row >= Rows.Count)
					break;
				int col = CurrentCell.ColumnIndex;
				foreach (string value in line.Split('\t')) {
					if (col >= Columns.Count)
						break;
					DataGridViewCell cell = this[col++, row];
					if (!cell.ReadOnly)
						cell.Value = value;
				}
				row++;
			}
			return true;
		}

		/// <summary>Removes the selected rows, or empties the selected cells.</summary>
		protected virtual bool OnEditDeleteCommand(CommandContext cc) {
			if (!HandleClipboardCommands)
				return false;
			bool rows = RemoveSelectedRowsOnDelete || RemoveRowsOnDelete;
			if (cc.InUpdate) {
				// Removing rows also needs AllowUserToDeleteRows; clearing cells needs a writable
				// selected cell.
				cc.Enabled = !ReadOnly && (rows ? AllowUserToDeleteRows && SelectedCells.Count > 0 : SelectedCells.Cast<DataGridViewCell>().Any(c => !c.ReadOnly));
				return true;
			}
			if (rows)
				RemoveSelectedRows();
			else
				ClearSelectedCells();
			return true;
		}

		void CopySelection() {
			DataObject data = GetClipboardContent();
			// GetClipboardContent gives null when there is nothing to copy, which leaves the
			// clipboard as it was. Passing true keeps the data after the application exits.
			if (data != null)
				Clipboard.SetDataObject(data, true);
		}

		void ClearSelectedCells() {
			foreach (DataGridViewCell c in SelectedCells)
				if (!c.ReadOnly)
					c.Value = null;
		}

		#endregion
	}
}
