using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using TELTATRO.AppKit;
using TELTATRO.TextUtilitiesKit;
using TELTATRO.CoreKit;

namespace TELTATRO.AlignFileEditorKit
{
    /// <summary>
    /// Splits a cell at a specific position by introducing a new row below 
    /// the source cell. All lower neighbors are shifted down and the newly 
    /// inserted cell will be empty.
    /// </summary>
    public class SplitAlignFileEditorChange : AlignFileEditorChange
    {
        private DataGridCell mOriginalCell, mNewCell;
        private int mSplitIndex;        

        /// <summary>
        /// Constructs a new split editor change.
        /// </summary>
        /// <param name="source">Original, multi-line cell.</param>
        /// <param name="target">Target cell that receives the text to the right or below 
        /// cursor position. If null is passed the new cell will be located below 
        /// the original.</param>
        /// <param name="splitindex">0-based index where the split remnants are
        /// deposited.</param>
        public SplitAlignFileEditorChange(DataGridViewCell source,
            DataGridViewCell target, int splitindex)
        {
            this.mOriginalCell = this.ComputeAddress(source);

            // The Tag is preferred over the Value, so a tokenized string kept in the Tag survives.
            // Only plain text or nothing falls back to the Value or an empty string.
            this.CellData[this.mOriginalCell] = source.Tag ?? source.Value ?? string.Empty;

            if (target == null)
            {
                // With no target, the new cell sits directly below the original in the same
                // column.
                this.mNewCell = new DataGridCell(this.mOriginalCell.RowNumber + 1, this.mOriginalCell.ColumnNumber);
            }
            else
            {
                this.mNewCell = this.ComputeAddress(target);
            }

            this.mSplitIndex = splitindex;

            this.GridView = source.DataGridView as CustomDataGridView;
        }

        /// <summary>
        /// Tells the editor change to do its work.
        /// </summary>
        public override void Do()
        {
            // Plain values are wrapped in a TokenizedString so both branches can work on
            // DisplayString.
            ITokenizedString splitstring = this.CellData[this.mOriginalCell] as ITokenizedString
                ?? new TokenizedString(Convert.ToString(this.CellData[this.mOriginalCell]) ?? string.Empty);

            // mSplitIndex counts display characters. Substring throws if it is negative or past
            // the end of DisplayString.
            string str1 = splitstring.DisplayString.Substring(0, this.mSplitIndex);
            string str2 = splitstring.DisplayString.Substring(this.mSplitIndex, splitstring.DisplayString.Length - this.mSplitIndex);

            // For manipulating, split these sets of tags out as well.
            List<ITagToken> tags1 = new List<ITagToken>(), tags2 = new List<ITagToken>();

            ITokenizedString o1, o2;

            if (splitstring.Tags.Count > 0)
            {
                // The Sec location need to be shifted by number of tokens
                // leading it.
                int tagsBeforeSplit = 0, secSplitIndex = this.mSplitIndex;
                // This maps the display split index to a ComparisonString index. Each earlier
                // token counts as one character that the display string lacks. Example: split 3,
                // tokens at 1 and 5 give 1-0<=3 (index 4) and 5-1=4>3 (stop), so the result is 4.
                MatchCollection tokens = TagHelpers.TokenRegex.Matches(splitstring.ComparisonString);
                foreach (Match token in tokens)
                {
                    // A token sitting exactly at the split position goes to the first half.
                    if (token.Index - tagsBeforeSplit <= this.mSplitIndex)
                    {
                        tagsBeforeSplit++;
                        secSplitIndex++;
                    }
                }

                string cs1 = splitstring.ComparisonString.Substring(0, secSplitIndex);
                string cs2 = splitstring.ComparisonString.Substring(secSplitIndex);

                // Tags are dealt out in order by token count per half. This assumes Tags follows
                // the order of token matches in ComparisonString.
                int firsttagcount = TagHelpers.TokenRegex.Matches(cs1).Count;
                int secondtagcount = TagHelpers.TokenRegex.Matches(cs2).Count;
                for (int cur = 0; cur < firsttagcount; cur++)
                    tags1.Add(((ICloneable)splitstring.Tags[cur]).Clone() as ITagToken);
                for (int cur = firsttagcount; cur < firsttagcount + secondtagcount; cur++)
                    tags2.Add(((ICloneable)splitstring.Tags[cur]).Clone() as ITagToken);

                o1 = new TokenizedString(cs1, tags1);
                o2 = new TokenizedString(cs2, tags2);

                (o1 as TokenizedString).UpdateLocationsAfterSplit();
                (o2 as TokenizedString).UpdateLocationsAfterSplit();
            }
            else
            {
                o1 = new TokenizedString(str1);
                o2 = new TokenizedString(str2);
            }


            // CellData now holds the halves. Undo reads them back from here, so it only works
            // after Do.
            this.CellData[this.mOriginalCell] = o1;
            this.CellData[this.mNewCell] = o2;

            this.SetCell(this.mOriginalCell, o1);
            this.SetCell(this.mNewCell, o2);

            this.GridView.Invalidate();
        }

        /// <summary>
        /// Reverses work done by the Do() method.
        /// </summary>
        public override void Undo()
        {
            ITokenizedString splitstring = this.CellData[this.mOriginalCell] as ITokenizedString;
            ITokenizedString newstring = this.CellData[this.mNewCell] as ITokenizedString;

            ITokenizedString joinedstring = splitstring.Append(newstring);

            this.SetCell(this.mOriginalCell, joinedstring);
            // Undo empties the new cell rather than removing any row.
            this.SetCell(this.mNewCell, string.Empty);

            this.GridView.Invalidate();
        }
    }
}
