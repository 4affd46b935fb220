/*
 * Shows per-category segment and word counts in a grid that fills its parent, with wrapping cell
 * text and three sortable-by-code columns plus a filler column. The constructor builds the columns
 * and then hands the grid back to the owning dialog to fill it. A private helper totals word count
 * times cost over the rows and writes the sum into row 8.
 */
using System;
using System.Windows.Forms;

using TELTATRO.AppKit;
using TELTATRO.LingoProjectKit;

namespace TELTATRO.LingoControlsKit
{
    public class BundleStatisticsDataGridView : CustomDataGridView
    {
        protected NewBundleStatisticsDialog OwnerDialog { get; set; }

        public BundleStatisticsDataGridView(NewBundleStatisticsDialog owner)
        {
            // Must be set before Init runs, because Init calls back into OwnerDialog.LoadData with
            // this grid.
            OwnerDialog = owner;
            Init();
        }

        private void Init()
        {
            Dock = DockStyle.Fill;
            Visible = true;

            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToOrderColumns = true;
            AllowUserToResizeColumns = true;
            AllowUserToResizeRows = true;

            // Wrapping lets long category text grow a row's height instead of being clipped, and
            // row resizing is allowed above.
            DataGridViewCellStyle tt = new DataGridViewCellStyle();
            tt.WrapMode = DataGridViewTriState.True;
            DefaultCellStyle = tt;
            LoadColumns();

            // Runs after LoadColumns so the dialog can address cells by the column names created
            // there.
            OwnerDialog.LoadData(this);
        }

        private void LoadColumns()
        {
            DataGridViewTextBoxColumn ccc = AddStandardTextColumn("Category", "Category", true);
            // Programmatic mode means a header click does not sort on its own; any sorting has to
            // be done in code.
            ccc.SortMode = DataGridViewColumnSortMode.Programmatic;
            DataGridViewTextBoxColumn asfwt = AddStandardIntColumn("Segments", "# Segments", true);
            asfwt.SortMode = DataGridViewColumnSortMode.Programmatic;
            DataGridViewTextBoxColumn siteType = AddStandardIntColumn("Words", "# Words", true);
            siteType.SortMode = DataGridViewColumnSortMode.Programmatic;
            AddFillerColumn();
        }

        private decimal UpdateEstimates()
        {
            decimal estimate = 0.0M;
            foreach (DataGridViewRow r in Rows)
            {
                // Row 8 holds the total, so it is skipped to keep the old total out of the new
                // sum.
                if (r.Index == 8) continue;
                var words = (int) r.Cells["Words"].Value;
                // A missing cost counts as zero, e.g. 100 words at 0.10 plus 50 words with no cost
                // gives 10.00 in row 8.
                var cost = (decimal)(r.Cells["Cost"].Value ?? 0.0M);
                estimate += (cost * words);
            }
            this["Cost", 8].Value = estimate;
            return estimate;
        }
    }
}
