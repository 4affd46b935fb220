/*
 * Turns formatted WPF text back into tag markers. GetValuesForRange reads a Run's or TextRange's
 * bold, italic, underline, colours, baseline and size into a list of InlineWYSIWYGTags.
 * CheckAddTags calls it for each run and, when the formatting changed, IdentifyTag searches the
 * source string's tags for one whose recorded style matches, appends its marker to a StringBuilder
 * and records the token, with its Location, in curTokens. The constructor has mFindTag record a
 * style for every source tag first, so the lookups by tag ID are filled before any matching.
 * mCurrent, the current colours and size, and appliedIDs (tags opened but not yet closed) carry
 * over from one call to the next, and the public CloseAppliedTags writes closing markers for
 * whatever is still open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using System.Windows.Markup;
using System.Linq;
using System.Drawing;
using System.Runtime.CompilerServices;
using TELTATRO.AppKit;
using TELTATRO.TextUtilitiesKit;
using TELTATRO.ControlsKit;



namespace TELTATRO.LingoEditorKit
{
    /// <summary>
    /// One instance covers one tokenized source; its fields carry formatting and open-tag state
    /// from each CheckAddTags call to the next.
    /// </summary>
    public class InlineWYSIWYGTagFinder
    {
        private ITokenizedString mTagSource;
        /// <summary>
        /// Formatting tags in effect for the run last passed to CheckAddTags; GetValuesForRange
        /// edits this list in place.
        /// </summary>
        private List<InlineWYSIWYGTags> mCurrent = new List<InlineWYSIWYGTags>();
        /// <summary>
        /// IDs of tags whose opening marker has been written to the builder and whose closing
        /// marker has not; the closing logic reads it and removes IDs as it writes closings.
        /// </summary>
        private List<Int32> appliedIDs = new List<Int32>();
        /// <summary>
        /// Its mCurrentTags maps a source tag ID to the recorded style (applied tags, their values
        /// and parent styles) that the matching code compares against.
        /// </summary>
        private InlineWYSIWYG mFindTag = new InlineWYSIWYG();
        /// <summary>
        /// Boxed so it can be passed by ref as GetValuesForRange's Object size; it holds the
        /// previous run's size and starts at 14.
        /// </summary>
        private Object curSize = (Object)14.0;           
        /// <summary>
        /// A FontSize tag is dropped again only when a run returns to this size.
        /// </summary>
        private Object normalSize = (Object)14.0;      
        /// <summary>
        /// Black foreground and white background count as no colour tag at all.
        /// </summary>
        private SolidColorBrush blackForeColor = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 0, 0));
        private SolidColorBrush whiteBackColor = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
        /// <summary>
        /// Colours of the previous run; GetValuesForRange compares against them before overwriting
        /// them through its ref parameters.
        /// </summary>
        private SolidColorBrush curForeColor = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 0, 0));
        private SolidColorBrush curBackColor = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));

        public InlineWYSIWYGTagFinder(TELTATRO.TextUtilitiesKit.ITokenizedString sourceTS)
        {
            mTagSource = sourceTS;
            // Must run before IdentifyTag, which looks styles up in mFindTag.mCurrentTags by tag
            // ID.
            IdentifyActiveAndRemoved();
        }

        /// <summary>
        /// Leaves mTagSource unset; GetValuesForRange and RemoveAppliedID don't read it, but the
        /// tag-emitting methods do.
        /// </summary>
        public InlineWYSIWYGTagFinder() { }

        /// <summary>
        /// Forgets an open tag ID, so no closing marker is written for it later.
        /// </summary>
        public void RemoveAppliedID(Int32 id)
        {
            appliedIDs.Remove(id);
        }

        private void IdentifyActiveAndRemoved()
        {
            // Each index is passed so the style of that tag is registered under the tag's ID.
            for (Int32 i = 0; i < mTagSource.Tags.Count; i++)
            {
                mFindTag.IdentifyWYSIWYG(mTagSource, i);
            }            
        }

        /// <summary>
        /// curRun must be a Run or a TextRange; anything else fails the TextRange cast. theTags is
        /// edited in place: a tag is added when the run shows the attribute, removed when it shows
        /// the plain value, and other values leave it alone. For a TextRange with mixed values WPF
        /// returns DependencyProperty.UnsetValue, so the brush and size casts throw. Example: empty
        /// list, curSize 14, a bold red 18-point run with no background gives Bold, Foreground,
        /// FontSize, size 18, red foreColor and white backColor.
        /// </summary>
        public void GetValuesForRange(Object curRun, List<InlineWYSIWYGTags> theTags, ref SolidColorBrush foreColor, ref SolidColorBrush backColor, 
                                      ref Object size)
        {
            String boldState;

            boldState = curRun is Run ? ((Run)curRun).FontWeight.ToString() : ((TextRange)curRun).GetPropertyValue(TextElement.FontWeightProperty).ToString();
            
            // Only the exact strings Bold and Normal count, so weights such as SemiBold keep the
            // previous state.
            if (boldState == "Bold" && !theTags.Contains(InlineWYSIWYGTags.Bold))
                theTags.Add(InlineWYSIWYGTags.Bold);
            else if (boldState == "Normal" && theTags.Contains(InlineWYSIWYGTags.Bold))
                theTags.Remove(InlineWYSIWYGTags.Bold);

            String styleState;

            styleState = curRun is Run ? ((Run)curRun).FontStyle.ToString() : ((TextRange)curRun).GetPropertyValue(TextElement.FontStyleProperty).ToString();

            if (styleState == "Italic" && !theTags.Contains(InlineWYSIWYGTags.Italic))
                theTags.Add(InlineWYSIWYGTags.Italic);
            else if (styleState == "Normal" && theTags.Contains(InlineWYSIWYGTags.Italic))
                theTags.Remove(InlineWYSIWYGTags.Italic);

            TextDecorationCollection textDecoration;

            // A TextRange value that isn't a TextDecorationCollection is read as no decorations.
            textDecoration = curRun is Run ? ((Run)curRun).TextDecorations : (((TextRange)curRun).GetPropertyValue(Run.TextDecorationsProperty) is TextDecorationCollection ? (TextDecorationCollection)(((TextRange)curRun).GetPropertyValue(Run.TextDecorationsProperty)) : new TextDecorationCollection());

            if (textDecoration.Contains(TextDecorations.Underline[0]) && !theTags.Contains(InlineWYSIWYGTags.Underline))
                theTags.Add(InlineWYSIWYGTags.Underline);
            else if (!textDecoration.Contains(TextDecorations.Underline[0]) && theTags.Contains(InlineWYSIWYGTags.Underline))
                theTags.Remove(InlineWYSIWYGTags.Underline);

            SolidColorBrush fore;

            fore = curRun is Run ? (SolidColorBrush)((Run)curRun).Foreground : (SolidColorBrush)((TextRange)curRun).GetPropertyValue(TextElement.ForegroundProperty);
          

            // A colour is tagged only when it differs from both the previous run's colour and
            // black; repeating the previous colour adds nothing, and only black removes the tag.
            if (fore.Color != curForeColor.Color && fore.Color != blackForeColor.Color && !theTags.Contains(InlineWYSIWYGTags.Foreground))
                theTags.Add(InlineWYSIWYGTags.Foreground);
            else if (fore.Color == blackForeColor.Color && theTags.Contains(InlineWYSIWYGTags.Foreground))
                theTags.Remove(InlineWYSIWYGTags.Foreground);

            SolidColorBrush back = null;

            
            // Runs without a solid background, such as the default null Background, take the else
            // branch and lose the Background tag; a white background removes it too.
            if ((curRun is Run && ((Run)curRun).Background is SolidColorBrush) || (curRun is TextRange && ((TextRange)curRun).GetPropertyValue(TextElement.BackgroundProperty) is SolidColorBrush))
            {
                back = curRun is Run ? (SolidColorBrush)((Run)curRun).Background : (SolidColorBrush)((TextRange)curRun).GetPropertyValue(TextElement.BackgroundProperty);
                if (back != null && back.Color != curBackColor.Color && back.Color != whiteBackColor.Color && !theTags.Contains(InlineWYSIWYGTags.Background))
                    theTags.Add(InlineWYSIWYGTags.Background);
                else if ((back == null || back.Color == whiteBackColor.Color) && theTags.Contains(InlineWYSIWYGTags.Background))
                    theTags.Remove(InlineWYSIWYGTags.Background);
            }
            else
                theTags.Remove(InlineWYSIWYGTags.Background);

            String supersubforall;           


            supersubforall = curRun is Run ? (((Run)curRun).BaselineAlignment).ToString() : ((TextRange)curRun).GetPropertyValue(Run.BaselineAlignmentProperty).ToString();


            // Superscript and subscript exclude each other: adding one removes the other, Baseline
            // removes both, and other alignments change nothing.
            if (supersubforall == BaselineAlignment.Superscript.ToString() && !theTags.Contains(InlineWYSIWYGTags.Superscript))
            {
                if (theTags.Contains(InlineWYSIWYGTags.Subscript))
                    theTags.Remove(InlineWYSIWYGTags.Subscript);                
                theTags.Add(InlineWYSIWYGTags.Superscript);
            }
            else if (supersubforall == BaselineAlignment.Baseline.ToString() && theTags.Contains(InlineWYSIWYGTags.Superscript))
                theTags.Remove(InlineWYSIWYGTags.Superscript);

            if (supersubforall == BaselineAlignment.Subscript.ToString() && !theTags.Contains(InlineWYSIWYGTags.Subscript))
            {
                if (theTags.Contains(InlineWYSIWYGTags.Superscript))
                    theTags.Remove(InlineWYSIWYGTags.Superscript);
                theTags.Add(InlineWYSIWYGTags.Subscript);
            }
            else if (supersubforall == BaselineAlignment.Baseline.ToString() && theTags.Contains(InlineWYSIWYGTags.Subscript))
                theTags.Remove(InlineWYSIWYGTags.Subscript);

            Double fontSize;

            fontSize = curRun is Run ? ((Run)curRun).FontSize : (Double)((TextRange)curRun).GetPropertyValue(TextElement.FontSizeProperty);
                       

            // Added when the size differs from the previous run's, removed only when it equals
            // normalSize.
            if (fontSize != (Double)curSize && !theTags.Contains(InlineWYSIWYGTags.FontSize))
                theTags.Add(InlineWYSIWYGTags.FontSize);
            else if ((Double)normalSize == fontSize && theTags.Contains(InlineWYSIWYGTags.FontSize))
                theTags.Remove(InlineWYSIWYGTags.FontSize);

            // These ref writes come last because callers pass the cur fields themselves, and the
            // comparisons above must see the previous run's values; missing brushes become black
            // and white.
            size = fontSize;
            foreColor = fore != null ? fore : blackForeColor;
            backColor = back != null ? back : whiteBackColor;
        }

        /// <summary>
        /// Compares the formatting before and after reading compareRun; a change in tag count, tag
        /// order, size or colour calls IdentifyTag for the new tag set. Size and colour changes are
        /// checked only inside the per-tag loop, so with no tags on either side they don't set
        /// toAdd.
        /// </summary>
        public void CheckAddTags(Run compareRun, List<ITagToken> curTokens, StringBuilder sb)
        {
            // Copy taken before GetValuesForRange edits mCurrent in place.
            List<InlineWYSIWYGTags> compareWYSIWYG = new List<InlineWYSIWYGTags>(mCurrent);
            String oldFore = curForeColor.ToString();
            String oldBack = curBackColor.ToString();
            Object oldSize = curSize.ToString();
            
            // Passing the fields by ref stores this run's colours and size for the next call.
            GetValuesForRange(compareRun, mCurrent, ref curForeColor, ref curBackColor, ref curSize);
            Boolean toAdd = false;

            if (compareWYSIWYG.Count == mCurrent.Count)
            {
                for (Int32 i = 0; i < mCurrent.Count; i++)
                    if (mCurrent[i] != compareWYSIWYG[i] || oldSize.ToString() != curSize.ToString() || curBackColor.ToString() != oldBack || curForeColor.ToString() != oldFore)
                    {
                        toAdd = true;
                        break;
                    }
            }
            else
                toAdd = true;

            if (toAdd)
                IdentifyTag(curTokens, sb, mCurrent, false);
        }

        /// <summary>
        /// Scans source tags in order and writes the marker of the first one whose recorded style
        /// equals curTags plus the current colours and size, after opening its parent styles and
        /// closing open tags of the same Ctype. allowDuplicateTags lets a token already written be
        /// written again; the recursive calls for parents pass true.
        /// </summary>
        private void IdentifyTag(List<ITagToken> curTokens, StringBuilder sb, List<InlineWYSIWYGTags> curTags, Boolean allowDuplicateTags)
        {
            Int32 startTokenCount = curTokens.Count;
            Boolean needRevisit = false;                       
            
            for (Int32 i = 0; i < mTagSource.Tags.Count; i++)
            {
                Boolean match = false;                

                // Candidate when a style is recorded for the ID, the tag is neither Ept nor
                // Isolated, the style has as many tags as curTags, and the token is new unless
                // duplicates are allowed.
                if (mFindTag.mCurrentTags.Contains((mTagSource.Tags[i]).ID) && mTagSource.Tags[i].Type != TagType.Ept && mTagSource.Tags[i].Type != TagType.Isolated &&
                    mFindTag.mCurrentTags[(mTagSource.Tags[i]).ID].Count == curTags.Count &&
                    (allowDuplicateTags || !curTokens.Contains(mTagSource.Tags[i])))
                {
                    match = true;

                    // Colours are compared as brush strings after BrushConverter, so a name and
                    // its hex form agree; size is compared as text with curSize, so 18 matches a
                    // stored 18 but not 18.0; any other tag only has to be in curTags.
                    for (int j = 0; j < (mFindTag.mCurrentTags[(mTagSource.Tags[i]).ID]).Count; j++)
                    {
                        if (mFindTag.mCurrentTags[(mTagSource.Tags[i]).ID].AppliedTag(j) == InlineWYSIWYGTags.Foreground && curForeColor.ToString() !=
                            ((SolidColorBrush)(new BrushConverter().ConvertFrom(mFindTag.mCurrentTags[((mTagSource.Tags[i])).ID].AppliedValue(InlineWYSIWYGTags.Foreground)))).ToString())
                            match = false;
                        else if (mFindTag.mCurrentTags[(mTagSource.Tags[i]).ID].AppliedTag(j) == InlineWYSIWYGTags.Background && curBackColor.ToString() !=
                            ((SolidColorBrush)(new BrushConverter().ConvertFrom(mFindTag.mCurrentTags[((mTagSource.Tags[i])).ID].AppliedValue(InlineWYSIWYGTags.Background)))).ToString())
                            match = false;
                        else if (mFindTag.mCurrentTags[(mTagSource.Tags[i]).ID].AppliedTag(j) == InlineWYSIWYGTags.FontSize &&
                            mFindTag.mCurrentTags[(mTagSource.Tags[i]).ID].AppliedValue(mFindTag.mCurrentTags[(mTagSource.Tags[i]).ID].AppliedTag(j)) != curSize.ToString())
                            match = false;
                        else if (!curTags.Contains(mFindTag.mCurrentTags[(mTagSource.Tags[i]).ID].AppliedTag(j)))
                            match = false;
                        if (!match)
                            break;
                    }
                    // A token already written is reused only if one of its partners was written
                    // after its last occurrence: whichever of the two comes last in curTokens
                    // decides curTagFind.
                    if (curTokens.Contains(mTagSource.Tags[i]))
                    {
                        ITagToken curTagFind = null;
                        for (int c = 0; c < curTokens.Count; c++)
                        {
                            if (curTokens[c].IsPartnerOf(mTagSource.Tags[i]))
                                curTagFind = mTagSource.Tags[i];
                            else if (curTokens[c] == mTagSource.Tags[i])
                                curTagFind = null;
                        }
                        if (curTagFind == null)
                            match = false;
                    }
                }

                else if (mFindTag.mCurrentTags.Contains(mTagSource.Tags[i].ID) && mFindTag.mCurrentTags[(mTagSource.Tags[i]).ID].Count == curTags.Count && allowDuplicateTags != false)                
                    needRevisit = true;                
                
                else if (curTags.Count == 0 && appliedIDs.Contains(mTagSource.Tags[i].ID) && mTagSource.Tags[i].Type == TagType.Closing)
                {
                    ITagToken newTag = mTagSource.Tags[i];
                    CloseAppliedTags(curTokens, sb, curTags, newTag);
                    if (curTokens.Contains(newTag))
                        newTag = (ITagToken)(newTag.Clone());
                    newTag.Location = sb.Length;
                    sb.Append(newTag.Marker);
                    curTokens.Add(newTag);
                    appliedIDs.Remove(newTag.ID);
                }
                else if (mFindTag.mCurrentTags.Contains(mTagSource.Tags[i].ID) && appliedIDs.Contains(mTagSource.Tags[i].ID) && mTagSource.Tags[i].Type == TagType.Closing)
                {
                    for (Int32 par = 0; par < mFindTag.mCurrentTags[mTagSource.Tags[i].ID].ParentCount; par++)
                        if (appliedIDs.Contains(mFindTag.mCurrentTags[mTagSource.Tags[i].ID].GetParent(par).ID) &&
                            mFindTag.mCurrentTags[mFindTag.mCurrentTags[mTagSource.Tags[i].ID].GetParent(par).ID].Count == curTags.Count)
                        {
                            match = true;
                            for (Int32 j = 0; j < mFindTag.mCurrentTags[mTagSource.Tags[i].ID].Count; j++)
                            {
                                if (mFindTag.mCurrentTags[mTagSource.Tags[i].ID].GetParent(par).AppliedTag(j) == InlineWYSIWYGTags.Foreground && curForeColor.ToString() !=
                                    ((SolidColorBrush)(new BrushConverter().ConvertFrom(mFindTag.mCurrentTags[mTagSource.Tags[i].ID].GetParent(par).AppliedValue(InlineWYSIWYGTags.Foreground)))).ToString())
                                    match = false;
                                else if (mFindTag.mCurrentTags[mTagSource.Tags[i].ID].GetParent(par).AppliedTag(j) == InlineWYSIWYGTags.Background && curBackColor.ToString() !=
                                    ((SolidColorBrush)(new BrushConverter().ConvertFrom(mFindTag.mCurrentTags[mTagSource.Tags[i].ID].GetParent(par).AppliedValue(InlineWYSIWYGTags.Background)))).ToString())
                                    match = false;
                                else if (mFindTag.mCurrentTags[mTagSource.Tags[i].ID].GetParent(par).AppliedTag(j) == InlineWYSIWYGTags.FontSize && 
                                    mFindTag.mCurrentTags[mTagSource.Tags[i].ID].GetParent(par).AppliedValue(mFindTag.mCurrentTags[mTagSource.Tags[i].ID].GetParent(par).AppliedTag(j)) != curSize.ToString())
                                    match = false;
                                else if (!curTags.Contains(mFindTag.mCurrentTags[mTagSource.Tags[i].ID].GetParent(par).AppliedTag(j)))
                                    match = false;
                                if (!match)
                                    break;
                            }
                        }
                }
                if (match)
                {
                    needRevisit = false;
                    // Parent styles not yet open are opened first, by recursion with their own
                    // tags, so their markers enclose this one.
                    for (int z = 0; z < (mFindTag.mCurrentTags[mTagSource.Tags[i].ID]).ParentCount; z++)
                    {
                        if (!appliedIDs.Contains(mFindTag.mCurrentTags[(mTagSource.Tags[i]).ID].GetParent(z).ID))
                            IdentifyTag(curTokens, sb, mFindTag.mCurrentTags[mTagSource.Tags[i].ID].GetParent(z).AllAppliedTags(), true);
                    }

                    ITagToken newTag = mTagSource.Tags[i];
                    // Open tags of the same Ctype, and anything opened after them, are closed
                    // before this marker is written.
                    CloseAppliedTags(curTokens, sb, curTags, newTag);

                    if (newTag.Type == TagType.Opening)
                        appliedIDs.Add(newTag.ID);

                    else if (newTag.Type == TagType.Closing)
                        appliedIDs.Remove(newTag.ID);
                    // Tokens already written are cloned so each list entry keeps its own Location.
                    if (curTokens.Contains(newTag))
                        newTag = (ITagToken)(newTag.Clone());
                    newTag.Location = sb.Length;
                    sb.Append(newTag.Marker);
                    curTokens.Add(newTag);
                    // Only one tag is matched per call; the parents opened by the recursion above
                    // come in addition.
                    break;
                }
            }

            // If nothing was written, a repeated scan would reach the same result, so the
            // recursion stops here.
            if (curTokens.Count == startTokenCount)
                needRevisit = false;

            if (needRevisit)           
                    IdentifyTag(curTokens, sb, curTags, allowDuplicateTags);            
        }       

        /// <summary>
        /// Writes a closing marker for each open ID, in source order, first closing the tags that
        /// were opened after it.
        /// </summary>
        public void CloseAppliedTags(List<ITagToken> curTokens, StringBuilder sb)
        {            
            for (int i = 0; i < mTagSource.Tags.Count; i++)
            {
                if (appliedIDs.Contains((mTagSource.Tags[i]).ID) && mTagSource.Tags[i].Type == TagType.Closing)
                {
                    ITagToken newTag = mTagSource.Tags[i];
                    CloseAppliedTags(curTokens, sb, mCurrent, newTag);
                    if (curTokens.Contains(newTag))
                        newTag = (ITagToken)(newTag.Clone());
                    newTag.Location = sb.Length;
                    sb.Append(newTag.Marker);
                    curTokens.Add(newTag);
                    appliedIDs.Remove(newTag.ID);
                }
            }
        }

        /// <summary>
        /// Walks the written tokens newest first; for each open one with tt's Ctype it closes every
        /// open token placed after it, then the token itself, so closings come in reverse order of
        /// opening, and tt's own ID is not closed here. Example: A (Ctype X, Location 0) and B
        /// (Ctype Y, Location 5) open, tt of Ctype X: B's closing and then A's are written, and the
        /// caller then appends tt.
        /// </summary>
        private void CloseAppliedTags(List<ITagToken> curTokens, StringBuilder sb, List<InlineWYSIWYGTags> curTags, ITagToken tt)
        {
            for (Int32 i = curTokens.Count -1; i >=0; i--)
            {
                if (appliedIDs.Contains(curTokens[i].ID) && curTokens[i].Ctype == tt.Ctype)
                {
                   
                    // Closing markers appended in this loop are already removed from appliedIDs,
                    // so the growing list doesn't close them twice.
                    for (Int32 j = 0; j < curTokens.Count; j++)
                    {
                        if (curTokens[j].Location > curTokens[i].Location && appliedIDs.Contains(curTokens[j].ID))
                            for (Int32 k = 0; k < mTagSource.Tags.Count; k++)
                            {
                                if (mTagSource.Tags[k].ID == curTokens[j].ID && mTagSource.Tags[k].Type == TagType.Closing && mTagSource.Tags[k].ID != tt.ID)
                                {
                                    ITagToken newTag = mTagSource.Tags[k];
                                    if (curTokens.Contains(newTag))
                                        newTag = (ITagToken)(newTag.Clone());
                                    newTag.Location = sb.Length;
                                    sb.Append(newTag.Marker);
                                    curTokens.Add(newTag);
                                    appliedIDs.Remove(newTag.ID);
                                }
                            }
                    }

                    for (int m = 0; m < mTagSource.Tags.Count; m++)
                    {
                        if (mTagSource.Tags[m].ID == curTokens[i].ID && mTagSource.Tags[m].Type == TagType.Closing && curTokens[i].ID != tt.ID)
                        {
                            ITagToken newTag = mTagSource.Tags[m];
                            if (curTokens.Contains(newTag))
                                newTag = (ITagToken)(newTag.Clone());
                            newTag.Location = sb.Length;
                            sb.Append(newTag.Marker);
                            curTokens.Add(newTag);
                            appliedIDs.Remove(newTag.ID);
                        }
                    }
                }
            }
        }
    }
}
