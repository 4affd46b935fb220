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
        /// <summary>
        /// The grouped cells of each clicked cell, paired by index.
        /// </summary>
        private List<DataGridViewCell> mCells1, mCells2;

        /// <summary>
        /// Constructs a new simple cell swap editor change.
        /// </summary>
        public SwapAlignFileEditorChange(DataGridViewCell c1, DataGridViewCell c2)
        {
            CustomDataGridView grid = (CustomDataGridView)c1.DataGridView;
            // Both cells must be in the same CustomDataGridView. Do indexes mCells2 by mCells1's
            // count, so both groups need at least that many cells.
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

                // The cells trade contents, not rows: Mono's cell collection inserts where .NET replaces.
                object value = cell1.Value, tag = cell1.Tag;
                cell1.Value = cell2.Value;
                cell1.Tag = cell2.Tag;
                cell2.Value = value;
                cell2.Tag = tag;
            }

            grid.Invalidate();
        }

        /// <summary>
        /// Reverses work done by the Do() method.
        /// </summary>
        public override void Undo()
        {
            // A swap is its own inverse, so Undo repeats Do.
            this.Do();
        }
    }
}
