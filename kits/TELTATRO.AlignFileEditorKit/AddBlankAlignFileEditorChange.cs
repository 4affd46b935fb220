using System;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.TextUtilitiesKit.Features.Localization;
using System.Drawing.Design;
using TELTATRO.TextUtilitiesKit;

namespace TELTATRO.AlignFileEditorKit
{
    /// <summary>
    /// Inserts one or more blank rows at a given position, shifting lower neighbors
    /// down to the bottom of the source list.
    /// </summary>
    public class AddBlankAlignFileEditorChange : RemoveBlankAlignFileEditorChange
    {
        private int mReferenceRow;

        /// <summary>
        /// Constructs a new editor change and initializes critical variables.
        /// </summary>
        /// <param name="count">Number of blank rows to insert.</param>
        /// <param name="refrow">Reference row on which the new blank rows are added.</param>
        public AddBlankAlignFileEditorChange(int count, DataGridViewRow refrow)
        {
            this.GridView = refrow.DataGridView as CustomDataGridView;
            this.BlankCount = count;
            this.ReferenceRow = refrow.Index;
        }

        /// <summary>
        /// Reference row where new rows will be inserted above
        /// </summary>
        protected int ReferenceRow
        {
            get { return this.mReferenceRow; }
            set { this.mReferenceRow = value; }
        }

        /// <summary>
        /// Tells the editor change to do its work. Simply put a quantity of blank rows
        /// into source list, starting from reference row.
        /// </summary>
        public override void Do()
        {
            // The blank rows are added before any cell values are read, so the snapshots below
            // come from the grid after the insertion.
            this.Manipulator.AddBlankRows(this.BlankCount);

            // For do/Undo
            this.CellsToDelete.Clear();

            for (int cur = 0; cur < this.GridView.ColumnCount; cur++)
            {
                // The SortOrder column is skipped; its cells are neither recorded nor shifted.
                if (cur != this.GridView.Columns["SortOrder"].Index)
                {
                    DataGridCell refcell = new DataGridCell(this.ReferenceRow, cur);

                    // Tag takes precedence over Value, and an empty string is stored when both are
                    // null, so CellData never holds null for a recorded cell.
                    this.CellData[refcell] = this.GridView[cur, this.ReferenceRow].Tag ??
                        this.GridView[cur, this.ReferenceRow].Value ?? string.Empty;

                    this.CellsToShift = this.LowerNeighbors(refcell, 1);

                    // When the reference cell has no lower neighbors in this column, nothing is
                    // recorded for deletion and no shift happens.
                    if (this.CellsToShift != null && this.CellsToShift.Count > 0)
                    {
                        // Keep track of first row after last non-shifting row.
                        this.CellsToDelete.Add(this.CellsToShift[0]);

                        foreach (DataGridCell cell in this.CellsToShift)
                        {
                            DataGridViewCell refneighborcell = this.GridView[cell.ColumnNumber, cell.RowNumber];
                            this.CellData[cell] = refneighborcell.Tag ?? refneighborcell.Value ?? string.Empty;
                        }

                        this.DoShift(1, false);
                    }
                }
            }
        }

        /// <summary>
        /// Reverses work done by the Do method. Simply deletes the inserted rows.
        /// </summary>
        public override void Undo()
        {
            // The base class removes blank rows, so running its Do reverses this insertion using
            // the CellsToDelete and CellData recorded above.
            base.Do();
        }
    }
}
