/*
 * Describes a routed text-changed event in which a tokenized string was replaced, carrying the
 * value from before and the value from after the change.
 */
using System.Windows;
using System.Windows.Controls;
using TELTATRO.AppKit;
using TELTATRO.TextUtilitiesKit;
using TELTATRO.CoreKit;

namespace TELTATRO.LingoEditorKit
{
    public class TokenizedStringChangedArgs : TextChangedEventArgs
    {
        /// <summary>
        /// The setters are protected, so once the event is built only a subclass can alter either
        /// value.
        /// </summary>
        public ITokenizedString OldValue { get; protected set; }
        public ITokenizedString NewValue { get; protected set; }

        #region Constructors

        /// <summary>
        /// Delegates with a null change collection, for callers that report only the old and new
        /// strings.
        /// </summary>
        public TokenizedStringChangedArgs(RoutedEvent re, UndoAction ua, ITokenizedString oldValue, ITokenizedString newValue) :
            this(re, ua, null, oldValue, newValue)
        { }
        public TokenizedStringChangedArgs(RoutedEvent re, UndoAction ua, System.Collections.Generic.ICollection<TextChange> changes, ITokenizedString oldValue, ITokenizedString newValue) :
            base(re, ua, changes)
        {
            OldValue= oldValue;
            NewValue= newValue;
        }

        #endregion Constructors
    }
}
