/*
 * Lists pairs of termbase terms in a grid with one row per pair, showing source text beside the
 * matching term. Only one whole row can be selected at a time. The constructor builds the columns,
 * and LoadTerms replaces the rows on each call.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

using TELTATRO.CoreKit;
using TELTATRO.AppKit;

using TELTATRO.LingoProjectKit;

namespace TELTATRO.LingoControlsKit
{
    public class TermbaseDataGridView : CustomDataGridView
    {
        public TermbaseDataGridView()
        {
            Init();
        }

        /// <summary>
        /// Clears both rows and columns first, so calling it again rebuilds the grid from scratch.
        /// The Suspend/ResumeLayout pair batches the changes into one layout pass.
        /// </summary>
        public void Init()
        {
            SuspendLayout();

            Rows.Clear();
            Columns.Clear();

            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToOrderColumns = true;
            AllowUserToResizeColumns = true;
            AllowUserToResizeRows = false;

            BackgroundColor = Color.White;

            RowHeadersVisible = true;
            DisplayRowIndeces = true;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            MultiSelect = false;

            AddStandardTextColumn("Source", "Source", true);
            AddStandardTextColumn("Term", "Term", true);
            AddFillerColumn();

            ResumeLayout();
        }

        public void LoadTerms(string source, IEnumerable<KeyValuePair<ITermbaseTerm, ITermbaseTerm>> result)
        {
            // Rows are cleared before loading, so each call replaces the previous list. A null
            // result leaves the grid empty.
            Rows.Clear();
            if (result != null)
            {
                foreach (var t in result)
                {
                    var i = Rows.Add();
                    var row = Rows[i];

                    row.Cells["Source"].Value = t.Key.Text;
                    // The Tag keeps the term object itself, so code reading a selected cell can
                    // get the ITermbaseTerm and not only its text.
                    row.Cells["Source"].Tag = t.Key;
                    row.Cells["Term"].Value = t.Value.Text;
                    row.Cells["Term"].Tag = t.Value;
                }
            }
        }

        protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
        {
            base.OnCellPainting(e);
        }
    }

    
}
