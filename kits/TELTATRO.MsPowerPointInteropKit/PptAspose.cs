/*
 * Wraps one Aspose.Slides presentation so it can be opened, saved, relabelled for language and
 * text direction, and round-tripped through translation. GetFormattedRuns saves and reloads the
 * file, then walks each slide's SmartArt nodes, tables and text boxes. It turns runs of text into
 * tagged strings whose run and span tags record formatting, and overwrites each run with a
 * numbered placeholder built from kIDFormatString. ReplaceRunTexts later walks the same shapes in
 * the same order and swaps each placeholder for its replacement string, restoring formatting from
 * the rid attributes in the tags. Both walks keep a list of portion hash codes so that each
 * portion is handled at most once. OpenPresentation must run before any other method, and
 * CloseAndSave drops the presentation again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.XmlKit;
using TELTATRO.TextUtilitiesKit;
using Aspose.Slides;
using Aspose.Slides.Pptx;
using Aspose.Slides.Util;
using System.Globalization;


namespace TELTATRO.MsPowerPointInteropKit
{
    /// <summary>
    /// Holds at most one open presentation, in mPresentation, together with the file it came from
    /// or will be saved to, in mFilename.
    /// </summary>
    public class PptAspose
    {
        /// <summary>
        /// Null until OpenPresentation runs. CloseAndSave sets it back to null, and
        /// GetFormattedRuns briefly sets it to null before reloading it.
        /// </summary>
        Aspose.Slides.Pptx.PresentationEx mPresentation;
        Aspose.Slides.Pptx.PresentationEx Presentation
        {
            get { return mPresentation; }
        }
        bool mRtlLanguage = false;
        CultureInfo mDefaultLanguage;
        /// <summary>
        /// Storing a new culture reapplies it to every portion when a presentation is open. Any
        /// exception thrown while relabelling is discarded, so the new value is kept even if
        /// relabelling stops partway.
        /// </summary>
        public CultureInfo DefaultLanguage
        {
            get { return mDefaultLanguage; }
            set
            {
                mDefaultLanguage = value;
                try
                {
                    if (Presentation != null)
                    {
                        SetLanguage();
                    }
                }
                catch { }
            }
        }
        /// <summary>
        /// The target of CloseAndSave() and the file that GetFormattedRuns saves and reloads. It is
        /// set by OpenPresentation and by CloseAndSave(url).
        /// </summary>
        IUrl mFilename;
        #region Init
        /// <summary>
        /// Applies the license from the named file before any presentation is loaded.
        /// </summary>
        public PptAspose()
        {
            Aspose.Slides.License l = new Aspose.Slides.License();
            l.SetLicense("Aspose.Total.lic");
        }

        /// <summary>
        /// Loads the presentation from the URL's file system path and remembers the URL for later
        /// saves.
        /// </summary>
        public void OpenPresentation(IUrl url)
        {
            string filename = url.ToFileSystemPath();
            mPresentation = new Aspose.Slides.Pptx.PresentationEx(filename);
            mFilename = url;
        }

        /// <summary>
        /// Renders the whole presentation into a TIFF file at the given URL. It does nothing when
        /// no presentation is open and leaves mFilename unchanged.
        /// </summary>
        public void SaveCurrentPresentationAsTiff(IUrl url)
        {
            if (Presentation != null)
                Presentation.Save(url.ToFileSystemPath(), Aspose.Slides.Export.SaveFormat.Tiff);
        }
        #endregion

        #region Exiting
        /// <summary>
        /// Retargets mFilename first, so the overload below saves to the new URL and picks the
        /// format from its extension.
        /// </summary>
        public void CloseAndSave(IUrl url)
        {
            mFilename = url;
            CloseAndSave();
        }
        /// <summary>
        /// Saves to mFilename in the format GetSaveFormatForFile picks, then drops the
        /// presentation. Until OpenPresentation is called again, any method that reads Presentation
        /// will fail. With no presentation open this does nothing.
        /// </summary>
        public void CloseAndSave()
        {
            if (Presentation != null)
            {
                Presentation.Save(mFilename.ToFileSystemPath(), GetSaveFormatForFile(mFilename));
                mPresentation = null;
            }
        }
        /// <summary>
        /// Picks the save format from the Extension reported after RemoveExtension. The match is
        /// ordinal and case-sensitive: "ppt" maps to Ppt, but "PPT" falls through to the Pptx
        /// default. The pps extension maps to the plain Ppt format, and any other or missing
        /// extension also falls back to Pptx.
        /// </summary>
        public Aspose.Slides.Export.SaveFormat GetSaveFormatForFile(IUrl filename)
        {
            switch (filename.RemoveExtension().Extension)
            {
                case "pptx":
                    return Aspose.Slides.Export.SaveFormat.Pptx;
                case "ppt":
                    return Aspose.Slides.Export.SaveFormat.Ppt;
                case "pps":
                    return Aspose.Slides.Export.SaveFormat.Ppt;
                case "ppsx":
                    return Aspose.Slides.Export.SaveFormat.Ppsx;
                default:
                    return Aspose.Slides.Export.SaveFormat.Pptx;
            }
        }
        #endregion

        #region Language support
        /// <summary>
        /// Sets the language of every portion in every slide's text boxes and SmartArt node text to
        /// DefaultLanguage's two-letter ISO name, for example "fr" for the fr-FR culture. It needs
        /// an open presentation and a non-null DefaultLanguage.
        /// </summary>
        public void SetLanguage()
        {
            for (int i = 0; i < Presentation.Slides.Count; i++)
            {
                TextFrameEx[] allTextboxes = SlideUtil.GetAllTextBoxes(Presentation.Slides[i]);
                for (int j = 0; j < allTextboxes.Length; j++)
                {
                    SetPortionsLanguage(allTextboxes[j].Paragraphs);
                }
                // SmartArt nodes are walked separately through AllNodes, and only nodes that have
                // a text frame are touched.
                foreach (ShapeEx sh in Presentation.Slides[i].Shapes)
                {
                    if (sh is Aspose.Slides.Pptx.SmartArt.SmartArtEx)
                    {
                        Aspose.Slides.Pptx.SmartArt.SmartArtEx smartart = (Aspose.Slides.Pptx.SmartArt.SmartArtEx)sh;
                        for (int j = 0; j < smartart.AllNodes.Count; j++)
                        {
                            Aspose.Slides.Pptx.SmartArt.SmartArtNodeEx node = smartart.AllNodes[j];
                            if (node.TextFrame != null)
                            {
                                SetPortionsLanguage(node.TextFrame.Paragraphs);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the text direction first on each master's default body paragraph format, then on
        /// every paragraph in the slides' text boxes and SmartArt nodes. Alignment is mirrored only
        /// between Left and Right. Turning RTL on turns Left into Right, turning it off turns Right
        /// into Left, and centred or justified text is left as it is.
        /// </summary>
        public void SwitchRTL(bool isRTL)
        {
            for (int i = 0; i < Presentation.Masters.Count; i++)
            {
                Presentation.Masters[i].BodyStyle.DefaultParagraphFormat.RightToLeft = isRTL ? NullableBool.True : NullableBool.False;
                if ((Presentation.Masters[i].BodyStyle.DefaultParagraphFormat.Alignment == TextAlignmentEx.Left) && (isRTL != false))
                {
                    Presentation.Masters[i].BodyStyle.DefaultParagraphFormat.Alignment = TextAlignmentEx.Right;
                }
                else if ((Presentation.Masters[i].BodyStyle.DefaultParagraphFormat.Alignment == TextAlignmentEx.Right) && (isRTL == false))
                {
                    Presentation.Masters[i].BodyStyle.DefaultParagraphFormat.Alignment = TextAlignmentEx.Left;
                }
            }
            for (int i = 0; i < Presentation.Slides.Count; i++)
            {
                TextFrameEx[] allTextboxes = SlideUtil.GetAllTextBoxes(Presentation.Slides[i]);
                for (int j = 0; j < allTextboxes.Length; j++)
                {
                    SetParagraphsRTL(allTextboxes[j].Paragraphs, isRTL);
                }
                foreach (ShapeEx sh in Presentation.Slides[i].Shapes)
                {
                    if (sh is Aspose.Slides.Pptx.SmartArt.SmartArtEx)
                    {
                        Aspose.Slides.Pptx.SmartArt.SmartArtEx smartart = (Aspose.Slides.Pptx.SmartArt.SmartArtEx)sh;
                        for (int j = 0; j < smartart.AllNodes.Count; j++)
                        {
                            Aspose.Slides.Pptx.SmartArt.SmartArtNodeEx node = smartart.AllNodes[j];
                            if (node.TextFrame != null)
                            {
                                SetParagraphsRTL(node.TextFrame.Paragraphs, isRTL);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the language code to every portion of every paragraph. A null DefaultLanguage
        /// throws here as soon as there is a portion.
        /// </summary>
        private void SetPortionsLanguage(ParagraphExCollection paragraphs)
        {
            foreach (ParagraphEx para in paragraphs)
            {
                foreach (PortionEx port in para.Portions)
                {
                    port.RawLanguageId = DefaultLanguage.TwoLetterISOLanguageName;
                }
            }
        }

        /// <summary>
        /// Sets the direction flag on each paragraph and mirrors its alignment. The paragraph
        /// counts as Left or Right aligned if either Alignment or RawAlignment says so, and the new
        /// value is written to RawAlignment.
        /// </summary>
        private void SetParagraphsRTL(ParagraphExCollection paragraphs, bool isRTL)
        {
            foreach (ParagraphEx para in paragraphs)
            {
                para.RawRightToLeft = isRTL ? NullableBool.True : NullableBool.False;
                if ((para.Alignment == TextAlignmentEx.Left) || (para.RawAlignment == TextAlignmentEx.Left))
                {
                    if (isRTL == true)
                        para.RawAlignment = TextAlignmentEx.Right;
                }
                // This runs after the Left check, but it only acts when isRTL is false, so a
                // paragraph just changed to Right is not changed back.
                if ((para.Alignment == TextAlignmentEx.Right) || (para.RawAlignment == TextAlignmentEx.Right))
                {
                    if (isRTL == false)
                        para.RawAlignment = TextAlignmentEx.Left;
                }
            }
        }
        #endregion Language support

        #region Id and formatting output methods

        /// <summary>
        /// Extracts translatable text as ("word", tagged string) pairs, replacing the source text
        /// with placeholders as it goes. For each slide it visits SmartArt nodes and tables in
        /// shape order, then all text boxes. ReplaceRunTexts relies on walking in this same order.
        /// The placeholder written into a run carries the index of the result it belongs to, and
        /// runId numbers the portions so that rid attributes in the tags can find them again.
        /// </summary>
        public IList<KeyValuePair<string, ITokenizedString>> GetFormattedRuns(string kIDFormatString)
        {
            IList<KeyValuePair<string, ITokenizedString>> results = new List<KeyValuePair<string, ITokenizedString>>();
            // Matches any word character. Results whose display text has none, such as text made
            // only of punctuation or spaces, are dropped.
            Regex idfinder = new Regex(@"\w");
            // Hash codes of portions already handled, so a portion reached through more than one
            // route is processed only once.
            List<int> importedHashes = new List<int>();
            int runId = 1;

            // Saves to mFilename in Pptx format, whatever its extension, and reloads it, so the
            // walk runs on a freshly loaded copy. Unsaved edits are written to disk at this point.
            Presentation.Save(mFilename.ToFileSystemPath(), Aspose.Slides.Export.SaveFormat.Pptx);
            mPresentation = null;
            OpenPresentation(mFilename);

            for (int i = 0; i < Presentation.Slides.Count; i++)
            {
                foreach (ShapeEx sh in Presentation.Slides[i].Shapes)
                {
                    if (sh is Aspose.Slides.Pptx.SmartArt.SmartArtEx)
                    {
                        Aspose.Slides.Pptx.SmartArt.SmartArtEx smartart = (Aspose.Slides.Pptx.SmartArt.SmartArtEx)sh;
                        for (int j = 0; j < smartart.AllNodes.Count; j++)
                        {
                            Aspose.Slides.Pptx.SmartArt.SmartArtNodeEx node = smartart.AllNodes[j];
                            if (node.TextFrame != null)
                            {
                                ProcessParagraphs(node.TextFrame.Paragraphs, results, importedHashes, ref runId, kIDFormatString);
                            }
                        }
                    }
                    // Each table cell portion is tokenised on its own with fresh buffers, unlike
                    // text boxes, where a whole paragraph becomes one string.
                    if (sh is Aspose.Slides.Pptx.TableEx)
                    {
                        Aspose.Slides.Pptx.TableEx tbl = sh as Aspose.Slides.Pptx.TableEx;
                        for (int r = 0; r < tbl.Rows.Count; r++)
                        {
                            for (int c = 0; c < tbl.Columns.Count; c++)
                            {
                                for (int j = 0; j < tbl[c, r].TextFrame.Paragraphs.Count; j++)
                                {
                                    for (int k = 0; k < tbl[c, r].TextFrame.Paragraphs[j].Portions.Count; k++)
                                    {
                                        if (!importedHashes.Contains(tbl[c, r].TextFrame.Paragraphs[j].Portions[k].GetHashCode()))
                                        {
                                            importedHashes.Add(tbl[c, r].TextFrame.Paragraphs[j].Portions[k].GetHashCode());
                                            // Skips blank cells and cells that already contain the
                                            // placeholder of the newest result. Once a portion of
                                            // a cell has become result n, results.Count is n+1 and
                                            // the check formats n, so the cell's later portions
                                            // are skipped but still use up a runId. With no
                                            // results yet, the index formatted is -1.
                                            if (tbl[c, r].TextFrame.Text.Trim() != "" && !tbl[c, r].TextFrame.Text.Contains(string.Format(kIDFormatString, results.Count - 1))) //only non-empty table cells with CMS string
                                            {
                                                ITokenizedString processedParagraph = null;
                                                PortionEx curFont = null;
                                                StringBuilder strTags = new StringBuilder();
                                                List<ITagToken> theToks = new List<ITagToken>();
                                                int id = 1;
                                                ITagToken endToken = null;
                                                List<string> styles = new List<string>();
                                                GetRunStylesAndText(tbl[c, r].TextFrame.Paragraphs[j].Portions[k], ref curFont, processedParagraph, strTags, theToks, runId, ref id, endToken, styles, results.Count, kIDFormatString);
                                                processedParagraph = new TokenizedString(strTags.ToString(), theToks);
                                                // An empty or wordless string is not added. Its
                                                // runId is still used up, and its placeholder, if
                                                // one was written, stays in the run.
                                                if (processedParagraph.Trim().ComparisonString == TokenizedString.Empty.ComparisonString || !idfinder.IsMatch(processedParagraph.DisplayString))
                                                {
                                                    runId++;
                                                    continue;
                                                }
                                                results.Add(new KeyValuePair<string,ITokenizedString>("word", processedParagraph));
                                            }
                                            runId++;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Text boxes are handled after all of the slide's shapes. The extra braces only
                // open a block.
                TextFrameEx[] allTextboxes = SlideUtil.GetAllTextBoxes(Presentation.Slides[i]);
                {
                    for (int j = 0; j < allTextboxes.Length; j++)
                    {
                        ProcessParagraphs(allTextboxes[j].Paragraphs, results, importedHashes, ref runId, kIDFormatString);
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Builds one tagged string per paragraph segment and adds it to results. Runs are appended
        /// in order until a portion whose text is empty or only vertical tabs closes the segment,
        /// and everything after the last such portion is added once the loop ends. The first
        /// appended run becomes curFont, the base that later runs are compared with.
        /// </summary>
        private void ProcessParagraphs(ParagraphExCollection paragraphs, IList<KeyValuePair<string, ITokenizedString>> results, List<int> importedHashes, ref int runId, string kIDFormatString)
        {
            foreach (ParagraphEx para in paragraphs)
            {
                ITokenizedString processedParagraph = null;
                PortionEx curFont = null;
                StringBuilder strTags = new StringBuilder();
                List<ITagToken> theToks = new List<ITagToken>();
                Regex idfinder = new Regex(@"\w");
                int id = 1;
                ITagToken endToken = null;
                List<string> styles = new List<string>();
                foreach (PortionEx run in para.Portions)
                {
                    if (!importedHashes.Contains(run.GetHashCode()))
                    {
                        // A run is appended when it has text that is not only vertical tabs. Runs
                        // made only of newlines or tabs are appended only once the segment already
                        // has content, so a segment never starts with them.
                        if ((run.Text != "" && run.Text.Trim('\v') != "" && ((run.Text.Trim('\n', '\t') != "") || (!string.IsNullOrEmpty(strTags.ToString())))))
                        {
                            GetRunStylesAndText(run, ref curFont, processedParagraph, strTags, theToks, runId, ref id, endToken, styles, results.Count, kIDFormatString);
                        }
                        else if (run.Text.Trim('\v') == "")
                        {
                            processedParagraph = new TokenizedString(strTags.ToString(), theToks);
                            if (processedParagraph.Trim().ComparisonString == TokenizedString.Empty.ComparisonString || !idfinder.IsMatch(processedParagraph.DisplayString))
                            {
                                importedHashes.Add(run.GetHashCode());
                                runId++;
                                continue;
                            }
                            results.Add(new KeyValuePair<string, ITokenizedString>("word", processedParagraph));
                            processedParagraph = null;
                            // Resets every per-segment buffer, so the next run starts a new string
                            // with a new base font and tag ids starting at 1.
                            strTags = new StringBuilder();
                            theToks = new List<ITagToken>();
                            id = 1;
                            endToken = null;
                            styles = new List<string>();
                        }
                        importedHashes.Add(run.GetHashCode());
                        runId++;
                    }
                }
                // Adds whatever remains after the last break, under the same empty and
                // word-character test.
                processedParagraph = new TokenizedString(strTags.ToString(), theToks);
                if (!(processedParagraph.Trim().ComparisonString == TokenizedString.Empty.ComparisonString || !idfinder.IsMatch(processedParagraph.DisplayString)))
                {
                    results.Add(new KeyValuePair<string, ITokenizedString>("word", processedParagraph));
                }
            }
        }

        /// <summary>
        /// Appends one run's text to paraText, wrapped in a tag when its formatting differs from
        /// paraFont, and then overwrites the run with the placeholder for resultsCount. The str,
        /// endToken and styles parameters are passed by value, so changes to them stay in this
        /// call, apart from clearing the shared styles list.
        /// </summary>
        public void GetRunStylesAndText(PortionEx run, ref PortionEx paraFont, ITokenizedString str, StringBuilder paraText, List<ITagToken> tokens, int runId, ref int id, ITagToken endToken, List<string> styles, int resultsCount, string kIDFormatString)
        {
            bool wasEmpty = string.IsNullOrEmpty(paraText.ToString());
            if (!string.IsNullOrEmpty(run.Text.Trim()))
            {
                // The first non-blank run of a segment becomes the base font, so it is compared
                // against itself.
                if (paraFont == null) paraFont = run;
                // Any difference that the style list below cannot express, such as fonts, effects,
                // fields or hyperlinks, is wrapped in an opaque run tag that carries only the
                // portion's runId.
                if (DifferentProps(run, paraFont) > 0)
                {
                    // The opening token sits at the current text length, where a start marker
                    // character is appended in place of the tag text.
                    ITagToken fontToken = new TagToken(paraText.Length, string.Concat("<run rid=\"", runId, "\">"), TagType.Opening, id);
                    paraText.Append(TagHelpers.StartMarker);
                    tokens.Add(fontToken);
                    // The matching closing token is built now and added after the run's text.
                    endToken = TagToken.CreateBalancedToken(fontToken);
                    id++;
                }
                else
                {
                    if (run.HighlightColor.ColorType != NillableColorType.NotDefined
                        && run.HighlightColor.Color != paraFont.HighlightColor.Color)
                    {
                        styles.Add("background-color:" + ColorTranslator.ToHtml(run.HighlightColor.Color));
                    }
                    // Bold or italic set to True is always written out, even on the base run. A
                    // base run that is bold therefore still gets a span with "font-weight:bold".
                    if (run.RawFontBold == NullableBool.True)
                    {
                        styles.Add("font-weight:bold");
                    }
                    else if (run.RawFontBold != paraFont.RawFontBold)
                    {
                        styles.Add("font-weight:normal");
                    }
                    if (run.RawFontItalic == NullableBool.True)
                    {
                        styles.Add("font-style:italic");
                    }
                    else if (run.RawFontItalic != paraFont.RawFontItalic)
                    {
                        styles.Add("font-style:normal");
                    }
                    // The size is written only when it differs from the base and is not NaN.
                    if (run.RawFontHeight != paraFont.RawFontHeight && !Double.IsNaN(run.RawFontHeight))
                    {
                        styles.Add("font-size:" + run.RawFontHeight);
                    }
                    if (run.RawFontUnderline != TextUnderlineTypeEx.None && run.RawFontUnderline != TextUnderlineTypeEx.NotDefined)
                    {
                        styles.Add("text-decoration:underline");
                    }
                    else if (run.RawFontUnderline != paraFont.RawFontUnderline)
                    {
                        styles.Add("text-decoration:none");
                    }
                    if (run.FillFormat.SolidFillColor.Color != paraFont.FillFormat.SolidFillColor.Color)
                    {
                        styles.Add("color:" + ColorTranslator.ToHtml(run.FillFormat.SolidFillColor.Color));
                    }

                    // Joins the styles into a CSS-like attribute. For bold and italic with runId 4
                    // this gives <span rid="4" style="font-weight:bold;font-style:italic;">.
                    if (styles.Count != 0)
                    {
                        StringBuilder styleString = new StringBuilder("");
                        foreach (string style in styles)
                        {
                            styleString.Append(style + ";");
                        }
                        // The list belongs to the caller and lasts across runs, so it is cleared
                        // here to keep one run's styles out of the next.
                        styles.Clear();
                        ITagToken fontToken = new TagToken(paraText.Length, "<span rid=\"" + runId + "\" style=\"" + styleString + "\">", TagType.Opening, id);
                        paraText.Append(TagHelpers.StartMarker);
                        tokens.Add(fontToken);
                        endToken = TagToken.CreateBalancedToken(fontToken);
                        id++;
                    }
                }
                // Leading control characters and whitespace are trimmed only from the first text
                // of a segment. TagIllegalChars can add tokens and advance id.
                if (wasEmpty)
                {
                    paraText.Append(WordIllegalCharacters.TagIllegalChars(run.Text.TrimStart('\0', '\v', '\f', '\r', '\n', ' ', '\t', '\a'), paraText.Length, tokens, ref id));
                }
                else
                {
                    paraText.Append(WordIllegalCharacters.TagIllegalChars(run.Text, paraText.Length, tokens, ref id));
                }
                if (endToken != null)
                {
                    tokens.Add(endToken);
                    paraText.Append(TagHelpers.EndMarker);
                    endToken = null;
                }
            }
            else if (!wasEmpty)
            {
                paraText.Append(WordIllegalCharacters.TagIllegalChars(run.Text, paraText.Length, tokens, ref id));
            }
            // For the first run of a segment, only the trimmed tail is replaced, so leading
            // whitespace remains. "  Hello" with resultsCount 5 becomes the two spaces followed by
            // the placeholder for 5. A blank first run is left unchanged.
            if (wasEmpty && !string.IsNullOrEmpty(run.Text.TrimStart('\0', '\v', '\f', '\r', '\n', ' ', '\t', '\a')))
            {
                run.Text = run.Text.Replace(run.Text.TrimStart('\0', '\v', '\f', '\r', '\n', ' ', '\t', '\a'), string.Format(kIDFormatString, resultsCount));
            }
            // Every later run in the segment, even a blank one, becomes the placeholder alone, so
            // several runs can carry the same index.
            if (!wasEmpty)
            {
                run.Text = string.Format(kIDFormatString, resultsCount);
            }
        }

        /// <summary>
        /// Writes translated strings back into the placeholders. Entry n of replacements replaces
        /// placeholder n, theToks[n+1] holds that string's tag tokens, and idfinder's first group
        /// must capture the index. Shapes are walked in GetFormattedRuns' order, but whole
        /// non-blank table cells go through the paragraph routine.
        /// </summary>
        public void ReplaceRunTexts(List<string> replacements, Regex idfinder, Dictionary<int, List<ITagToken>> theToks)
        {
            // Passed by reference and reset after each paragraph, so it tracks the ordinal of each
            // paragraph's first portion in the same numbering that rid attributes use.
            int runId = 1;
            List<int> exportedHashes = new List<int>();
            for (int i = 0; i < Presentation.Slides.Count; i++)
            {
                foreach (ShapeEx sh in Presentation.Slides[i].Shapes)
                {
                    if (sh is Aspose.Slides.Pptx.SmartArt.SmartArtEx)
                    {
                        Aspose.Slides.Pptx.SmartArt.SmartArtEx smartart = (Aspose.Slides.Pptx.SmartArt.SmartArtEx)sh;
                        for (int j = 0; j < smartart.AllNodes.Count; j++)
                        {
                            Aspose.Slides.Pptx.SmartArt.SmartArtNodeEx node = smartart.AllNodes[j];
                            if (node.TextFrame != null)
                            {
                                ProcessParagraphsExport(node.TextFrame.Paragraphs, exportedHashes, ref runId, replacements, idfinder, theToks);
                            }
                        }
                    }
                    if (sh is Aspose.Slides.Pptx.TableEx)
                    {
                        Aspose.Slides.Pptx.TableEx tbl = sh as Aspose.Slides.Pptx.TableEx;
                        for (int r = 0; r < tbl.Rows.Count; r++)
                        {
                            for (int c = 0; c < tbl.Columns.Count; c++)
                            {
                                if (tbl[c, r].TextFrame.Text.Trim() != "")
                                {
                                    ProcessParagraphsExport(tbl[c, r].TextFrame.Paragraphs, exportedHashes, ref runId, replacements, idfinder, theToks);
                                }
                            }
                        }
                    }
                }
                TextFrameEx[] allTextboxes = SlideUtil.GetAllTextBoxes(Presentation.Slides[i]);
                {
                    for (int j = 0; j < allTextboxes.Length; j++)
                    {
                        ProcessParagraphsExport(allTextboxes[j].Paragraphs, exportedHashes, ref runId, replacements, idfinder, theToks);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces placeholders within one text frame. Consecutive runs that carry the same index
        /// share one replacement string, and curRunIndex shows how far into it they have got. Each
        /// replaced run receives the next slice, and any text left over is appended as new
        /// portions. After each paragraph, the recorded fonts are applied to the replaced portions
        /// in order.
        /// </summary>
        private void ProcessParagraphsExport(ParagraphExCollection paragraphs, List<int> exportedHashes, ref int runId, List<string> replacements, Regex idfinder, Dictionary<int, List<ITagToken>> theToks)
        {
            int replacementIndex = 0;
            int curRunIndex = 0;
            List<PortionEx> theFonts = new List<PortionEx>();
            List<int> replacementPorts = new List<int>();
            List<ITagToken> usedToks = new List<ITagToken>();
            foreach (ParagraphEx para in paragraphs)
            {
                PortionEx theFont = null;
                int exportedHashesCount = exportedHashes.Count;
                foreach (PortionEx run in para.Portions)
                {
                    if (!exportedHashes.Contains(run.GetHashCode()))
                    {
                        if (idfinder.IsMatch(run.Text))
                        {
                            // The paragraph's first placeholder run provides the default
                            // formatting for every slice.
                            if (theFont == null)
                            {
                                theFont = run;
                            }
                            // A new index means a new replacement string, so the read position and
                            // the record of used tokens start again.
                            if (replacementIndex != int.Parse(idfinder.Match(run.Text).Groups[1].Value)) { curRunIndex = 0; usedToks.Clear(); }
                            replacementIndex = int.Parse(idfinder.Match(run.Text).Groups[1].Value);
                            PortionEx theNewFont = new PortionEx();
                            CopyFontProps(theNewFont, theFont);
                            if (replacementIndex < replacements.Count)
                            {
                                // A continuation run is replaced in full. The first run keeps its
                                // leading spaces and tabs, which GetFormattedRuns left in front of
                                // the placeholder.
                                run.Text = run.Text.Replace(curRunIndex != 0 ? run.Text : run.Text.TrimStart(' ', '\t'), ReplacementText(replacementIndex, replacements[replacementIndex], ref curRunIndex, theToks, ref usedToks, ref theNewFont, runId, para, run, exportedHashes, idfinder));
                            }
                            else
                            {
                                // A placeholder whose index has no replacement is emptied.
                                run.Text = "";
                            }
                            replacementPorts.Add(run.GetHashCode());
                            theFonts.Add(theNewFont);
                        }
                        exportedHashes.Add(run.GetHashCode());
                        // Once the index reaches the end of replacements, the whole frame stops,
                        // including its later paragraphs. With an empty list this happens after
                        // the first portion visited.
                        if (replacementIndex >= replacements.Count)
                        {
                            return;
                        }
                    }

                }
                // Runs only when this paragraph visited new portions and wrote at least one
                // replacement.
                if (exportedHashes.Count != exportedHashesCount && theFonts.Count > 0)
                {
                    // Appends one new portion per remaining slice until the current replacement
                    // string is used up.
                    while (replacementIndex < replacements.Count && curRunIndex < replacements[replacementIndex].Length)
                    {
                        PortionEx theNewFont = new PortionEx();
                        PortionEx appendedPortion = new PortionEx();
                        if (theFont != null)
                            CopyFontProps(theNewFont, theFont);
                        appendedPortion.Text = ReplacementText(replacementIndex, replacements[replacementIndex], ref curRunIndex, theToks, ref usedToks, ref theNewFont, runId, para, appendedPortion, exportedHashes, idfinder);
                        para.Portions.Add(appendedPortion);
                        theFonts.Add(theNewFont);
                        replacementPorts.Add(appendedPortion.GetHashCode());
                    }
                    // theFonts and replacementPorts were filled in step, so the n-th replaced
                    // portion found in paragraph order, matched by hash code, gets the n-th font.
                    int idx = 0;
                    for (int i = 0; i < para.Portions.Count; i++)
                    {
                        if (idx < theFonts.Count)
                        {
                            if (replacementPorts.Contains(para.Portions[i].GetHashCode()))
                            {
                                CopyFontProps(para.Portions[i], theFonts[idx]);
                                idx++;
                            }
                        }
                    }
                    curRunIndex = 0;
                    theFonts.Clear();
                    replacementPorts.Clear();
                    usedToks.Clear();
                    replacementIndex = 0;
                }
                // Sets the next ordinal to one more than the number of portions seen. This is the
                // rid of the next paragraph's first portion.
                runId = exportedHashes.Count + 1;
            }
        }

        /// <summary>
        /// Returns the next slice of replacementString starting at curRunIndex and moves
        /// curRunIndex past any tags it consumes. If an opening tag from
        /// theToks[replacementIndex+1] sits right at that position, its rid selects the portion
        /// whose formatting is copied into theFont. The slice then runs up to the tag's partner.
        /// Otherwise the slice runs up to the next unused tag.
        /// </summary>
        private string ReplacementText(int replacementIndex, string replacementString, ref int curRunIndex, Dictionary<int, List<ITagToken>> theToks, ref List<ITagToken> usedToks, ref PortionEx theFont, int curRunId, ParagraphEx para, PortionEx activeRun, List<int> usedPorts, Regex kString)
        {
            bool found = false;
            Regex ridFinder = new Regex("rid=\"([0-9]+)\"");
            ITagToken foundRunTok = null;
            for (int i = 0; i < theToks[replacementIndex + 1].Count; i++)
            {
                // Accepts an unused, non-self-closing tag found exactly at the position. An
                // illegal-character tag is not accepted right after another one. Tokens are
                // checked once in list order, so adjacent tags are consumed only if they appear in
                // that order.
                if (!usedToks.Contains(theToks[replacementIndex + 1][i]) && replacementString.IndexOf(theToks[replacementIndex + 1][i].Content, curRunIndex) == curRunIndex && theToks[replacementIndex + 1][i].Type != TagType.SelfClosing && theToks[replacementIndex + 1][i].Name != "comment" && theToks[replacementIndex + 1][i].Name != "field" && (!(WordIllegalCharacters.IsIllegalCharTag(theToks[replacementIndex + 1][i])) || usedToks.Count <= 0 || !WordIllegalCharacters.IsIllegalCharTag(usedToks[usedToks.Count - 1])))
                {
                    found = true;
                    foundRunTok = theToks[replacementIndex + 1][i];
                    curRunIndex += foundRunTok.Content.Length;
                    usedToks.Add(foundRunTok);
                }
                else if (!usedToks.Contains(theToks[replacementIndex + 1][i]) && replacementString.IndexOf(theToks[replacementIndex + 1][i].Content, curRunIndex) == curRunIndex && theToks[replacementIndex + 1][i].Name == "comment")
                {
                    foundRunTok = theToks[replacementIndex + 1][i];
                    curRunIndex += foundRunTok.Content.Length;
                    usedToks.Add(foundRunTok);
                }
                else if (!usedToks.Contains(theToks[replacementIndex + 1][i]) && replacementString.IndexOf(theToks[replacementIndex + 1][i].Content, curRunIndex) == curRunIndex && theToks[replacementIndex + 1][i].Name == "field")
                {
                    foundRunTok = theToks[replacementIndex + 1][i];
                    curRunIndex += foundRunTok.Content.Length;
                    usedToks.Add(foundRunTok);
                }
            }
            if (found)
            {
                // The rid is read from the last accepted tag.
                int foundRunId = int.Parse(ridFinder.Match(foundRunTok.Content).Groups[1].Value);
                List<int> checkedPlaceholders = new List<int>();
                // Counts the paragraph's distinct portions upward from curRunId until the count
                // reaches the rid. If none matches, theFont keeps the copy of the first
                // placeholder run's font.
                foreach (PortionEx run in para.Portions)
                {
                    if (!checkedPlaceholders.Contains(run.GetHashCode()))
                    {
                        checkedPlaceholders.Add(run.GetHashCode());
                        if (curRunId == foundRunId)
                        {
                            CopyFontProps(theFont, run);
                            break;
                        }
                        curRunId++;
                    }
                }
                int nextRunFaundRunIndex = curRunIndex;
                ITagToken foundPairToken = null;
                for (int i = 0; i < theToks[replacementIndex + 1].Count; i++)
                {
                    if (foundRunTok.IsPartnerOf(theToks[replacementIndex + 1][i]))
                    {
                        foundPairToken = theToks[replacementIndex + 1][i];
                        break;
                    }
                }
                // With no partner, nextRunFaundRunIndex stays at curRunIndex, so the slice is
                // empty.
                if (foundPairToken != null)
                {
                    nextRunFaundRunIndex = replacementString.IndexOf(foundPairToken.Content, curRunIndex);
                    usedToks.Add(foundPairToken);
                }
                // For example, with "Hi <span …>there</span>!", the first call finds no tag at 0
                // and returns "Hi ". The second call consumes the span tag, returns "there" and
                // moves past the closing tag. The third call returns "!".
                string replacementText = replacementString.Substring(curRunIndex, nextRunFaundRunIndex - curRunIndex);
                if (foundPairToken != null)
                {
                    curRunIndex = replacementString.IndexOf(foundPairToken.Content, curRunIndex) + foundPairToken.Content.Length;
                }
                // Steps over self-closing, placeholder and closing tags that come right after the
                // slice, so the next call starts on text or an opening tag.
                for (int i = 0; i < theToks[replacementIndex + 1].Count; i++)
                {
                    if (!WordIllegalCharacters.IsIllegalCharTag(theToks[replacementIndex + 1][i]) && !usedToks.Contains(theToks[replacementIndex + 1][i]) && replacementString.IndexOf(theToks[replacementIndex + 1][i].Content, curRunIndex) == curRunIndex)
                    {
                        if (theToks[replacementIndex + 1][i].Type == TagType.SelfClosing || theToks[replacementIndex + 1][i].Type == TagType.Placeholder || theToks[replacementIndex + 1][i].Type == TagType.Closing)
                        {
                            curRunIndex += theToks[replacementIndex + 1][i].Content.Length;
                            usedToks.Add(theToks[replacementIndex + 1][i]);
                        }
                    }
                }
                replacementText = WordIllegalCharacters.XmlEncodeIllegalCharTags(replacementText);
                return WordIllegalCharacters.UntagIllegalChars(XmlNodeCreator.FromXmlText(replacementText));
            }
            // No tag here: the slice ends at the nearest later unused tag, or at the end of the
            // string.
            int nextTokenIndex = replacementString.Length;
            for (int i = 0; i < theToks[replacementIndex + 1].Count; i++)
            {
                if (!WordIllegalCharacters.IsIllegalCharTag(theToks[replacementIndex + 1][i]) && !usedToks.Contains(theToks[replacementIndex + 1][i]) && replacementString.IndexOf(theToks[replacementIndex + 1][i].Content, curRunIndex) > curRunIndex && replacementString.IndexOf(theToks[replacementIndex + 1][i].Content, curRunIndex) < nextTokenIndex)
                {
                    nextTokenIndex = replacementString.IndexOf(theToks[replacementIndex + 1][i].Content, curRunIndex);
                }
            }
            string replText = replacementString.Substring(curRunIndex, nextTokenIndex - curRunIndex);
            curRunIndex = nextTokenIndex;
            for (int i = 0; i < theToks[replacementIndex + 1].Count; i++)
            {
                if (!WordIllegalCharacters.IsIllegalCharTag(theToks[replacementIndex + 1][i]) && !usedToks.Contains(theToks[replacementIndex + 1][i]) && replacementString.IndexOf(theToks[replacementIndex + 1][i].Content, curRunIndex) == curRunIndex)
                {
                    if (theToks[replacementIndex + 1][i].Type == TagType.SelfClosing || theToks[replacementIndex + 1][i].Type == TagType.Placeholder || theToks[replacementIndex + 1][i].Type == TagType.Closing)
                    {
                        curRunIndex += theToks[replacementIndex + 1][i].Content.Length;
                        usedToks.Add(theToks[replacementIndex + 1][i]);
                    }
                }
            }
            replText = WordIllegalCharacters.XmlEncodeIllegalCharTags(replText);
            return WordIllegalCharacters.UntagIllegalChars(XmlNodeCreator.FromXmlText(replText));
        }
        #endregion Id and formatting output methods

        #region Props

        /// <summary>
        /// Counts the formatting properties in which run differs from paraFont. Callers only check
        /// whether the count is above zero. ComplexScriptFont is compared three times.
        /// </summary>
        private int DifferentProps(PortionEx run, PortionEx paraFont)
        {
            int count = Convert.ToInt32(run.RawComplexScriptFont != paraFont.RawComplexScriptFont);
            count += Convert.ToInt32(run.RawComplexScriptFont != paraFont.RawComplexScriptFont);
            count += Convert.ToInt32(run.RawComplexScriptFont != paraFont.RawComplexScriptFont);
            count += Convert.ToInt32(run.RawEastAsianFont != paraFont.RawEastAsianFont);
            count += Convert.ToInt32(run.RawIsHardUnderlineFill != paraFont.RawIsHardUnderlineFill);
            count += Convert.ToInt32(run.RawIsHardUnderlineLine != paraFont.RawIsHardUnderlineLine);
            count += Convert.ToInt32(run.RawKumimoji != paraFont.RawKumimoji);
            count += Convert.ToInt32(run.RawLatinFont != paraFont.RawLatinFont);
            count += Convert.ToInt32(run.RawNormaliseHeight != paraFont.RawNormaliseHeight);
            count += Convert.ToInt32(run.RawProofDisabled != paraFont.RawProofDisabled);
            // NaN never equals NaN, so the extra test stops two NaN values from counting as a
            // difference.
            count += Convert.ToInt32(run.RawSpacing != paraFont.RawSpacing && (!Double.IsNaN(run.RawSpacing) || !Double.IsNaN(paraFont.RawSpacing)));
            count += Convert.ToInt32(run.RawEscapement != paraFont.RawEscapement && (!Double.IsNaN(run.RawEscapement) || !Double.IsNaN(paraFont.RawEscapement)));
            count += Convert.ToInt32(run.RawKerningMinimalSize != paraFont.RawKerningMinimalSize && (!Double.IsNaN(run.RawKerningMinimalSize) || !Double.IsNaN(paraFont.RawKerningMinimalSize)));
            count += Convert.ToInt32(run.RawStrikethroughType != paraFont.RawStrikethroughType);
            count += Convert.ToInt32(run.RawSymbolFont != paraFont.RawSymbolFont);
            count += Convert.ToInt32(run.RawTextCapType != paraFont.RawTextCapType);
            // Counts any underline other than none, single or undefined, without comparing it to
            // paraFont, since the span styles only express plain underline.
            count += Convert.ToInt32((run.RawFontUnderline != TextUnderlineTypeEx.None && run.RawFontUnderline != TextUnderlineTypeEx.Single && run.RawFontUnderline != TextUnderlineTypeEx.NotDefined));
            count += Convert.ToInt32(run.Field != paraFont.Field);
            if (run.Field != null && paraFont.Field != null)
            {
                count += Convert.ToInt32(run.Field.Type != paraFont.Field.Type);
            }
            count += Convert.ToInt32(run.BookmarkId != paraFont.BookmarkId);
            count += Convert.ToInt32(run.SmartTagClean != paraFont.SmartTagClean);
            count += DifferentEffectFormat(run.EffectFormat, paraFont.EffectFormat);
            count += DifferentLineFormat(run.LineFormat, paraFont.LineFormat);
            count += DifferentFillFormat(run.FillFormat, paraFont.FillFormat);
            count += DifferentLineFormat(run.UnderlineLineFormat, paraFont.UnderlineLineFormat);
            count += DifferentFillFormat(run.UnderlineFillFormat, paraFont.UnderlineFillFormat);
            count += Convert.ToInt32(run.HLinkClick != paraFont.HLinkClick);
            return count;
        }

        /// <summary>
        /// A change of fill type counts only when the run's fill is not Solid. A different solid
        /// colour is written as a color style instead.
        /// </summary>
        private int DifferentFillFormat(FillFormatEx newFill, FillFormatEx fill)
        {
            int count = Convert.ToInt32(newFill.FillType != fill.FillType && newFill.FillType != FillTypeEx.Solid);
            count += Convert.ToInt32(newFill.PatternFormat.BackColorFormat.Color != fill.PatternFormat.BackColorFormat.Color);
            count += Convert.ToInt32(newFill.PatternFormat.BackColorFormat.Saturation != fill.PatternFormat.BackColorFormat.Saturation);
            count += Convert.ToInt32(newFill.RotateWithShape != fill.RotateWithShape);
            return count;
        }

        /// <summary>
        /// Counts differing line properties. The NaN guard on MiterLimit and Width works as it does
        /// in DifferentProps.
        /// </summary>
        private int DifferentLineFormat(LineFormatEx newLine, LineFormatEx line)
        {
            int count = Convert.ToInt32(newLine.Alignment != line.Alignment);
            count += Convert.ToInt32(newLine.BeginArrowheadLength != line.BeginArrowheadLength);
            count += Convert.ToInt32(newLine.BeginArrowheadStyle != line.BeginArrowheadStyle);
            count += Convert.ToInt32(newLine.BeginArrowheadWidth != line.BeginArrowheadWidth);
            count += Convert.ToInt32(newLine.CapStyle != line.CapStyle);
            count += Convert.ToInt32(newLine.CustomDashPattern != line.CustomDashPattern);
            count += Convert.ToInt32(newLine.DashStyle != line.DashStyle);
            count += Convert.ToInt32(newLine.EndArrowheadLength != line.EndArrowheadLength);
            count += Convert.ToInt32(newLine.EndArrowheadStyle != line.EndArrowheadStyle);
            count += Convert.ToInt32(newLine.EndArrowheadWidth != line.EndArrowheadWidth);
            count += Convert.ToInt32(newLine.JoinStyle != line.JoinStyle);
            count += Convert.ToInt32(newLine.MiterLimit != line.MiterLimit && (!float.IsNaN(newLine.MiterLimit) || !float.IsNaN(line.MiterLimit)) );
            count += Convert.ToInt32(newLine.Style != line.Style);
            count += Convert.ToInt32(newLine.Width != line.Width && (!Double.IsNaN(newLine.Width) || !Double.IsNaN(line.Width)));
            return count;
        }

        /// <summary>
        /// Counts effect slots whose values differ between the two effect formats.
        /// </summary>
        private int DifferentEffectFormat(EffectFormatEx efeNew, EffectFormatEx efe)
        {
            int count = Convert.ToInt32(efeNew.BlurEffect != efe.BlurEffect);
            count += Convert.ToInt32(efeNew.FillOverlayEffect != efe.FillOverlayEffect);
            count += Convert.ToInt32(efeNew.GlowEffect != efe.GlowEffect);
            count += Convert.ToInt32(efeNew.InnerShadowEffect != efe.InnerShadowEffect);
            count += Convert.ToInt32(efeNew.OuterShadowEffect != efe.OuterShadowEffect);
            count += Convert.ToInt32(efeNew.PresetShadowEffect != efe.PresetShadowEffect);
            count += Convert.ToInt32(efeNew.ReflectionEffect != efe.ReflectionEffect);
            count += Convert.ToInt32(efeNew.SoftEdgeEffect != efe.SoftEdgeEffect);
            return count;
        }

        /// <summary>
        /// Copies formatting from theFont onto theNewFont, the first argument. It sets the
        /// properties that DifferentProps compares, plus bold, italic and font height. The field
        /// type is copied only when both portions have a field.
        /// </summary>
        private void CopyFontProps(PortionEx theNewFont, PortionEx theFont)
        {
            CopyEffectFormat(theNewFont.EffectFormat, theFont.EffectFormat);
            if (theNewFont.Field != null && theFont.Field != null)
            {
                theNewFont.Field.Type = theFont.Field.Type; // field
            }
            theNewFont.HLinkClick = theFont.HLinkClick; // field
            theNewFont.HLinkMouseOver = theFont.HLinkMouseOver; // field
            theNewFont.BookmarkId = theFont.BookmarkId; // bookmark
            theNewFont.SmartTagClean = theFont.SmartTagClean; //smarttags
            theNewFont.RawComplexScriptFont = theFont.RawComplexScriptFont; //font
            theNewFont.RawEastAsianFont = theFont.RawEastAsianFont; //font
            theNewFont.RawIsHardUnderlineFill = theFont.RawIsHardUnderlineFill; //UnderlineFormat
            theNewFont.RawIsHardUnderlineLine = theFont.RawIsHardUnderlineLine; //UnderlineFormat
            theNewFont.RawKumimoji = theFont.RawKumimoji;
            theNewFont.RawLatinFont = theFont.RawLatinFont; //font
            theNewFont.RawNormaliseHeight = theFont.RawNormaliseHeight;
            theNewFont.RawProofDisabled = theFont.RawProofDisabled;
            theNewFont.RawStrikethroughType = theFont.RawStrikethroughType;
            theNewFont.RawSymbolFont = theFont.RawSymbolFont;
            theNewFont.RawTextCapType = theFont.RawTextCapType;
            theNewFont.RawFontUnderline = theFont.RawFontUnderline;
            theNewFont.RawFontBold = theFont.RawFontBold;
            theNewFont.RawFontItalic = theFont.RawFontItalic;
            theNewFont.RawFontHeight = theFont.RawFontHeight;
            CopyFillFormat(theNewFont.FillFormat, theFont.FillFormat);
            CopyLineFormat(theNewFont.LineFormat, theFont.LineFormat);
            CopyFillFormat(theNewFont.UnderlineFillFormat, theFont.UnderlineFillFormat);
            CopyLineFormat(theNewFont.UnderlineLineFormat, theFont.UnderlineLineFormat);
            // A highlight is copied only when the source defines one. The colour type is set only
            // if the target has none yet.
            if (theFont.HighlightColor.ColorType != NillableColorType.NotDefined)
            {
                if (theNewFont.HighlightColor.ColorType == NillableColorType.NotDefined)
                {
                    theNewFont.HighlightColor.ColorType = theFont.HighlightColor.ColorType;
                }
                theNewFont.HighlightColor.Color = theFont.HighlightColor.Color;
                theNewFont.HighlightColor.Saturation = theFont.HighlightColor.Saturation;
            }
        }

        /// <summary>
        /// Copies the fill type, the pattern back colour, rotation and the solid colour with its
        /// saturation.
        /// </summary>
        private void CopyFillFormat(FillFormatEx newFill, FillFormatEx fill)
        {
            newFill.FillType = fill.FillType;
            newFill.PatternFormat.BackColorFormat.Color = fill.PatternFormat.BackColorFormat.Color;
            newFill.PatternFormat.BackColorFormat.Saturation = fill.PatternFormat.BackColorFormat.Saturation;
            newFill.RotateWithShape = fill.RotateWithShape;
            newFill.SolidFillColor.Color = fill.SolidFillColor.Color;
            newFill.SolidFillColor.Saturation = fill.SolidFillColor.Saturation;
        }

        /// <summary>
        /// Copies every line property that DifferentLineFormat compares.
        /// </summary>
        private void CopyLineFormat(LineFormatEx newLine, LineFormatEx line)
        {
            newLine.Alignment = line.Alignment;
            newLine.BeginArrowheadLength = line.BeginArrowheadLength;
            newLine.BeginArrowheadStyle = line.BeginArrowheadStyle;
            newLine.BeginArrowheadWidth = line.BeginArrowheadWidth;
            newLine.CapStyle = line.CapStyle;
            newLine.CustomDashPattern = line.CustomDashPattern;
            newLine.DashStyle = line.DashStyle;
            newLine.EndArrowheadLength = line.EndArrowheadLength;
            newLine.EndArrowheadStyle = line.EndArrowheadStyle;
            newLine.EndArrowheadWidth = line.EndArrowheadWidth;
            newLine.JoinStyle = line.JoinStyle;
            newLine.MiterLimit = line.MiterLimit;
            newLine.Style = line.Style;
            newLine.Width = line.Width;
        }

        /// <summary>
        /// Copies every effect slot that DifferentEffectFormat compares.
        /// </summary>
        private void CopyEffectFormat(EffectFormatEx efeNew, EffectFormatEx efe)
        {
            efeNew.BlurEffect = efe.BlurEffect;
            efeNew.FillOverlayEffect = efe.FillOverlayEffect;
            efeNew.GlowEffect = efe.GlowEffect;
            efeNew.InnerShadowEffect = efe.InnerShadowEffect;
            efeNew.OuterShadowEffect = efe.OuterShadowEffect;
            efeNew.PresetShadowEffect = efe.PresetShadowEffect;
            efeNew.ReflectionEffect = efe.ReflectionEffect;
            efeNew.SoftEdgeEffect = efe.SoftEdgeEffect;
        }
        #endregion Props
    }
}
