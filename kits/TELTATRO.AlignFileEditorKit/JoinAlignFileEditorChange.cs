/*
 * Merges vertically adjacent selected cells, column by column, into the topmost selected cell of
 * each column and empties the others. The constructor records each selected cell's address and its
 * Tag, Value or an empty string in CellData. Do builds the joined strings from those records
 * without changing them, so Undo can write every recorded value back into its cell. CellsToDelete
 * gives the emptied cells to a caller that removes them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.TextUtilitiesKit;
using TELTATRO.CoreKit;
using System.Drawing.Design;
using TELTATRO.TextUtilitiesKit.Features.Localization;

namespace TELTATRO.AlignFileEditorKit
{
    /// <summary>
    /// Joins multiple ajacent (vertical) source cells. Optional blank cells are
    /// removed and cells below joined cells are shifted upwards.
    /// </summary>
    public class JoinAlignFileEditorChange : AlignFileEditorChange
    {
        private int mBlanks;
        private List<DataGridCell> mCellsToJoin = new List<DataGridCell>();

        /// <summary>
        /// GridView is taken from the first selected cell, so every cell is assumed to belong to
        /// that grid; an empty selection leaves GridView null.
        /// </summary>
        public JoinAlignFileEditorChange(IEnumerable selection)
        {
            foreach (DataGridViewCell cell in selection)
            {
                if (this.GridView == null)
                    this.GridView = cell.DataGridView as CustomDataGridView;

                DataGridCell gridCell = this.ComputeAddress(cell);
                this.mCellsToJoin.Add(gridCell);
                this.CellData[gridCell] = cell.Tag ?? cell.Value ?? string.Empty;
            }

            // Sorting by row makes the first cell seen for each column in Do and CellsToDelete the
            // topmost one, which becomes the anchor that receives the joined text.
            this.CellsToJoin.Sort(new Comparison<DataGridCell>(delegate(DataGridCell a, DataGridCell b)
            {
                return a.RowNumber.CompareTo(b.RowNumber);
            }));
        }

        /// <summary>
        /// List of cells to joing.
        /// </summary>
        protected List<DataGridCell> CellsToJoin
        {
            get { return this.mCellsToJoin; }
            set { this.mCellsToJoin = value; }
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
            Dictionary<int, ITokenizedString> joinedstrings = new Dictionary<int, ITokenizedString>();
            Dictionary<int, DataGridCell> firstrows = new Dictionary<int, DataGridCell>();

            foreach (DataGridCell gcell in this.CellsToJoin)
            {
                // The first cell of a column starts its joined string and becomes that column's
                // target row.
                if (!joinedstrings.ContainsKey(gcell.ColumnNumber))
                {
                    ITokenizedString firststring = this.CellData[gcell] as ITokenizedString;
                    firstrows[gcell.ColumnNumber] = gcell;
                    // The string is cloned so that appending later cells changes the copy and not
                    // the original recorded in CellData, which Undo still needs.
                    joinedstrings[gcell.ColumnNumber] = firststring == null ? firststring : ((ICloneable)firststring).Clone() as ITokenizedString;
                }
                else
                {
                    ITokenizedString nextstring = this.CellData[gcell] as ITokenizedString;
                    ITokenizedString joinedstring = joinedstrings[gcell.ColumnNumber];

                    // If the anchor held no tokenized string, for example an empty string, the
                    // first later cell that does becomes the start of the joined text.
                    if (joinedstring != null)
                        joinedstring.Append(nextstring);
                    else
                        joinedstrings[gcell.ColumnNumber] = nextstring == null ? nextstring : ((ICloneable)nextstring).Clone() as ITokenizedString;

                    // Empty the complete row.
                    this.SetCell(gcell, string.Empty);
                }
            }

            foreach (KeyValuePair<int, ITokenizedString> pair in joinedstrings)
            {
                ITokenizedString joinedstring = pair.Value;
                int columnnumber = pair.Key;

                DataGridCell firstrow = firstrows[columnnumber];

                // For example, selected rows 5, 6 and 7 of one column holding "a", "b" and "c"
                // leave "abc" in row 5 and empty rows 6 and 7.
                this.SetCell(firstrow, joinedstring);
            }
        }

        /// <summary>
        /// Reverses work done by the Do() method.
        /// </summary>
        public override void Undo()
        {
            // CellData still holds the values recorded at construction, because Do never writes to
            // it.
            foreach (DataGridCell gcell in this.CellsToJoin)
            {
                this.SetCell(gcell, this.CellData[gcell]);
            }
        }

        /// <summary>
        /// This is an iterator, so nothing runs until it is enumerated, and every enumeration runs
        /// again. It skips the topmost cell of each column, and for each other cell it empties the
        /// cell before yielding its grid cell. A null GridView yields nothing.
        /// </summary>
        public IEnumerable CellsToDelete
        {
            get
            {
                Dictionary<int, int> columnindices = null;
                if (this.GridView != null)
                {
                    columnindices = new Dictionary<int, int>();
                    foreach (DataGridCell gridCell in this.CellsToJoin)
                    {
                        if (!columnindices.ContainsKey(gridCell.ColumnNumber))
                            columnindices[gridCell.ColumnNumber] = gridCell.RowNumber;
                        else
                        {
                            this.SetCell(gridCell, string.Empty);
                            yield return this.GridView[gridCell.ColumnNumber, gridCell.RowNumber];
                        }
                    }
                }
            }
        }
    }
}
