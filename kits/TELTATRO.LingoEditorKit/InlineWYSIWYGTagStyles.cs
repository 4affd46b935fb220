/*
 * Keeps a list of InlineWYSIWYGTagStyle entries looked up by ID and compares tag sets with them in
 * two ways: by tag membership alone (IndexOf, Contains) or by tags plus colour and size values
 * (SelectedStyleNameFromTextRange). GetStyleListBoxItems turns the styles into palette items with
 * System.Drawing preview fonts and colours. SelectedStyleNameFromTextRange reads a WPF selection
 * through InlineWYSIWYGTagFinder.GetValuesForRange and returns the label of the matching style.
 * Both build the same label from the ID, "- Abc" and an optional -Superscript or -Subscript
 * suffix, so a selection's name corresponds to a palette item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
using TELTATRO.ControlsKit;

using Color = System.Drawing.Color;
using ColorConverter = System.Drawing.ColorConverter;
using FontStyle = System.Drawing.FontStyle;


namespace TELTATRO.LingoEditorKit
{
    public class InlineWYSIWYGTagStyles
    {
        private List<InlineWYSIWYGTagStyle> mStyles;
        public Int32 Count
        {
            get
            {
                return mStyles.Count;
            }
        }

        /// <summary>
        /// Linear search by style ID, not by position.
        /// </summary>
        public Boolean Contains(int id)
        {
            for (int i = 0; i < mStyles.Count; i++)
                if (mStyles[i].ID == id)
                    return true;
            return false;
        }

        /// <summary>
        /// Returns the position of the first style whose applied tags equal theStyle as a set: the
        /// same count, with each of its tags present in theStyle in any order; colour and size
        /// values are ignored. Returns -1 when none match.
        /// </summary>
        public int IndexOf(List<InlineWYSIWYGTags> theStyle)
        {
            for (int i = 0; i < mStyles.Count; i++)
            {
                List<InlineWYSIWYGTags> cTags = mStyles[i].AllAppliedTags();
                if (cTags.Count == theStyle.Count)
                {
                    // j reaches cTags.Count only if no tag was missing.
                    int j = 0;
                    for (int m = 0; m < cTags.Count; m++)
                    {
                        if (!theStyle.Contains(cTags[m]))
                            break;
                        else
                            j = m + 1;
                    }
                    if (j == cTags.Count)
                        return i;                   
                }
            }
            return -1;
        }

        /// <summary>
        /// Same test as IndexOf, reporting only whether some style matches.
        /// </summary>
        public Boolean Contains(List<InlineWYSIWYGTags> compareTags)
        {
            for (int i = 0; i < mStyles.Count; i++)
            {
                List<InlineWYSIWYGTags> cTags = mStyles[i].AllAppliedTags();
                if (cTags.Count == compareTags.Count)
                {
                    int j = 0;
                    for (int m = 0; m < cTags.Count; m++)
                    {
                        if (!compareTags.Contains(cTags[m]))
                            break;
                        else
                            j = m + 1;
                    }
                    if (j == cTags.Count)
                        return true;                   
                }
            }
            return false;
        }

        /// <summary>
        /// Looks up by list position, unlike the indexer.
        /// </summary>
        public InlineWYSIWYGTagStyle ElementAt(Int32 index)
        {
            return mStyles[index];
        }

        /// <summary>
        /// The getter looks up by style ID and returns null when absent; the setter appends value
        /// to the list.
        /// </summary>
        public InlineWYSIWYGTagStyle this[Int32 index]
        {
            get
            {
                for (int i = 0; i < mStyles.Count; i++)
                    if (mStyles[i].ID == index)
                        return mStyles[i];

                return null;
            }
            set
            {
                mStyles.Add(value);
            }
        }

        public InlineWYSIWYGTagStyles()
        {
            mStyles = new List<InlineWYSIWYGTagStyle>();
        }

        public void Add(InlineWYSIWYGTagStyle addStyle)
        {
            mStyles.Add(addStyle);
        }

        /// <summary>
        /// Matches by ID, not by position.
        /// </summary>
        public void Remove(Int32 id)
        {
            for (int i = 0; i < mStyles.Count; i++)
                if (mStyles[i].ID == id)
                    mStyles.RemoveAt(i);
        }

        public List<StyleListBoxItem> GetStyleListBoxItems()
        {
            List<StyleListBoxItem> ret = new List<StyleListBoxItem>();
            
            // "(text)" should always be the first item in the style palette.
            // This will return the naked wysiwyg segment, with no additional formatting.
            ret.Add(new StyleListBoxItem("(text)"));

            Boolean foundDupe;
            for (Int32 i = 0; i < mStyles.Count; i++)
            {
                List<InlineWYSIWYGTags> cTags = mStyles[i].AllAppliedTags();
                foundDupe = false;
                // A style equal to an earlier one in count, tag order and every value gets no
                // palette item; unlike IndexOf, order matters here.
                for (Int32 j = 0; j < i && !foundDupe; j++)
                    if (mStyles[j].Count == mStyles[i].Count)                    
                    {
                        foundDupe = true;
                        for (Int32 k = 0; k < mStyles[j].Count; k++)
                            if (mStyles[j].AppliedTag(k) != mStyles[i].AppliedTag(k) ||
                                 mStyles[j].AppliedValue(mStyles[j].AppliedTag(k)) != mStyles[i].AppliedValue(mStyles[i].AppliedTag(k)))
                                foundDupe = false;
                    }
                if (!foundDupe)
                {
                    Boolean bold = false;
                    Boolean italic = false;
                    Boolean underline = false;
                    Boolean superscript = false;
                    Boolean subscript = false;
                    // Defaults for a style with no colour tag; fontSize 0 marks a style with no
                    // size tag.
                    Color fore = Color.Black;
                    Color back = Color.White;
                    Int32 fontSize = 0;

                    // System.Drawing's converter, since the palette items take System.Drawing
                    // colours parsed from the style's stored strings.
                    ColorConverter cc = new ColorConverter();

                    for (Int32 j = 0; j < cTags.Count; j++)
                       switch(cTags[j])
                       {
                            case InlineWYSIWYGTags.Bold:
                                bold = true;
                                break;
                             case InlineWYSIWYGTags.Italic:
                                italic = true;
                                break;
                            case InlineWYSIWYGTags.Background:
                                back = (Color)cc.ConvertFromString(mStyles[i].AppliedValue(InlineWYSIWYGTags.Background));
                                break;
                            case InlineWYSIWYGTags.Foreground:
                                fore = (Color)cc.ConvertFromString(mStyles[i].AppliedValue(InlineWYSIWYGTags.Foreground));
                                break;
                            case InlineWYSIWYGTags.Underline:
                                underline = true;
                                break; 
                            case InlineWYSIWYGTags.Subscript:
                                subscript = true;
                                break;
                            case InlineWYSIWYGTags.Superscript:
                                superscript = true;
                                break; 
                            case InlineWYSIWYGTags.FontSize:
                                // The stored value is parsed as a double and truncated, so 18.5
                                // gives 18 points.
                                fontSize = (Int32)(Double.Parse(mStyles[i].AppliedValue(InlineWYSIWYGTags.FontSize)));
                                break;
                            
                       }
                    // Regular is zero, so each OR adds a flag only when it is set; bold and italic
                    // give Bold | Italic.
                    FontStyle fs = ((bold ? FontStyle.Bold : FontStyle.Regular) | 
                                     (underline ? FontStyle.Underline : FontStyle.Regular) | 
                                     (italic ? FontStyle.Italic : FontStyle.Regular));
                    
                    // For example, style 3 with superscript is labelled 3- Abc-Superscript;
                    // SelectedStyleNameFromTextRange builds the same form.
                    StyleListBoxItem toAdd = new StyleListBoxItem(
                                            mStyles[i].ID.ToString() + "- Abc" + (superscript ? "-Superscript" : "") + (subscript ? "-Subscript" : ""));
                    
                    // Keeps the item's own font family and uses 11 points when the style has no
                    // size.
                    Font cFont = new Font(toAdd.Font.FontFamily.Name, fontSize == 0 ? 11 : fontSize, fs);
                    
                    toAdd.Font = cFont;                   
                    toAdd.ForeColor = fore;
                    toAdd.BackColor = back;
                    
                    ret.Add(toAdd);
                }   
            }
            return ret;
        }

        /// <summary>
        /// Returns the label of the first style whose tags and values equal the selection's
        /// formatting, (multiple) when the selection can't be read as single values, and null when
        /// no style matches.
        /// </summary>
        public String SelectedStyleNameFromTextRange(TextRange curRange)
        {
            //check if run is one of the pre-defined styles
            InlineWYSIWYGTagFinder twlk = new InlineWYSIWYGTagFinder();
            // With the finder's defaults of black, white and 14, any other colour or size adds a
            // Foreground, Background or FontSize tag; GetValuesForRange needs no tag source.
            List<InlineWYSIWYGTags> cur = new List<InlineWYSIWYGTags>();
            SolidColorBrush cfore = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 0, 0));
            SolidColorBrush cback = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
            Object size = (Object)14.0;

            try
            {
                twlk.GetValuesForRange(curRange, cur, ref cfore, ref cback, ref size);
            }
            catch 
            {
                // Mixed formatting makes GetValuesForRange's casts throw, so any exception is
                // reported as a mixed selection.
                return "(multiple)";
            }

            for (Int32 i = 0; i < mStyles.Count; i++)
            {
                // Equal counts let j index both lists. Each of the style's tags must be in cur,
                // colours must agree after BrushConverter (Red and #FFFF0000 are equal), and the
                // stored size must equal size.ToString(), which prints 18.0 as 18.
                if (mStyles[i].Count == cur.Count)
                {
                    Boolean foundDupe = true;
                    for (int j = 0; j < cur.Count; j++)
                    {
                        if (mStyles[i].AppliedTag(j) == InlineWYSIWYGTags.Foreground && cfore.ToString() !=
                            ((SolidColorBrush)(new BrushConverter().ConvertFrom(mStyles[i].AppliedValue(InlineWYSIWYGTags.Foreground)))).ToString())
                            foundDupe = false;
                        else if (mStyles[i].AppliedTag(j) == InlineWYSIWYGTags.Background && cback.ToString() !=
                            ((SolidColorBrush)(new BrushConverter().ConvertFrom(mStyles[i].AppliedValue(InlineWYSIWYGTags.Background)))).ToString())
                            foundDupe = false;
                        else if (mStyles[i].AppliedTag(j) == InlineWYSIWYGTags.FontSize && mStyles[i].AppliedValue(mStyles[i].AppliedTag(j)) != size.ToString())
                            foundDupe = false;
                        else if (!cur.Contains(mStyles[i].AppliedTag(j)))
                            foundDupe = false;                    
                    }
                    // The first matching style wins, and the suffixes come from the selection's
                    // own tags. Example: a bold red 18-point selection against style 2 holding
                    // Bold, Foreground Red and FontSize 18 returns 2- Abc.
                    if (foundDupe)
                        return (mStyles[i].ID.ToString() + "- Abc" + (cur.Contains(InlineWYSIWYGTags.Superscript) ? "-Superscript" : "") + (cur.Contains(InlineWYSIWYGTags.Subscript) ? "-Subscript" : ""));
                }
            }
            return null;
        }
    }
}
