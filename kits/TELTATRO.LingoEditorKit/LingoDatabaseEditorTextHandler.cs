/*
 * Spelling actions on a WPF text range that is marked by a squiggle decoration. A SpellSuggestion
 * replaces the range's text with its word and drops the squiggle. An IgnoredWordsCandidate instead
 * records the word in an ignored-words dictionary and drops the squiggle without changing the
 * text; its Apply performs that ignore.
 */
using System;
using System.Windows;
using System.Windows.Documents;

using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.SpellCheckKit;

namespace TELTATRO.LingoEditorKit
{    
    public class SpellSuggestion
    {
        /// <summary>
        /// The decoration instance that marks the flagged word; Remove matches against it when the
        /// squiggle is cleared.
        /// </summary>
        protected TextDecoration mSquiggler;

        public TextRange Range { get; protected set; }
        public string Word { get; protected set; }

        public SpellSuggestion(TextRange range, string replacement, TextDecoration squiggler)
        {            
            Range = range;
            Word = replacement;
            mSquiggler = squiggler;
        }

        public virtual void Apply()
        {
            // The decoration collection is read and the squiggle removed from it before the text
            // is replaced, and the collection is applied again afterwards, so the range keeps its
            // other decorations.
            TextDecorationCollection coll = (TextDecorationCollection)Range.GetPropertyValue(Inline.TextDecorationsProperty);
            coll.Remove(mSquiggler);
            Range.Text = Word;
            Range.ApplyPropertyValue(Inline.TextDecorationsProperty, coll);
        }
    }

    public class IgnoredWordsCandidate : SpellSuggestion
    {
        public IgnoredWordsDictionary Dictionary { get; protected set; }

        public IgnoredWordsCandidate(IgnoredWordsDictionary dict, 
                                     TextRange range,
                                     string wordToIgnore,
                                     TextDecoration squiggler) : base (range, wordToIgnore, squiggler)
        {
            Dictionary = dict;
            Word = wordToIgnore;
        }

        public void Ignore()
        {                        
            // The word serves as both key and value in the ignored-words dictionary.
            Dictionary[Word] = Word;
            TextDecorationCollection coll = (TextDecorationCollection)Range.GetPropertyValue(Inline.TextDecorationsProperty);
            coll.Remove(mSquiggler);
            Range.ApplyPropertyValue(Inline.TextDecorationsProperty, coll);
        }

        public override void Apply()
        {
            Ignore();
        }
    }
}
