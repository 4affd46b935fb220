/*
 * Edits a tokenized string (text interleaved with tag tokens) in a WPF RichTextBox. The string is
 * rendered as one paragraph of Runs and tag containers, and that paragraph is parsed back into a
 * string on every text change. BuildFlowDocument and MakeParagraphGuts go from string to document;
 * ParseParagraphGuts and ParseInlines go back. OnTextChanged compares the old and new strings,
 * raises TokenizedStringChange and restarts the background spell check. The shared IsParsing flag
 * keeps the control's own rebuilds from being parsed again. Key and mouse handlers route shortcuts
 * through CommandRouter to Responder, and the clipboard handlers carry the tokenized string so
 * tags survive copy and paste.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Web;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Text.RegularExpressions;
using System.Windows.Media;
using System.Windows;
using System.Windows.Input;
using TELTATRO.LingoEditorKit;

using TELTATRO.AppKit;
using TELTATRO.ControlsKit;
using TELTATRO.RibbonKit;
using TELTATRO.TextUtilitiesKit;
using TELTATRO.CoreKit;
using TELTATRO.SpellCheckKit;
using TELTATRO.XmlKit;
using TELTATRO.XmlTextKit;
using TELTATRO.LingoTranslationMemoryInterfaceKit;
using TELTATRO.LingoMdiEditorApi;

namespace TELTATRO.LingoEditorKit
{
	/// <summary>
	/// A rich text box that holds one tokenized segment and takes part in find and replace through
	/// IFindAndReplaceable.
	/// </summary>
	public class TokenizedTextBox : RichTextBox, IFindAndReplaceable
	{
	    #region Public Methods

	    #region IFindAndReplaceable Members

	    public FindSelection GetCurrentFindSelection()
		{
			throw new NotImplementedException();
		}

		public FindSelection Find(FindAndReplaceContext fc)
		{
			return Find(fc, true, null);
		}
		/// <summary>
		/// Looks for the next match, starting at startPos if given and otherwise at the end of the
		/// selection. The start is only set when Selection and its End exist. Returns null when the
		/// box is filtered out or nothing is found; otherwise returns the match, optionally
		/// selecting it.
		/// </summary>
		public FindSelection Find(FindAndReplaceContext fc, bool select, TextPointer startPos)
		{
            // Continues only when SearchSource is null or equals IsSource. For example,
            // SearchSource = false on a source box returns null, so a search can target source
            // boxes, target boxes, or both.
            if (fc.SearchSource != null && !(((bool)fc.SearchSource && IsSource) || (!(bool)fc.SearchSource && !IsSource))) return null;
            FindAndReplaceManager _frm = new FindAndReplaceManager(this.Document);

            if (Selection != null && Selection.End != null)
			    _frm.CurrentPosition = startPos == null ? Selection.End : startPos;
			// Builds the find options from the context flags: MatchCase and MatchWholeWord both
			// true set both bits, and both false gives no options.
			FindOptions _fo = (FindOptions) (((fc.MatchCase) ? FindOptions.MatchCase : 0) | ((fc.MatchWholeWord) ? FindOptions.MatchWholeWord : 0));
			TextRange _tr = _frm.FindNext(fc.Regex, fc.Phrase, _fo);

			// A null or empty range means there is no further hit, and the caller gets null.
			if (_tr == null || _tr.IsEmpty) return null;

			FindSelection _fs = new FindSelection();
			_fs.Phrase = _tr.Text;
			// The node range holds symbol offsets from the document start rather than XML node
			// indices (see TextRange2XmlNodeRange).
			_fs.NodeRange = TextRange2XmlNodeRange(_tr);
			_fs.CanReplace = SupportsReplace;
			_fs.SupportsFullTextSearch = false;
			_fs.Length = _tr.Text.Length;

			// The default start position is Selection.End, so selecting the hit makes the next
			// Find call continue after it.
			if (select)
			{
				Selection.Select(_tr.Start, _tr.End);
			}

			return _fs;
		}

		public void Replace(FindAndReplaceContext fc)
		{
            if (fc.SearchSource != null && !(((bool)fc.SearchSource && IsSource) || (!(bool)fc.SearchSource && !IsSource))) return;
            FindAndReplaceManager _frm = new FindAndReplaceManager(this.Document);

            FindOptions _fo = (FindOptions)(((fc.MatchCase) ? FindOptions.MatchCase : 0) | ((fc.MatchWholeWord) ? FindOptions.MatchWholeWord : 0));
            TextRange _tr = _frm.Replace(fc.Regex, fc.Phrase, fc.ReplacePhrase, _fo);
			
			_tr.Select(_tr.Start, _tr.End);
		}
		/// <summary>
		/// Replaces every match in the document and returns the count, or 0 when the SearchSource
		/// filter excludes this box. The per-range callback does nothing.
		/// </summary>
		public int ReplaceAll(FindAndReplaceContext fc)
		{
            if (fc.SearchSource != null && !(((bool)fc.SearchSource && IsSource) || (!(bool)fc.SearchSource && !IsSource))) return 0;

			FindOptions _fo = (FindOptions)(((fc.MatchCase) ? FindOptions.MatchCase : 0) | ((fc.MatchWholeWord) ? FindOptions.MatchWholeWord : 0));
            FindAndReplaceManager _frm = new FindAndReplaceManager(this.Document);
            int _replaced = _frm.ReplaceAll(fc.Regex, fc.Phrase, fc.ReplacePhrase, _fo, tr => { });
            return _replaced;
		}


		public bool OpenForFullTextSearch(FindAndReplaceContext fc)
		{
			throw new NotImplementedException();
		}


		public void SetStartFindSelection()
		{
			throw new NotImplementedException();
		}
		/// <summary>
		/// Replace is offered only while the box is editable.
		/// </summary>
		public bool SupportsReplace
		{
			get
			{
				return !IsReadOnly;
			}
		}
		#endregion

		/// <summary>
		/// Encodes the range as a two-element path: the start and end offsets counted in symbols
		/// from the document start. Element boundaries count as symbols, so offsets are larger than
		/// plain character counts.
		/// </summary>
		protected XmlNodeRange TextRange2XmlNodeRange(TextRange tr)
		{
			// assume the text box will never have anything but 1 paragraph
			XmlNodePath from = new XmlNodePath(new List<int>() { Document.ContentStart.GetOffsetToPosition(tr.Start), Document.ContentStart.GetOffsetToPosition(tr.End) });
			return new XmlNodeRange(from);
		}

		protected TextRange XmlNodeRange2TextRange(XmlNodeRange xnr)
		{
			// assume the text box will never have anything but 1 paragraph
			XmlNodePath from = xnr.FromPath;
			XmlNodePath to = xnr.ToPath;
			throw new NotImplementedException();
		}
	    #endregion

		/// <summary>
		/// Raised by OnTextChanged and DoPaste with the previous and the new tokenized string.
		/// </summary>
		public event TokenizedStringChangeHandler TokenizedStringChange;

		public static readonly RoutedEvent TokenizedStringChangedEvent = EventManager.RegisterRoutedEvent("TokenizedStringChangedEvent", RoutingStrategy.Bubble, typeof(TokenizedStringChangeHandler), typeof(TokenizedTextBox));


		#region Auto-Implemented Properties
		public IResponder Responder { get; set; }
		/// <summary>
		/// Set while the control itself rewrites the document (BuildFlowDocument, MarkSpellCheck).
		/// OnTextChanged skips parsing in that state unless IsModifying is also set.
		/// </summary>
		public bool IsParsing { get; set; }
		/// <summary>
		/// When true together with IsParsing, OnTextChanged still parses but ignores an empty
		/// result.
		/// </summary>
		public bool IsModifying { get; set; }
		/// <summary>
		/// Stored in a dependency property declared on TokenizedTextBoxView. Source boxes skip
		/// spell checking and are told apart by the Find filter, and a change refreshes AllowDrop
		/// in OnPropertyChanged.
		/// </summary>
		public bool IsSource
		{
            get
            {
                return (bool)GetValue(TokenizedTextBoxView.IsSourceProperty);
            }
			set
			{
                SetValue(TokenizedTextBoxView.IsSourceProperty, value);
			}
		}

        /// <summary>
        /// Changing this dependency property goes through OnPropertyChanged, which stops the spell
        /// check and clears its markers, or starts a new pass.
        /// </summary>
        protected bool SpellCheckEnabled
        {
            get
            {
                return (bool)GetValue(TokenizedTextBoxView.SpellCheckEnabledProperty);
            }
            set
            {
                SetValue(TokenizedTextBoxView.SpellCheckEnabledProperty, value);
            }
        }

		/// <summary>
		/// These templates are handed to every TokenUIContainer that CreateTagContainer builds for
		/// a visible tag.
		/// </summary>
		public DataTemplate AtomicTemplate { get; set; }
		public DataTemplate OpenTemplate { get; set; }
		public DataTemplate CloseTemplate { get; set; }
		#endregion
		
		#region Backing Fields
		/// <summary>
		/// The string the document currently mirrors. OnTextChanged replaces it directly with the
		/// parsed result, bypassing the rebuilding setter.
		/// </summary>
		ITokenizedString mTokenizedString;
		ITokenizedString mSelectedString;
		/// <summary>
		/// The reference segment. Its tags decide which pasted tags are accepted, its formatting
		/// tags feed InlineStyles and the tag finder in ParseInlines, and its display text supplies
		/// Numbers.
		/// </summary>
		ITokenizedString mOriginalTaggedString;
		/// <summary>
		/// Cached on first read of InlineStyles and kept afterwards.
		/// </summary>
		InlineWYSIWYGTagStyles mInlineStyles;
		List<string> mNumbers;
		/// <summary>
		/// Caret offset recorded on Up/Down key-down. OnPreviewKeyUp compares it with the new
		/// offset to tell whether the caret moved.
		/// </summary>
		int mCurrentCursorPosition;
		/// <summary>
		/// Formatting tags requested by Ctrl shortcuts. They collect while Ctrl is held and are
		/// cleared when a key is pressed without Ctrl or once a matching style has been applied.
		/// </summary>
		List<InlineWYSIWYGTags> mRequestedTags;
		#endregion
	    
		#region Properties
		/// <summary>
		/// Never returns null: an unset field reads as the empty tokenized string.
		/// </summary>
		public ITokenizedString TokenizedString
		{
			get { return mTokenizedString ?? TELTATRO.TextUtilitiesKit.TokenizedString.Empty; }
			set
			{
                // Setting an equal string does nothing. Any other value rebuilds the whole
                // document and restarts spell checking. The rebuild runs under IsParsing, so it
                // does not raise TokenizedStringChange.
                if (mTokenizedString != null && mTokenizedString.Equals(value)) return;
				mTokenizedString = value;
				BuildFlowDocument(mTokenizedString);
                BeginSpellCheck();
			}
		}

		/// <summary>
		/// The getter replaces a null field with the empty string. The setter recomputes Numbers
		/// from the new value.
		/// </summary>
		public ITokenizedString OriginalTaggedString
		{
			get
			{
				if (mOriginalTaggedString == null)
					mOriginalTaggedString = TELTATRO.TextUtilitiesKit.TokenizedString.Empty;
                    return mOriginalTaggedString;
			}
			set
			{
				mOriginalTaggedString = value;
				IdentifyNumbers();
			}
		}

		/// <summary>
		/// The word around the caret, recomputed on each selection change. GetCurrentSpellError
		/// matches spell errors against it.
		/// </summary>
		public string StringWithCursorOn { get; private set; }

		/// <summary>
		/// Number of context menu items present the first time the menu opens. Later openings strip
		/// anything above that count before adding spell suggestions.
		/// </summary>
		protected int ContextMenuItemCount { get; private set; }

		public HighlightTextBoxAdorner Adorner { get; set; }
		/// <summary>
		/// Built once by running IdentifyWYSIWYG over every tag index of OriginalTaggedString and
		/// keeping the tags it collected. Because the OriginalTaggedString getter never returns
		/// null, the build happens on the first read.
		/// </summary>
		public InlineWYSIWYGTagStyles InlineStyles
		{
			get
			{
				if (mInlineStyles == null && OriginalTaggedString != null)
				{
					InlineWYSIWYG _wyw = new InlineWYSIWYG();
					for (int i = 0; i < OriginalTaggedString.Tags.Count; i++)
					{ 
						_wyw.IdentifyWYSIWYG(OriginalTaggedString,i);

					}
					mInlineStyles = _wyw.mCurrentTags;
				}
				return mInlineStyles;
			}
		}

		/// <summary>
		/// Never null. It is empty until OriginalTaggedString is assigned.
		/// </summary>
		public List<string> Numbers
		{
			get
			{
				if (mNumbers == null)
					mNumbers = new List<string>();
				return mNumbers;
			}

		}
		/// <summary>
		/// Tag tokens of the TokenUIContainer inlines placed directly in the first paragraph, in
		/// document order. Containers nested inside Spans are not visited, and the list is empty
		/// when the first block is not a paragraph.
		/// </summary>
		public List<ITagToken> UITagContains
		{
			get
			{
				Paragraph _p = this.Document.Blocks.FirstBlock as Paragraph;

                List<ITagToken> _return = new List<ITagToken>();
				if (_p == null)
					return _return;

				foreach (var Inline in _p.Inlines)
				{
					if (Inline is TokenUIContainer)
					{
						_return.Add(TagFromContainer(Inline as TextElement));
					}
				}
				return _return;

			}
		}
		#endregion

		#region Constructor
		public TokenizedTextBox()
		{
            // Enter does not start new paragraphs, which matters because parsing and most helpers
            // read only the first block. Tab is accepted as text.
            this.AcceptsReturn = false;
            this.AcceptsTab = true;
            this.AutoWordSelection = false;
            IsModifying = false;
			// Lets the embedded tag containers respond to the user instead of being inert.
			IsDocumentEnabled = true;
			mRequestedTags = new List<InlineWYSIWYGTags>();
			// Copy and drag fill the data object through DoSettingData, and pastes and drops go
			// through DoPaste.
			DataObject.AddSettingDataHandler(this, DoSettingData);
			DataObject.AddPastingHandler(this, DoPaste);
			mSelectedString = TELTATRO.TextUtilitiesKit.TokenizedString.Empty;
			mTokenizedString = TELTATRO.TextUtilitiesKit.TokenizedString.Empty;
			StringWithCursorOn = string.Empty;
            //Initialize SpellCheck
            SpellDictionaryManager = new SpellDictionaryManager();
            // The "Squiggler" resource is a 1-pixel red underline. InitRedDashCollection later
            // makes its pen dashed and uses it to mark misspelled words.
            Resources["Squiggler"] = new TextDecoration(TextDecorationLocation.Underline, new Pen(Brushes.Red, 1), 1, TextDecorationUnit.FontRecommended, TextDecorationUnit.FontRecommended);
		}
		#endregion

        #region Protected Methods
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Remembers the caret offset before an Up/Down move. If OnPreviewKeyUp finds it
            // unchanged, the caret was already on the first or last line and the move goes to
            // another segment.
            if (e.Key == Key.Up || e.Key == Key.Down)
            {
                mCurrentCursorPosition = GetRealOffsetFromContentStart();
            }

            #region Text Formatting Shortcuts

            #region Identifying Shortcut Keys

            // Formatting shortcuts: Ctrl+B, Ctrl+U, Ctrl+I, Ctrl+= (OemPlus) for subscript and
            // Ctrl+Shift+= for superscript.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                if (Keyboard.IsKeyDown(Key.U) || Keyboard.IsKeyDown(Key.B) || Keyboard.IsKeyDown(Key.I) || Keyboard.IsKeyDown(Key.OemPlus) ||
                    ((Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)) && Keyboard.IsKeyDown(Key.OemPlus)))
                {
                    // A shortcut is taken over only when InlineStyles holds a style for that
                    // single tag. Otherwise the key falls through to base handling.
                    if ((Keyboard.IsKeyDown(Key.B) && InlineStyles.Contains(new List<InlineWYSIWYGTags> { InlineWYSIWYGTags.Bold }))
                        || (Keyboard.IsKeyDown(Key.U) && InlineStyles.Contains(new List<InlineWYSIWYGTags> { InlineWYSIWYGTags.Underline }))
                        || (Keyboard.IsKeyDown(Key.I) && InlineStyles.Contains(new List<InlineWYSIWYGTags> { InlineWYSIWYGTags.Italic }))
                        || ((Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)) && Keyboard.IsKeyDown(Key.OemPlus) && InlineStyles.Contains(new List<InlineWYSIWYGTags> { InlineWYSIWYGTags.Superscript }))
                        || (Keyboard.IsKeyDown(Key.OemPlus) && InlineStyles.Contains(new List<InlineWYSIWYGTags> { InlineWYSIWYGTags.Subscript })))
                    {
                        if (Keyboard.IsKeyDown(Key.B) && !mRequestedTags.Contains(InlineWYSIWYGTags.Bold))
                        {
                            mRequestedTags.Add(InlineWYSIWYGTags.Bold);
                        }
                        else if (Keyboard.IsKeyDown(Key.U) && !mRequestedTags.Contains(InlineWYSIWYGTags.Underline))
                        {
                            mRequestedTags.Add(InlineWYSIWYGTags.Underline);
                        }
                        else if (Keyboard.IsKeyDown(Key.I) && !mRequestedTags.Contains(InlineWYSIWYGTags.Italic))
                        {
                            mRequestedTags.Add(InlineWYSIWYGTags.Italic);
                        }
                        else
                        {
                            // With Shift held, the first press requests Superscript and a later
                            // press with Superscript pending adds Subscript. Without Shift,
                            // Subscript is requested.
                            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                            {
                                if (!mRequestedTags.Contains(InlineWYSIWYGTags.Superscript))
                                {
                                    mRequestedTags.Add(InlineWYSIWYGTags.Superscript);
                                }
                                else if (!mRequestedTags.Contains(InlineWYSIWYGTags.Subscript))
                                {
                                    mRequestedTags.Add(InlineWYSIWYGTags.Subscript);
                                }
                            }
                            else if (!mRequestedTags.Contains(InlineWYSIWYGTags.Subscript))
                            {
                                mRequestedTags.Add(InlineWYSIWYGTags.Subscript);
                            }
                        }

                        // Marks the key as handled so the handling that follows the preview does
                        // not see it.
                        e.Handled = true;
                    }
                }
            }
            else
            {
                // Any key pressed without Ctrl drops pending formatting requests.
                mRequestedTags.Clear();
            }

            #endregion

            #region Clear Tag Contents

            // Ctrl+Delete clears the target segment through the command router and skips base key
            // handling.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                if (Keyboard.IsKeyDown(Key.Delete))
                {
                    CommandRouter.TryInvoke(this.Responder, this, new EditClearTargetSegmentCommand());
                    return;
                }
            }
            #endregion

            #region Setting Formatting With Tags

            // Formatting is applied only while the Lingo/ShowTags setting is false, the same
            // setting under which MakeParagraphGuts turns formatting tags into styling instead of
            // visible containers.
            if (mRequestedTags.Count > 0 && !Registry.Shared.GetBool("Lingo/ShowTags", false))
            {
                TextRange textRange = new TextRange(this.Selection.Start, this.Selection.End);
                List<InlineWYSIWYGTags> itemModifyCollection = new List<InlineWYSIWYGTags>();
                SolidColorBrush documentFontColor = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                SolidColorBrush defaultHighlightColor = new SolidColorBrush(Color.FromRgb(255,255,255));
                Object fontsize = 14d;
                InlineWYSIWYGTagFinder _wyw3 = new InlineWYSIWYGTagFinder();
                // Fills itemModifyCollection with the formatting tags already present in the
                // selection. The colour and size arguments start at black, white and 14 and are
                // passed by reference.
                _wyw3.GetValuesForRange(textRange, itemModifyCollection, ref documentFontColor,ref defaultHighlightColor, ref fontsize);           

                for (int i = 0; i < itemModifyCollection.Count; i++)
                {
                    if (mRequestedTags.Contains(itemModifyCollection[i]))
                    {
                        mRequestedTags.Remove(itemModifyCollection[i]);
                    }
                    else
                    {
                        mRequestedTags.Add(itemModifyCollection[i]);
                    }
                }

                // An empty result, such as Ctrl+B on bold text, removes all formatting from the
                // selection.
                if (mRequestedTags.Count == 0)
                {
                    Selection.ClearAllProperties();
                }

                // With no selected text, an empty Run is inserted at the caret and selected, so
                // the style is applied to the place where the next characters go.
                if (string.IsNullOrEmpty(Selection.Text))
                {
                    Run insertRun = new Run("", Selection.Start);
                    Selection.Select(insertRun.ElementStart, insertRun.ElementEnd);

                    // The style is applied only when InlineStyles has an entry for exactly the
                    // requested tag set, located with IndexOf. Without a match the requests stay
                    // pending while Ctrl is held.
                    if (InlineStyles.Contains(mRequestedTags))
                    {
                        InlineWYSIWYG _wyw2 = new InlineWYSIWYG();

                        _wyw2.mCurrentTags.Add(InlineStyles.ElementAt(InlineStyles.IndexOf(mRequestedTags)));
                        _wyw2.mActiveStyles.Add(InlineStyles.ElementAt(InlineStyles.IndexOf(mRequestedTags)).ID);
                        _wyw2.ApplyCurrentTags(insertRun);

                        mRequestedTags.Clear();
                    }
                }
                else
                {
                    // With text selected, the matching style is applied to the whole selection,
                    // and the requests are cleared.
                    if (InlineStyles.Contains(mRequestedTags))
                    {
                        InlineWYSIWYG _wyw2 = new InlineWYSIWYG();
                        _wyw2.ApplyTagsSelection(Selection, InlineStyles.ElementAt(InlineStyles.IndexOf(mRequestedTags)));
                        mRequestedTags.Clear();
                    }
                }
            }

            #endregion

            #endregion

            // Reached for every key except Ctrl+Delete.
            base.OnPreviewKeyDown(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            #region Tag/Number Shortcut Keys
            // Ctrl with a numpad digit, W, T, K or Delete skips base handling, so the text box
            // does not act on these keys itself. Ctrl+T and Ctrl+K are acted on in OnPreviewKeyUp.
            if ((e.Key == Key.NumPad0) ||
                    (e.Key == Key.NumPad1) ||
                    (e.Key == Key.NumPad2) ||
                    (e.Key == Key.NumPad3) ||
                    (e.Key == Key.NumPad4) ||
                    (e.Key == Key.NumPad5) ||
                    (e.Key == Key.NumPad6) ||
                    (e.Key == Key.NumPad7) ||
                    (e.Key == Key.NumPad8) ||
                    (e.Key == Key.NumPad9) ||
                    (e.Key == Key.W) ||
                    (e.Key == Key.T) ||
                    (e.Key == Key.K) ||
                    (e.Key == Key.Delete))
            {
                if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    return;
                }
            }
            // Ctrl with a top-row digit is likewise kept away from the base text box.
            if ((e.Key == Key.D0) ||
                    (e.Key == Key.D1) ||
                    (e.Key == Key.D2) ||
                    (e.Key == Key.D3) ||
                    (e.Key == Key.D4) ||
                    (e.Key == Key.D5) ||
                    (e.Key == Key.D6) ||
                    (e.Key == Key.D7) ||
                    (e.Key == Key.D8) ||
                    (e.Key == Key.D9))
            {
                if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    return;
                }
            }
            #endregion

            base.OnKeyDown(e);
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            // Releasing the mouse over a non-empty selection starts a concordance lookup for it.
            if (Selection.Text != "")
            {
                CommandRouter.TryInvoke(this.Responder, this, new ViewConcordanceLookupCommand());
            }

            base.OnMouseUp(e);
        }
        protected override void OnPreviewKeyUp(KeyEventArgs e)
        {
            // Up with Ctrl, or Up that left the caret offset unchanged, moves to the previous
            // segment instead. Example: caret on the only line, Up keeps the offset, so
            // EditMoveUpCommand runs. Adding Shift inserts the translation first.
            if (e.Key == Key.Up)
            {
                // These branches return without calling base, so the key-up stops here.
                if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl) || mCurrentCursorPosition == GetRealOffsetFromContentStart())
                {
                    if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                    {
                        CommandRouter.TryInvoke(this.Responder, this, new EditInsertTranslationMoveUpCommand());
                        return;
                    }

                    CommandRouter.TryInvoke(this.Responder, this, new EditMoveUpCommand());
                    return;
                }
            }
            // The Down counterpart goes to the next segment, with Shift inserting the translation
            // and moving on.
            if (e.Key == Key.Down)
            {
                if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl) || mCurrentCursorPosition == GetRealOffsetFromContentStart())
                {
                    if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                    {
                        CommandRouter.TryInvoke(this.Responder, this, new EditInsertTranslationMoveNextCommand());
                        return;
                    }

                    CommandRouter.TryInvoke(this.Responder, this, new EditMoveDownCommand());
                    return;
                }
            }

            //a command for each short cut key (control + t, j, k)
            if (e.Key == Key.T)
            {
                if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    CommandRouter.TryInvoke(this.Responder, this, new EditSplitSegmentCommand());
                }
            }
            if (e.Key == Key.J)
            {
                if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    CommandRouter.TryInvoke(this.Responder, this, new EditJoinSegmentsCommand());
                }
            }
            if (e.Key == Key.K)
            {
                if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                    CommandRouter.TryInvoke(this.Responder, this, new EditCopySourceCommand());
            }

            base.OnPreviewKeyUp(e);
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // A language change sets the text direction from the language manager's entry for its
            // IETF tag. Unknown languages fall back to left-to-right.
            if (e.Property == Control.LanguageProperty)
            {
                var language = XmlLanguageManager.Shared[((System.Windows.Markup.XmlLanguage)e.NewValue).IetfLanguageTag];

                if (language != null && language.IsRightToLeft)
                    FlowDirection = FlowDirection.RightToLeft;
                else
                    FlowDirection = FlowDirection.LeftToRight;
                return;

            }
            if (e.Property == TokenizedTextBoxView.IsSourceProperty)
            {
                // A change to IsSource refreshes AllowDrop, which is true only while the box is
                // editable.
                AllowDrop = !IsReadOnly;
                return;
            }
            if (e.Property == TokenizedTextBoxView.SpellCheckEnabledProperty)
            {
                var spellCheckEnabled = (bool)e.NewValue;
                // Turning spell check off stops the worker and clears errors, ranges and
                // underlines. Turning it on starts a new pass.
                if (!spellCheckEnabled)
                {
                    StopSpellCheckWorker();

                    if (SpellErrorRanges != null)
                    {
                        SpellErrorRanges.Clear();
                    }
                    if (SpellErrors != null)
                    {
                        SpellErrors.Clear();
                    }

                    ClearSpellCheckMarkers();
                }
                else
                {
                    BeginSpellCheck();
                }
            }
        }
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            // Handled events are skipped. Otherwise the event is marked handled after the adorner
            // is redrawn.
            if (e.Handled) return;

            InvalidateAdorner();

            e.Handled = true;
            // Read-only boxes never parse, so their TokenizedString stays as assigned.
            if (IsReadOnly) return;
            // Changes made by the control itself (IsParsing without IsModifying) are not parsed
            // back.
            if (!IsModifying && IsParsing) return;

            // The old value is cloned before parsing, so listeners receive the state from before
            // this edit.
            ITokenizedString oldTS = (TokenizedString as ICloneable).Clone() as ITokenizedString;
            ITokenizedString newTS = ParseParagraphGuts();

            // While modifying and parsing together, an empty parse result is ignored and the old
            // string is kept.
            if (IsModifying && IsParsing && newTS.IsEmpty) return;

            if (oldTS.Equals(newTS)) return;

            // Writes the field, not the property, so the document is not rebuilt from its own
            // parse.
            mTokenizedString = newTS;

            if (TokenizedStringChange != null)
                TokenizedStringChange(this, new TokenizedStringChangedArgs(e.RoutedEvent, e.UndoAction, e.Changes, oldTS, newTS));

            // Every accepted edit restarts the spell check on the new string.
            BeginSpellCheck();
        }

        protected override void OnSelectionChanged(RoutedEventArgs e)
        {
            // Recomputes the caret word, then asks the termbase pane, the active editor, the
            // primary editor and the shared view model to refresh.
            StringWithCursorOn = DetermineStringCursorIsOn(CaretPosition);

            IUIUpdateConsumer w = TELTATRO.AppKit.Application.Shared.PrimaryEditor.FindPaneView("Termbase") as IUIUpdateConsumer;
            if (w != null) { w.InitiateUpdate(); }

            Editor _e = TELTATRO.AppKit.Application.Shared.PrimaryEditor.FindActiveEditor();
            if (_e != null)
                _e.UpdateUI();
            TELTATRO.AppKit.Application.Shared.PrimaryEditor.UpdateUI();
            CommonViewModel.QueueUpdateUI();
            InvalidateAdorner();
        }
		protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
		{
			base.OnLostKeyboardFocus(e);
			// Focus changes redraw the highlight adorner, as do text and selection changes.
			InvalidateAdorner();
		}
		protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
		{
			base.OnGotKeyboardFocus(e);
			InvalidateAdorner();
		}

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
        }

        /// <summary>
        /// Builds the word around the caret from the caret's current run, stopping at a space or a
        /// period on each side. Example: run "Hello world.Next" with the caret after "wor" gives
        /// "wor" + "ld" = "world". Text beyond the run boundary is not included, and a null caret
        /// gives an empty string.
        /// </summary>
        static string DetermineStringCursorIsOn(TextPointer curCaret)
        {
            if (curCaret != null)
            {
                string textBackward = curCaret.GetTextInRun(LogicalDirection.Backward);
                int breakChar = textBackward.LastIndexOf(".");
                int spaceCharacter = Math.Max(textBackward.LastIndexOf(" "), breakChar);
                string firstHalfOfWord = textBackward.Substring(spaceCharacter + 1);
                string textForward = curCaret.GetTextInRun(LogicalDirection.Forward);
                int spaceCharacter2 = textForward.IndexOf(" ");
                int breakChar2 = textForward.IndexOf(".");
                int locationTest = 0;
                if (breakChar2 < 0 && spaceCharacter2 < 0) { locationTest = textForward.Length; }
                else if (breakChar2 < 0 && spaceCharacter2 >= 0) { locationTest = spaceCharacter2; }
                else if (breakChar2 >= 0 && spaceCharacter2 < 0) { locationTest = breakChar2; }
                else { locationTest = breakChar2 < spaceCharacter2 ? breakChar2 : spaceCharacter2; }
                string secondHalfOfWord = textForward.Substring(0, locationTest);
                return firstHalfOfWord + secondHalfOfWord;
            }
            return string.Empty;
        }

        //http://stackoverflow.com/questions/2151510/disable-spell-checking-and-spell-check-context-menu-in-the-wpf-richtextbox
        protected override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            // The menu is removed when the language has no specific culture, or when asking for
            // one throws InvalidOperationException.
            base.OnContextMenuOpening(e);

            try
            {
                if (Language.GetSpecificCulture() == null)
                {
                    ContextMenu = null;
                }
            }
            catch (InvalidOperationException)
            {
                ContextMenu = null;
            }

            if (ContextMenu == null)
            {
                return;
            }

            // The first opening records the menu's own item count. Later openings remove items
            // from the top until that count remains, dropping the spell items inserted last time.
            if (ContextMenuItemCount == 0)
            {
                ContextMenuItemCount = ContextMenu.Items.Count;
            }
            else
            {
                while (ContextMenu != null && ContextMenu.Items.Count > ContextMenuItemCount)
                {
                    ContextMenu.Items.RemoveAt(0);
                }
            }

            // Spell items are added only when the caret word equals a reported error and
            // MarkSpellCheck has recorded a document range for it.
            var pErr = GetCurrentSpellError();

            if (pErr == null || ContextMenu == null)
            {
                return;
            }

            pErr.LoadSuggestions();
            if (SpellErrorRanges.ContainsKey(pErr))
                AddSpellCheckMenuItems(pErr.Word, SpellErrorRanges[pErr], pErr.Suggestions);
        }

        // reusable for context menu items
        private ControlData GetContextMenuItem(Command command)
        {
            // Wraps the command in ControlData and marks the command enabled.
            ControlData d = new ControlData();
            d.LoadCommand(command);
            command.Enabled = true;

            return d;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            // Nothing is drawn until a spell pass has reported. After that, every render clears
            // all underlines and marks each error again.
            if (SpellChecked == false) return;

            ClearSpellCheckMarkers();

            foreach (var pair in SpellErrors)
            {
                MarkSpellCheck(pair);
            }
        }

        void CanRetrieveTag(object sender, CanExecuteRoutedEventArgs e)
        {
        }

        void DoRetrieveTag(object sender, ExecutedRoutedEventArgs args)
        {
        }

        void PreviewCopySource(object sender, ExecutedRoutedEventArgs args)
        {
            args.Handled = true;
        }

        /// <summary>
        /// Reports the command as executable but lets routing continue to other elements.
        /// </summary>
        void CanCopySource(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.ContinueRouting = true;
            e.Handled = true;
        }

        void DoCopySource(object sender, ExecutedRoutedEventArgs args)
        {
        }

        void TextBox_ScrollChanged(object sender, ScrollChangedEventArgs args)
        {
        }

        #endregion


        #region Helper Methods
	    #region Public Methods
        /// <summary>
        /// Converts the caret's symbol offset into an offset that ignores element start/end
        /// markers. Each boundary passed before the caret is subtracted. Example: document &gt;
        /// paragraph &gt; Run "abc" with the caret after "b": symbol offset 4, minus the paragraph
        /// start and the run start, gives 2. Embedded elements are not subtracted.
        /// </summary>
        public int GetRealOffsetFromContentStart()
        {
            int offset = this.Document.ContentStart.GetOffsetToPosition(this.CaretPosition);
            TextPointer ptr = this.Document.ContentStart;
            if (ptr == null)
                throw new ApplicationException();
            // Walks forward one context position at a time and stops at the first position not
            // before the caret. A None context returns the offset reduced so far.
            while (offset > 0 && ptr != null && ptr.CompareTo(CaretPosition) < 0)
            {
                switch (ptr.GetPointerContext(LogicalDirection.Forward))
                {
                    case TextPointerContext.None:
                        return offset;
                    case TextPointerContext.ElementEnd:
                    case TextPointerContext.ElementStart:
                        --offset;
                        break;
                }
                ptr = ptr.GetNextContextPosition(LogicalDirection.Forward);
            }
            return offset;
        }

	    /// <summary>
	    /// Collects number-like tokens from the original segment's display text. A digit run may be
	    /// followed by one or two letters or slashes, more digits, or a decimal part: "12.5kg" and
	    /// "3/4" are each one match.
	    /// </summary>
	    void IdentifyNumbers()
		{
			mNumbers = new List<string>();
			Regex _numbers = new Regex(@"[0-9]{1,}([A-z/]{1,2}|[0-9]+|[\.,][0-9]+)*");
			foreach (Match _match in _numbers.Matches(OriginalTaggedString.DisplayString))
			{
				mNumbers.Add(_match.Value);
			}
		}
        #endregion

        #region Private Methods
        /// <summary>
        /// Replaces the whole document with a single paragraph built from the string.
        /// MakeParagraphGuts is lazy and is enumerated by AddRange inside the try, so IsParsing
        /// covers every inserted inline and is reset even on failure.
        /// </summary>
        void BuildFlowDocument(ITokenizedString ts)
		{
			try
			{
                IsParsing = true;
			    FlowDocument _fd = Document;
                _fd.Blocks.Clear();
				Paragraph _p = new Paragraph();
				_p.Inlines.AddRange(MakeParagraphGuts(ts));
				_fd.Blocks.Add(_p);
			}
			finally
			{
				IsParsing = false;
			}
		}

		IEnumerable<Inline> MakeParagraphGuts(ITokenizedString ts)
		{
			// Splits ComparisonString into single tag-marker characters and runs of other
			// characters.
			Regex _r = new Regex(String.Format("(?<tag>[{0}])|(?<nontag>[^{0}]+)", TagHelpers.Markers));
            InlineWYSIWYG inlineTags = new InlineWYSIWYG();

            MatchCollection mc = _r.Matches(ts.ComparisonString);
            int iTag = 0;
            foreach (Match m in mc)
			{
				Group tag = m.Groups["tag"],
                      nontag = m.Groups["nontag"];
                Boolean shouldSkipTag = false;

                if (nontag.Success)
                {
                    // Text is HTML-decoded and gets the formatting currently open in inlineTags.
                    var nontagRun = new Run(HttpUtility.HtmlDecode(nontag.Value));
                    inlineTags.ApplyCurrentTags(nontagRun);
                    yield return nontagRun;
				}
                else if (tag.Success)
				{
					// Markers consume tags in order. The counter advances for every marker, so the
					// i-th marker is paired with the i-th tag, and a marker that does not match
					// that tag yields nothing.
					int i = iTag++;
                    if (i < ts.Tags.Count && tag.Value.Equals(((ISubTagToken)ts.Tags[i]).Marker))
                    {
                        // With tags hidden, IdentifyWYSIWYG may absorb a formatting tag into the
                        // running style, and it is then not shown as a container.
                        if (!Registry.Shared.GetBool("Lingo/ShowTags", false))
                        {
                            shouldSkipTag = inlineTags.IdentifyWYSIWYG(ts, i);
                        }


                        if (!shouldSkipTag)
                        {
                            // A tag we want to show to the user
                            yield return CreateTagContainer(ts.Tags[i]);
                        }
                        else
                        {
                            // A formatting tag absorbed at the very end of the string leaves an
                            // empty styled Run, so text typed at the end picks up that style.
                            if (tag.Index + tag.Length >= ts.ComparisonString.Length)
                            {
                                var _run = new Run("");
                                inlineTags.ApplyCurrentTags(_run);
                                yield return _run;
                            }
                        }
                    }
                }
			}
		}

        #region DataObject handlers

        /// <summary>
        /// Called for each format set during copy or drag. The first call adds the selection as a
        /// cloned tokenized string; later calls find it already present and stop.
        /// </summary>
        void DoSettingData(object sender, DataObjectSettingDataEventArgs e)
        {
            if (e.Handled) return;
            if (e.CommandCancelled) { e.Handled = true; return; }
            IDataObject data = e.DataObject;
            if (data.GetDataPresent(typeof(ITokenizedString)))
            {
                e.Handled = true;
                return;
            }

            if (Selection != null)
            {
                // SubstringFromSelection can return null, for example when the paragraph starts
                // with a Span. Then no tokenized format is added.
                var ts = SubstringFromSelection(Selection);
                if (ts != null)
                    data.SetData(typeof(ITokenizedString), (ts as ICloneable).Clone());
                e.Handled = true;
            }
        }

        /// <summary>
        /// Read-only boxes cancel the paste. Data without a tokenized string is pasted as plain
        /// Unicode text. Tokenized data is inserted here inline by inline, and the built-in paste
        /// is always cancelled afterwards.
        /// </summary>
        void DoPaste(object sender, DataObjectPastingEventArgs e)
        {
            if (IsReadOnly)
            {
                if (!e.CommandCancelled) { e.CancelCommand(); }
                return;
            }

            var data = e.DataObject;
            // If UnicodeText cannot be applied to this data, the paste is cancelled.
            if (!data.GetDataPresent(typeof(ITokenizedString)))
            {
                try
                {
                    e.FormatToApply = "UnicodeText";
                }
                catch
                {
                    e.CancelCommand();
                }
                return;
            }

            var ts = data.GetData(typeof(ITokenizedString)) as ITokenizedString;
            // Deletes the selection first, so the paste replaces it.
            Selection.Text = string.Empty;

            TextPointer firstInserted = null;
            int expectedInsertLength;
            TextPointer txtPtr = Selection.Start;

            // Every pasted tag must occur in OriginalTaggedString, unless the original still
            // equals the current string. One unknown tag cancels the whole paste.
            for (int i = 0; i < ts.Tags.Count;++i)
            {
                if (OriginalTaggedString.Tags.Contains(ts.Tags[i]) || OriginalTaggedString.Equals(TokenizedString)) continue;
                e.CancelCommand();
                return;
            }

            // No paragraph at the caret means the document is empty. The pasted string is then
            // announced and installed whole, rebuilding the document.
            if (txtPtr.Paragraph == null)
            {
                TokenizedStringChange(sender, new TokenizedStringChangedArgs(e.RoutedEvent, UndoAction.Create,mTokenizedString, ts));
                if (mTokenizedString.Equals(ts))
                {
                    BuildFlowDocument(ts);
                }
                else
                {
                    TokenizedString = ts;
                }
                if (e.IsDragDrop)
                    SelectAll();
                else
                    Selection.Select(Document.ContentEnd, Document.ContentEnd);

                e.Handled = true;
                e.CancelCommand();
                return;
            }
            // Otherwise each inline from the pasted string is placed at txtPtr, which advances
            // past what was inserted.
            foreach (Inline ei in MakeParagraphGuts(ts))
            {
                // A tag dragged from a tokenized box that is not in the original segment cancels
                // the drop. Inlines placed before it remain.
                if (ei is TokenUIContainer && e.IsDragDrop && e.OriginalSource is TokenizedTextBox && !OriginalTaggedString.Tags.Contains(TagFromContainer(ei)) && !OriginalTaggedString.Equals(TokenizedString))
                {
                    e.Handled = true;
                    e.CancelCommand();
                    return;
                }

                Paragraph para = txtPtr.Paragraph;
                Inline insertAfter = txtPtr.Parent as Inline;

                if (insertAfter != null && insertAfter is Run)
                {
                    Run r = insertAfter as Run;

                    // Text going into a Run is merged into it. If the pointer's offset from the
                    // run start is unchanged afterwards, it still sits before the new text and is
                    // moved past it. Example: "abcd" with the caret at 2 and "xy" pasted moves the
                    // pointer 2 symbols forward.
                    if (ei is Run)
                    {
                        Run inRun = ei as Run;

                        expectedInsertLength = r.ContentStart.GetOffsetToPosition(txtPtr);
                        txtPtr.InsertTextInRun(inRun.Text);
                        int actualInsertLength = r.ContentStart.GetOffsetToPosition(txtPtr);

                        if (firstInserted == null) firstInserted = txtPtr;

                        if (actualInsertLength == expectedInsertLength) txtPtr = txtPtr.GetPositionAtOffset(inRun.Text.Length) ?? txtPtr;
                        continue;
                    }

                    // A non-text inline splits the Run at the caret. At the run start it goes
                    // before the run, and at the run end it goes after. Example: "hello" at offset
                    // 2 with a tag gives "he" [tag] "llo".
                    string pre = r.Text.Substring(0, r.ContentStart.GetOffsetToPosition(txtPtr));
                    
                    if (string.IsNullOrEmpty(pre))
                    {
                        para.Inlines.InsertBefore(r, ei);
                        if (firstInserted == null) firstInserted = ei.ContentStart;
                        txtPtr = ei.ContentEnd;
                        continue;
                    }

                    if (r.Text == pre)
                    {
                        para.Inlines.InsertAfter(r, ei);
                        if (firstInserted == null) firstInserted = ei.ContentStart;
                        txtPtr = ei.ContentEnd;
                        continue;
                    }

                    // The run keeps the text before the caret, the rest moves to a new Run, and
                    // the inline is later inserted between them.
                    string post = r.Text.Substring(pre.Length);

                    r.Text = pre;

                    if (!string.IsNullOrEmpty(post))
                    {
                        var postInline = new Run(post);
                        para.Inlines.InsertAfter(insertAfter, postInline);
                    }
                }

                // With the caret directly in the paragraph, the inline goes first when the caret
                // is at the paragraph start, and last otherwise.
                if (insertAfter == null)
                {
                    if (para.Inlines.FirstInline != null && (txtPtr == null || txtPtr.GetOffsetToPosition(txtPtr.Paragraph.ContentStart) == 0))
                    {
                        para.Inlines.InsertBefore(para.Inlines.FirstInline, ei);
                    }
                    else
                    {
                        para.Inlines.Add(ei);
                    }
                    firstInserted = ei.ContentStart;
                }
                else
                {
                    para.Inlines.InsertAfter(insertAfter, ei);
                }
                txtPtr = ei.ContentEnd;

                // When insertAfter is null, firstInserted was already set above, so this line only
                // runs with a Run to anchor on.
                if (firstInserted == null) firstInserted = insertAfter.ContentEnd;
            }

            // A drop selects everything inserted. A paste leaves the caret after it.
            if (e.IsDragDrop)
                Selection.Select(firstInserted, txtPtr);
            else
                Selection.Select(txtPtr, txtPtr);

            // The default paste is cancelled because the content was inserted by hand above.
            e.Handled = true;
            e.CancelCommand();
        }
        /// <summary>
        /// Computes the caret's character index within the paragraph: the symbol offset minus one,
        /// minus two for each inline before the caret's inline (its start and end). Example: Runs
        /// "ab" and "cd" with the caret after "c": 6 - 1 - 2 = 3.
        /// </summary>
        int GetInsertionIndex()
        {
            TextPointer caret = CaretPosition;
            DependencyObject obj = caret.Parent;
            int r = 0;
            if (obj is Paragraph)
            {
                obj = ((Paragraph)obj).Inlines.FirstInline;
            }

            if (obj == null)
            { return r; }
            if (caret.Paragraph != null)
            {
                // With no paragraph, the index stays 0 before the inline correction.
                r = (caret.Paragraph.ContentStart.GetOffsetToPosition(caret) - 1);
            }

            if (!(obj is Inline))
            { return r; }
            for (Inline prec = (obj as Inline).PreviousInline; prec != null; prec = prec.PreviousInline)
            {
                r -= 2;
            }

            return r;
        }

        #endregion

        /// <summary>
        /// Tag containers sit on the text bottom so they line up with the surrounding text.
        /// </summary>
        TokenUIContainer CreateTagContainer(ITagToken tag)
		{
			var tc = new TokenUIContainer(tag, AtomicTemplate, CloseTemplate, OpenTemplate);
			tc.BaselineAlignment = BaselineAlignment.TextBottom;
			return tc;
		}
		/// <summary>
		/// Returns null for anything but a Run; otherwise the run's text from offset on.
		/// </summary>
		string ContentFromRun(Inline inline, int offset)
		{
			Run r = inline as Run;
            return r == null ? null : r.Text.Substring(offset);
		}

		/// <summary>
		/// Returns null for anything but a TokenUIContainer.
		/// </summary>
		ITagToken TagFromContainer(TextElement inline)
		{
			TokenUIContainer tc = inline as TokenUIContainer;
		    return tc == null ? null : tc.TagToken;
		}

		/// <summary>
		/// Rebuilds the selected part as a tokenized string, walking inlines from the one holding
		/// the selection start until an inline begins after the selection end.
		/// </summary>
		ITokenizedString SubstringFromSelection(TextSelection textSelection)
		{
			// this textPointer is somewhat of a mystery to me as to why it needs trailing bracket loops instead of leading
			// this it needs it to make the CommentfieldShouldBeTagged test pass
			var p = textSelection.Start.Parent as TextElement;
            Inline startInline;

            // If the selection starts directly in the paragraph, the walk begins at its first
            // inline. A Span there gives null, and any other parent gives an empty string.
            if (p is Inline)
            {
                startInline = p as Inline;
            }
            else
            {
                if (p is Paragraph)
                {
                    startInline = (p as Paragraph).Inlines.FirstInline;
                    if (startInline is Span)
                        return null;
           
                }
                else
                {
                    return TELTATRO.TextUtilitiesKit.TokenizedString.Empty;
                }

            }

			var start = textSelection.Start;

			var first = startInline;

			var sb = new StringBuilder();
			var tags = new List<ITagToken>();

			var endOfInlineToEnd = first.ContentEnd.GetOffsetToPosition(textSelection.End);
			var startOfInlineToStart = first.ContentStart.GetOffsetToPosition(textSelection.Start);
			var startOfInlineToEnd = first.ContentStart.GetOffsetToPosition(textSelection.End);
			var startOfInlineToInlineEnd = textSelection.Start.GetOffsetToPosition(first.ContentEnd);

            // For each inline, chStart is where the selection starts inside it (0 if earlier), and
            // chEnd limits how much of it is selected. Example: Run "hello world" with characters
            // 6 to 11 selected gives chStart 6 and chEnd 5, which yields "world".
            while (first != null && startOfInlineToEnd >= 0)
            {
                var chStart = Math.Max(0, startOfInlineToStart);
                var chEnd = Math.Min(startOfInlineToInlineEnd, Math.Min(textSelection.Text.Length, startOfInlineToEnd));
                // A container counts when any of it lies in the selection; its marker and tag are
                // appended.
                if (first is TokenUIContainer)
                {
                    if (chEnd > 0)
                    {
                        var tag = TagFromContainer(first);
                        sb.Append(((ISubTagToken)tag).Marker);
                        tags.Add(tag);
                    }
                }
                else
                {
                    Run r = first as Run;

                    chEnd = Math.Min(r.Text.Length, chEnd);
                    if (chEnd > 0)
                    {
                        // Substring takes chEnd as a length, capped to the run text above.
                        string str = r.Text.Substring(chStart, chEnd);
                        sb.Append(str);
                    }
                }

                first = first.NextInline;
                if (first != null)
                {
                    endOfInlineToEnd = first.ContentEnd.GetOffsetToPosition(textSelection.End);
                    startOfInlineToStart = first.ContentStart.GetOffsetToPosition(textSelection.Start);
                    startOfInlineToEnd = first.ContentStart.GetOffsetToPosition(textSelection.End);
                    startOfInlineToInlineEnd = textSelection.Start.GetOffsetToPosition(first.ContentEnd);
                }
            }

			return new TokenizedString(sb.ToString(), tags);
		}

		/// <summary>
		/// Returns the empty string when the first block is not a paragraph. Otherwise all inlines
		/// are flattened into text plus tags.
		/// </summary>
		public ITokenizedString ParseParagraphGuts()
		{
			var r = new StringBuilder();
            var tagIndex = new List<ITagToken>();
            var para = Document.Blocks.FirstBlock as Paragraph;

			if (para == null)
                return TELTATRO.TextUtilitiesKit.TokenizedString.Empty;

            ParseInlines(para.Inlines, r, tagIndex);

			return new TokenizedString(r.ToString(), tagIndex);
		}

	    /// <summary>
	    /// Rebuilds the text and tag list from the inlines. The tag finder, seeded with the
	    /// original segment, turns Run styling back into formatting tags: CheckAddTags opens them
	    /// before a Run, and CloseAppliedTags closes them before each container and at the end.
	    /// </summary>
	    void ParseInlines(InlineCollection inlines, StringBuilder sb, IList<ITagToken> tags)
	    {
	        InlineWYSIWYGTagFinder _wyw1 = new InlineWYSIWYGTagFinder(OriginalTaggedString);

	        foreach (Inline inline in inlines)
	        {
	            ITagToken tag;
	            if (inline is TokenUIContainer)
	            {
	                tag = TagFromContainer(inline);

	                // Open formatting tags are closed before a container, so a visible tag never
	                // sits inside them.
	                _wyw1.CloseAppliedTags(tags as List<ITagToken>, sb);

	                // A tag instance seen twice is cloned, so each occurrence keeps its own
	                // Location.
	                if (tags.Contains(tag))
	                    tag = ((ICloneable)tag).Clone() as ITagToken;
	                ((ISubTagToken)tag).Location = sb.Length;
	                // The tag's Location is the string length before its marker, which is the
	                // marker's index.
	                sb.Append(((ISubTagToken)tag).Marker);
	                tags.Add(tag);
	            }
	            else if (inline is Run)
	            {
	                _wyw1.CheckAddTags(inline as Run, tags as List<ITagToken>, sb);
	                sb.Append(ContentFromRun(inline, 0));
	            }
	            else if (inline is Span)
	            {
	                // Spans are flattened into the same builder and list, each with its own tag
	                // finder.
	                ParseInlines(((Span) inline).Inlines, sb, tags);
	            }
	            else
	            {
	                throw new NotImplementedException();
	            }
	        }
	        _wyw1.CloseAppliedTags(tags as List<ITagToken>, sb);
	    }

	    void InvalidateAdorner()
		{
			if (Adorner != null)
			{
				Adorner.InvalidateVisual();
			}
		}

        #region Spell Check
        /// <summary>
        /// Created on the first BeginSpellCheck and passed to each Ignore All menu item.
        /// </summary>
        internal IgnoredWordsDictionary IgnoredWords
        {
            get;
            set;
        }

        internal SpellDictionary AutoChangeDictionary { get; set; }

        /// <summary>
        /// Replaced by SpellChecker_SpellChecked with each report from the worker.
        /// </summary>
        internal SpellErrorList SpellErrors { get; set; }

        /// <summary>
        /// Set true once a spell pass reports. OnRender draws markers only after that.
        /// </summary>
        internal bool SpellChecked { get; set; }

        /// <summary>
        /// Raised only while StopSpellCheckWorker cancels the worker, and lowered in its finally
        /// block.
        /// </summary>
        internal bool AbortSpellCheck { get; set; }

        internal SpellDictionaryManager SpellDictionaryManager { get; set; }

        protected SpellCheckBackgroundWorker SpellCheckWorker { get; set; }
        /// <summary>
        /// Starts a new background spell pass over the current string, replacing any pass still
        /// running.
        /// </summary>
        public void BeginSpellCheck()
        {
            // Source boxes, disabled spell check and empty strings get no pass.
            if (IsSource) return;

            if (!SpellCheckEnabled) return;

            if (TokenizedString == null || TokenizedString.IsEmpty) return;

            // Ranges from earlier passes are discarded. MarkSpellCheck refills this dictionary.
            SpellErrorRanges = new Dictionary<SpellError, TextRange>();

            if (IgnoredWords == null)
            {
                IgnoredWords = new IgnoredWordsDictionary();
            }

            if (SpellDictionaryManager == null)
            {
                SpellDictionaryManager = new SpellDictionaryManager();
            }

            if (RedDashCollection == null)
            {
                InitRedDashCollection();
            }

            // Only one worker runs at a time: the previous one is cancelled and disposed first.
            StopSpellCheckWorker();

            SpellCheckWorker = new SpellCheckBackgroundWorker(this);
            SpellCheckWorker.ThreadPriority = System.Threading.ThreadPriority.Lowest;
            SpellCheckWorker.SpellChecked += SpellChecker_SpellChecked;
            // Completion triggers a redraw, and OnRender then marks the reported errors.
            SpellCheckWorker.RunWorkerCompleted+= ((sender, args) => {
		        InvalidateVisual();
	            });
            SpellCheckWorker.RunWorkerAsync(TokenizedString);
        }

        /// <summary>
        /// Inserts items at the top of the context menu: the suggestions in bold, or a disabled
        /// placeholder when there are none, then a separator, Ignore All and another separator. Two
        /// suggestions add five items. OnContextMenuOpening removes them on the next opening.
        /// </summary>
        private void AddSpellCheckMenuItems(string misspelledWord, TextRange range,
                                       IEnumerable<string> suggestions)
        {
            int insertIndex = 0;

            TryFindResource("MadMenu");

            if (suggestions == null || suggestions.Count() == 0)
            {
                var mi = new MenuItem();
                mi.IsEnabled = false;
                mi.Header = "(no suggestions found)";
                ContextMenu.Items.Insert(insertIndex, mi);
                ++insertIndex;
            }
            else
            {
                foreach (var suggestion in suggestions)
                {
                    var mi = new MenuItem();

                    mi.Header = suggestion;
                    mi.FontWeight = FontWeights.Bold;

                    // The command comes from the shared view model through DataContext. The
                    // parameter carries the error's range and the underline, so the replacement
                    // can drop the marker.
                    mi.DataContext = CommonViewModel.SpellingReplaceWithThisText;
                    mi.CommandParameter = new SpellSuggestion(range, suggestion, Resources["Squiggler"] as TextDecoration);
                    mi.CommandTarget = this;

                    ContextMenu.Items.Insert(insertIndex, mi);

                    ++insertIndex;
                }
            }

            {
                var separator = new Separator();
                ContextMenu.Items.Insert(insertIndex, separator);
                ++insertIndex;
            }

            {
                // Ignore All receives this box's ignored-words dictionary together with the word
                // and its range.
                var mi = new MenuItem();
                mi.DataContext = CommonViewModel.SpellCheckIgnoreAll;
                mi.CommandParameter = new IgnoredWordsCandidate(IgnoredWords, range, misspelledWord, Resources["Squiggler"] as TextDecoration);
                mi.CommandTarget = this;

                ContextMenu.Items.Insert(insertIndex, mi);
                ++insertIndex;

                {
                    var separator = new Separator();
                    ContextMenu.Items.Insert(insertIndex, separator);
                }
            }
        }

        private void StopSpellCheckWorker()
        {
            // Underlines are cleared even when no worker exists.
            ClearSpellCheckMarkers();

            if (SpellCheckWorker == null)
            {
                return;
            }

            // AbortSpellCheck is true during cancellation and is reset in finally, even if
            // cancelling throws.
            try
            {
                AbortSpellCheck = true;
                SpellCheckWorker.CancelAsync();
                SpellCheckWorker.CancelThreadAsync();

                SpellCheckWorker.Dispose();
                SpellCheckWorker = null;
            }
            finally
            {
                AbortSpellCheck = false;
            }
        }

        /// <summary>
        /// Maps each marked error to its range in the document. The context menu uses the range for
        /// replacements and ignores.
        /// </summary>
        protected Dictionary<SpellError, TextRange> SpellErrorRanges { get; set; }

        protected TextDecorationCollection RedDashCollection { get; set; }

        /// <summary>
        /// Removes the squiggle from Runs directly in the first paragraph whose decoration
        /// collections are not frozen.
        /// </summary>
        private void ClearSpellCheckMarkers()
        {
            var p = Document.Blocks.FirstBlock as Paragraph;
            if (p != null)
            {
                foreach (var inline in p.Inlines)
                {
                    if (inline is Run)
                    {
                        InitRedDashCollection();

                        // RedDashCollection[0] is the Squiggler resource object, the same object
                        // MarkSpellCheck adds.
                        if (inline.TextDecorations.Contains(RedDashCollection[0]) && !inline.TextDecorations.IsFrozen)
                        {
                            inline.TextDecorations.Remove(RedDashCollection[0]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds an error's word in the document and underlines it.
        /// </summary>
        private void MarkSpellCheck(SpellError error)
        {
            // Errors reported for another language are not marked.
            if (error.Language != Language.IetfLanguageTag) return;

            var r = new FindAndReplaceManager(Document);

            // The search starts at the error's start position taken as a symbol offset, or at the
            // document start if that offset does not exist.
            r.CurrentPosition = Document.ContentStart.GetPositionAtOffset(error.StartPosition) ?? (Document.ContentStart);

            // Only a whole-word match counts. With no match, no range is recorded.
            TextRange tr = r.FindNext(new Regex(error.Word), error.Word, FindOptions.MatchWholeWord);

            if (tr == null) return;

            InitRedDashCollection();

            bool differentInlines = false;

            foreach (var pair in r.CurrentPosition.Paragraph.Inlines)
            {
               
                
                if (pair is Run)
                {
                    string someText = ((Run)pair).Text;

                    // If any Run is longer than the match, the word shares a run with other text,
                    // and the underline is applied to the exact range below instead.
                    if (someText.Length > tr.Text.Length)
                    {
                        differentInlines = true;
                        break;
                    }
                    // Runs whose whole text lies within the matched word get the squiggle
                    // directly.
                    if (tr.Text.Contains(((Run)pair).Text))
                    {

                        if (!pair.TextDecorations.IsFrozen)
                        {
                            pair.TextDecorations.Add(RedDashCollection[0]);

                        }
                        else
                        {
                            // A frozen collection cannot be changed, so its decorations are merged
                            // into the red collection and that collection is assigned instead.
                            foreach (var item in pair.TextDecorations)
                            {
                                RedDashCollection.Add(item);
                            }

                            pair.TextDecorations = RedDashCollection;
                        }
                    }
                }
            }
            if (differentInlines)
            {
                // Applying the decoration to a sub-range splits runs. IsParsing keeps that edit
                // from being parsed back in OnTextChanged.
                IsParsing = true;
                // Existing decorations of the range are merged in, so the underline is added
                // rather than replacing them.
                TextDecorationCollection textDecorationCollection = tr.GetPropertyValue(Inline.TextDecorationsProperty) as TextDecorationCollection ?? new TextDecorationCollection();
                
                foreach (TextDecoration textDecoration in textDecorationCollection)
                {
                    if (!RedDashCollection.Contains(textDecoration))
                    {
                        RedDashCollection.Add(textDecoration);
                    }
                }

                tr.ApplyPropertyValue(Inline.TextDecorationsProperty, RedDashCollection);
                IsParsing = false;
            }

                // Records the found range for the context menu, whichever path applied the
                // underline.
                SpellErrorRanges[error] = tr;
        }

        /// <summary>
        /// Returns the first reported error whose word equals the caret word exactly, or null when
        /// there are no errors or none match.
        /// </summary>
        public SpellError GetCurrentSpellError()
        {
            if (SpellErrors == null || SpellErrors.Count == 0)
            {
                return null;
            }

            IEnumerable<SpellError> matchingErrors = from se in SpellErrors
                                                     where se.Word.Equals(StringWithCursorOn)
                                                     select se;

            return matchingErrors.FirstOrDefault();
        }

        //
        // Summary:
        //     Handles the SpellChecked event.
        protected virtual void SpellChecker_SpellChecked(object sender, SpellCheckedEventArgs e)
        {
            // Only the first handler takes the errors; later handlers see Handled and return.
            if (e.Handled) return;
            e.Handled = true;
            SpellErrors = e.Errors;
            SpellChecked = true;
        }

        // a simple way to create a red dashed underline when we spell check words
        private void InitRedDashCollection()
        {
            // Each call creates a fresh collection holding the shared Squiggler decoration.
            RedDashCollection = new TextDecorationCollection();
            TextDecoration squiggleLine = Resources["Squiggler"] as TextDecoration;
            // The dash style is set on the shared resource's pen, so every use of Squiggler,
            // including those handed to menu commands, draws dashed.
            squiggleLine.Pen.DashStyle = DashStyles.Dash;
            RedDashCollection.Add(squiggleLine);
        } 
        #endregion
        #endregion
        #endregion
    }
}
