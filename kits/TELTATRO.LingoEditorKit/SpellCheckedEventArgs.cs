/*
 * Carries the error list from a finished spell check on a routed text-changed event; the
 * spell-check background worker raises it with the list it has just built.
 */
using System.Windows;
using System.Windows.Controls;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.SpellCheckKit;

namespace TELTATRO.LingoEditorKit
{
    public class SpellCheckedEventArgs : TextChangedEventArgs
    {
        public SpellErrorList Errors { get; set; }

        /// <summary>
        /// Only the errors are reported here, so the text-change collection is passed on as null.
        /// </summary>
        public SpellCheckedEventArgs(RoutedEvent re, UndoAction ua, SpellErrorList errors) :
            this(re, ua, null, errors)
        { }
        public SpellCheckedEventArgs(RoutedEvent re, UndoAction ua, System.Collections.Generic.ICollection<TextChange> changes, SpellErrorList errors) :
            base(re, ua, changes)
        {
            Errors= errors;
        }
    }
}
