/*
 * Undoable changes to the align grid. AlignFileEditorChange holds the grid, a cache of cell
 * contents keyed by row and column address, and a display function, and it provides SetCell and
 * address helpers. ShiftAlignFileEditorChange records the selected cells when it is constructed.
 * Do moves them by Distance rows and Undo by the negated distance; each step swaps a moving cell's
 * content with the cell at its destination, and rows pushed past either end wrap around.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TELTATRO.CoreKit;
using TELTATRO.XmlKit;
using TELTATRO.AppKit;
using TELTATRO.LingoProjectKit;

namespace TELTATRO.AlignFileEditorKit {
	public class AlignFileEditorChange : Change {
		private CustomDataGridView mDataGridView;
		/// <summary>
		/// Content per address (Tag, else Value, else empty string), updated after every swap so
		/// that Undo puts back the same objects.
		/// </summary>
		private Dictionary<DataGridCell, Object> mCellData = new Dictionary<DataGridCell, object>();
		private Displayer mDisplayMethod;


		public ISegmentManipulator Manipulator {
			get { return Operation.Originator as ISegmentManipulator; }
		}

		protected CustomDataGridView GridView {
			get { return mDataGridView; }
			set { mDataGridView = value; }
		}

		protected Dictionary<DataGridCell, Object> CellData {
			get { return mCellData; }
			set { mCellData = value; }
		}

		protected Displayer DisplayMethod {
			get { return mDisplayMethod; }
			set { mDisplayMethod = value; }
		}


		public AlignFileEditorChange() {
			DisplayMethod = Value.GetStringValue;
		}

		/// <summary>
		/// Int columns get GetIntValue with the row number plus one as the fallback. Other columns
		/// show blank for null, None or New, and otherwise show the text from DisplayMethod. Tag
		/// always keeps the raw object.
		/// </summary>
		protected void SetCell(DataGridCell address, Object obj) {
			var cell = GridView[address.ColumnNumber, address.RowNumber];
			if (cell.OwningColumn.ValueType == typeof(int)) {
				cell.Value = Value.GetIntValue(obj, address.RowNumber + 1);
			}
			else {
				cell.Value = (obj == null || obj.Equals(UploadStatus.None) || obj.Equals(UploadStatus.New)) ? string.Empty : DisplayMethod(obj);
			}
			cell.Tag = obj;
		}

		protected IEnumerable<DataGridCell> ComputeAddresses(IEnumerable<DataGridViewCell> cells) {
			foreach (DataGridViewCell cell in cells) {
				yield return ComputeAddress(cell);
			}
		}

		/// <summary>
		/// A null cell maps to a default DataGridCell.
		/// </summary>
		protected DataGridCell ComputeAddress(DataGridViewCell cell) {
			if (cell == null)
				return new DataGridCell();
			return new DataGridCell(cell.RowIndex, cell.ColumnIndex);
		}

		protected List<DataGridCell> LowerNeighbors(DataGridCell cell) {
			return LowerNeighbors(cell, 0);
		}

		/// <summary>
		/// Lists addresses in the same column below the cell, leaving out the last skipCount rows.
		/// For example, with 6 rows, skipCount 1 and a cell in row 2, the result is rows 3 and 4.
		/// The result is empty when the cell is on the last counted row.
		/// </summary>
		protected List<DataGridCell> LowerNeighbors(DataGridCell cell, int skipCount) {
			List<DataGridCell> result = new List<DataGridCell>();
			int max = GridView.RowCount - skipCount;
			if (cell.RowNumber == max - 1) {
				return result;
			}
			for (int i = cell.RowNumber + 1; i < max; i++) {
				result.Add(new DataGridCell(i, cell.ColumnNumber));
			}
			return result;
		}

		protected List<DataGridCell> LowerNeighbors(IEnumerable<DataGridCell> cells) {
			List<DataGridCell> result = new List<DataGridCell>();
			foreach (DataGridCell cell in cells) {
				result.AddRange(LowerNeighbors(cell));
			}
			return result;
		}
	}

	public class ShiftAlignFileEditorChange : AlignFileEditorChange {
		private List<DataGridCell> mCellsToShift = new List<DataGridCell>();
		private int mDistance;

		protected List<DataGridCell> CellsToShift {
			get { return mCellsToShift; }
			set { mCellsToShift = value; }
		}

		protected int Distance {
			get { return mDistance; }
			set { mDistance = value; }
		}

		protected ShiftAlignFileEditorChange()
			: this(null, 0, Value.GetStringValue) {
		}

		/// <summary>
		/// The grid is taken from the first cell that has one, and each cell's content is stored in
		/// the cache before any shift runs.
		/// </summary>
		public ShiftAlignFileEditorChange(System.Collections.IEnumerable selection, int distance, Displayer dispy) {
			if (selection != null) {

				foreach (DataGridViewCell cell in selection) {
					if (GridView == null && cell.DataGridView != null) {
						GridView = (CustomDataGridView)cell.DataGridView;
					}
					DataGridCell address = ComputeAddress(cell);
					CellsToShift.Add(address);
					CellData[address] = cell.Tag ?? (cell.Value ?? string.Empty);
				}
			}
			mDistance = distance;
			DisplayMethod = dispy;
		}

		public override void Do() {
			DoShift(mDistance, true);
		}

		public override void Undo() {
			DoShift(-1 * mDistance, true);
		}

		/// <summary>
		/// Cells are sorted by row. For a positive distance the order is reversed, so the lowest
		/// cells move first.
		/// </summary>
		protected virtual void DoShift(int shiftDistance, bool reselect) {
			if (shiftDistance == 0 ||
				CellsToShift.Count == 0)
				return;

			CellsToShift.Sort((a, b) => a.RowNumber.CompareTo(b.RowNumber));
			int topRow = CellsToShift[0].RowNumber;

			if (shiftDistance > 0) {
				CellsToShift.Reverse();
			}

			// Maps a group name to the base row last processed for it, so a second selected cell
			// of the same group on that row is skipped once the group has moved together.
			Dictionary<string, int> groups = new Dictionary<string, int>(GridView.ColumnCount);
			for (int i = 0; i < CellsToShift.Count; i++) {
				DataGridCell baseAddress = CellsToShift[i];

				if (baseAddress.RowNumber >= GridView.RowCount) {
					throw new ApplicationException();
				}

				if (baseAddress.RowNumber < 0)
					continue;

				DataGridViewCell dcell = GridView[baseAddress.ColumnNumber, baseAddress.RowNumber];
				string baseGroup = GridView.GroupForCell(dcell);

				if (!string.IsNullOrEmpty(baseGroup)) {
					if (groups.ContainsKey(baseGroup) && groups[baseGroup] == baseAddress.RowNumber) {
						//skip
						continue;
					}
				}

				// Each cell moves together with every cell grouped with it.
				List<DataGridCell> cellsToShift = new List<DataGridCell>(ComputeAddresses(GridView.GroupedCellsForCell(dcell)));

				foreach (DataGridCell shiftAddress in cellsToShift) {
					int cols = shiftAddress.ColumnNumber;

					int shiftedRow = shiftAddress.RowNumber + shiftDistance;

					// Example with 10 rows and topRow 7: row 11 becomes 11 % 10 + 7 = 8. For an
					// upward move, row -2 becomes ((-2 % 10) + 10) % 10 = 8.
					if (shiftedRow >= GridView.RowCount) { //this is when the above cells get put below the grid, shift them to top
						shiftedRow = (shiftedRow % GridView.RowCount) + topRow;
					}
					else if (shiftedRow < 0) { //cells moved above the grid wrap around to the bottom
						shiftedRow = ((shiftedRow % GridView.RowCount) + GridView.RowCount) % GridView.RowCount;
					}

					DataGridCell deSelectedItemAddress = new DataGridCell(shiftedRow, cols);
					object selectedValue;
					if (CellData.ContainsKey(deSelectedItemAddress)) {
						selectedValue = CellData[deSelectedItemAddress];
					}
					else {
						selectedValue = GridView[cols, shiftedRow].Tag ?? (GridView[cols, shiftedRow].Value ?? string.Empty);
					}

					object movingItem;
					// The moving content comes from the cache. If it is not there, the content is
					// read from the grid and cached only when the cell belongs to a group;
					// otherwise it is empty.
					if (CellData.ContainsKey(shiftAddress)) {
						movingItem = CellData[shiftAddress];
					}
					else if (!string.IsNullOrEmpty(baseGroup)) {
						movingItem = CellData[shiftAddress] = GridView[shiftAddress.ColumnNumber, shiftAddress.RowNumber].Tag ?? (GridView[shiftAddress.ColumnNumber, shiftAddress.RowNumber].Value ?? string.Empty);
					}
					else {
						movingItem = string.Empty;
					}

					// The two SetCell calls swap the contents, and the cache is then updated to
					// match.
					SetCell(shiftAddress, selectedValue);
					SetCell(deSelectedItemAddress, movingItem);

					CellData[deSelectedItemAddress] = movingItem;
					CellData[shiftAddress] = selectedValue;

					// Tracks the cell's new address so that reselection and a later Undo start
					// from where it now is.
					int index = CellsToShift.IndexOf(shiftAddress);
					if (index > -1)
						CellsToShift[index] = deSelectedItemAddress;
				}

				groups[baseGroup] = dcell.RowIndex;
			}
			// Only addresses still inside the grid are reselected.
			GridView.ClearSelection();
			if (reselect) {
				foreach (DataGridCell addr in CellsToShift) {
					if (addr.RowNumber < GridView.RowCount && addr.ColumnNumber < GridView.ColumnCount) {
						var cel = GridView[addr.ColumnNumber, addr.RowNumber];
						cel.Selected = true;
					}
				}
			}
			GridView.Invalidate();
		}
	}
}
