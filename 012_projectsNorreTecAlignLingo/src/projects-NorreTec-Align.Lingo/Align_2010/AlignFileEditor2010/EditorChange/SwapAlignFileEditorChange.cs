using System.Collections.Generic;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.TextUtilitiesKit.Features.Localization;

namespace TELTATRO.AlignFileEditorKit
{
    /// <summary>
    /// Swaps two data grid cells (view cells).
    /// </summary>
    public class SwapAlignFileEditorChange : AlignFileEditorChange
    {
        private List<DataGridViewCell> mCells1, mCells2;

        /// <summary>
        /// Constructs a new simple cell swap editor change.
        /// </summary>
        public SwapAlignFileEditorChange(DataGridViewCell c1, DataGridViewCell c2)
        {
            CustomDataGridView grid = (CustomDataGridView)c1.DataGridView;
            this.mCells1 = new List<DataGridViewCell>(grid.GroupedCellsForCell(c1));
            this.mCells2 = new List<DataGridViewCell>(grid.GroupedCellsForCell(c2));
        }

        /// <summary>
        /// Tells the editor change to do its work.
        /// </summary>
        public override void Do()
        {
            // All cells are in the same grid
            DataGridView grid = this.mCells1[0].DataGridView;

            for (int i = 0; i < this.mCells1.Count; i++)
            {
                DataGridViewCell cell1 = this.mCells1[i];
                DataGridViewCell cell2 = this.mCells2[i];

                int columnindex = cell1.ColumnIndex;
                DataGridViewTextBoxCell tempcell = new DataGridViewTextBoxCell();
                DataGridViewRow currentowner1 = cell1.OwningRow;
                DataGridViewRow currentowner2 = cell2.OwningRow;


                currentowner1.Cells[columnindex] = tempcell;
                currentowner2.Cells[columnindex] = cell1;
                currentowner1.Cells[columnindex] = cell2;
            }

            grid.Invalidate();
        }

        /// <summary>
        /// Reverses work done by the Do() method.
        /// </summary>
        public override void Undo()
        {
            this.Do();
        }
    }
}
