/*
 * Deletes selected blank cells by moving every cell below each one up a row, then lets Manipulator
 * remove the rows left blank. Undo adds that many rows back and moves the lower cells down again
 * in the opposite order. The move itself is done by the inherited LowerNeighbors and DoShift, with
 * the current contents recorded in CellData first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.AlignFileEditorKit;
using TELTATRO.CoreKit;


namespace TELTATRO.AlignFileEditorKit
{
    /// <summary>
    /// Removes blank cells (the complete row) and shifts all lower neighbors one 
    /// cell up to fill the gap.
    /// </summary>
    public class RemoveBlankAlignFileEditorChange : ShiftAlignFileEditorChange
    {
        private int mBlanks;
        private List<DataGridCell> mCellsToDelete = new List<DataGridCell>();

        /// <summary>
        /// Starts with no cells and no grid. A derived change must set GridView and fill
        /// CellsToDelete itself before Do or Undo is called.
        /// </summary>
        protected RemoveBlankAlignFileEditorChange()
            : this(new DataGridViewCell[0])
        {
        }

        public RemoveBlankAlignFileEditorChange(IEnumerable selectedBlanks)
        {
            foreach (DataGridViewCell cell in selectedBlanks)
            {
                if (this.GridView == null)
                    this.GridView = cell.DataGridView as CustomDataGridView;

                DataGridCell gridCell = this.ComputeAddress(cell);
                this.mCellsToDelete.Add(gridCell);
                this.CellData[gridCell] = cell.Tag ?? cell.Value ?? string.Empty;
            }
        }

        /// <summary>
        /// List of cells to delete.
        /// </summary>
        protected List<DataGridCell> CellsToDelete
        {
            get { return this.mCellsToDelete; }
            set { this.mCellsToDelete = value; }
        }

        /// <summary>
        /// Blank cell count.
        /// </summary>
        protected int BlankCount
        {
            get { return this.mBlanks; }
            set { this.mBlanks = value; }
        }

        /// <summary>
        /// Tells the editor change to do its work.
        /// </summary>
        public override void Do()
        {
            // Deleting the lowest cells first keeps the row numbers of cells still waiting valid.
            // For example, with blanks at rows 3 and 7, shifting up below row 3 first would move
            // the second blank to row 6, but handling row 7 first leaves row 3 unchanged.
            this.mCellsToDelete.Sort(new Comparison<DataGridCell>(delegate(DataGridCell a, DataGridCell b)
            {
                return b.RowNumber.CompareTo(a.RowNumber);
            }));

            foreach (DataGridCell cell in this.CellsToDelete)
            {
                this.CellsToShift = this.LowerNeighbors(cell);

                foreach (DataGridCell gridCell in this.CellsToShift)
                {
                    DataGridViewCell lowerneighborcell = this.GridView[gridCell.ColumnNumber, gridCell.RowNumber];

                    // Contents are read again for each deleted cell, because earlier shifts have
                    // already moved them.
                    this.CellData[gridCell] = lowerneighborcell.Tag ?? lowerneighborcell.Value ?? string.Empty;
                }

                this.DoShift(-1, false);
            }

            // The number of rows removed is kept so Undo can add back the same count.
            this.BlankCount = this.Manipulator.RemoveBlankRows();
        }

        /// <summary>
        /// Reverses work done by the Do() method.
        /// </summary>
        public override void Undo()
        {
            this.Manipulator.AddBlankRows(this.BlankCount);

            // Do left the list sorted from the lowest row up, so reversing it puts back the top
            // gaps first. Each later, lower gap then sits at its original row number again.
            this.mCellsToDelete.Reverse();
            foreach (DataGridCell cell in this.CellsToDelete)
            {
                this.CellData[cell] = this.GridView[cell.ColumnNumber, cell.RowNumber].Tag ??
                    this.GridView[cell.ColumnNumber, cell.RowNumber].Value ?? string.Empty;
                
                this.CellsToShift = this.LowerNeighbors(cell, 1);
                // The deleted cell's own position is shifted too, so its current content moves
                // down and a gap reopens where it was.
                this.CellsToShift.Add(cell);

                if (this.CellsToShift != null && this.CellsToShift.Count > 0)
                {
                    foreach (DataGridCell gcell in this.CellsToShift)
                    {
                        DataGridViewCell lowercell = this.GridView[gcell.ColumnNumber, gcell.RowNumber];
                        
                        this.CellData[gcell] = lowercell.Tag ?? lowercell.Value ?? string.Empty;
                    }

                    this.DoShift(1, false);
                }
            }
        }
    }
}
