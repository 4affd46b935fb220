using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using TELTATRO.AppKit;
using TELTATRO.TextUtilitiesKit;
using TELTATRO.CoreKit;
using TELTATRO.SpellCheckKit;


namespace TELTATRO.LingoEditorKit
{
    /// <summary>
    /// Spell checks the text of a TokenizedTextBox and reports the errors through the SpellChecked
    /// event.
    /// </summary>
    public class SpellCheckBackgroundWorker: CustomBackgroundWorker
    {
        public static readonly RoutedEvent SpellCheckedEvent = EventManager.RegisterRoutedEvent("SpellCheckedEvent", RoutingStrategy.Bubble, typeof(SpellCheckedEventHandler), typeof(TokenizedTextBox));

        public event SpellCheckedEventHandler SpellChecked;

        protected TokenizedTextBox TextBox { get; set; }
        protected IgnoredWordsDictionary IgnoredWords { get; set; }
        protected SpellDictionaryManager DictionaryManager { get; set; }
        protected SpellDictionary AutoChangeDictionary { get; set; }
        public SpellErrorList SpellErrors { get; protected set; }
        protected string Language { get; set; }


        public SpellCheckBackgroundWorker(TokenizedTextBox box)
            : this(box, new ExecContext())
        { }

        /// <summary>
        /// The box's dictionaries, language tag and error list are read once here; later
        /// reassigning them on the box does not reach this worker.
        /// </summary>
        public SpellCheckBackgroundWorker(TokenizedTextBox box, ExecContext ec) :
            base(ec)
        {
            AutoChangeDictionary= box.AutoChangeDictionary;
            IgnoredWords = box.IgnoredWords;
            DictionaryManager= box.SpellDictionaryManager;
            Language= box.Language.IetfLanguageTag;
            SpellErrors= box.SpellErrors;
            TextBox = box;
        }


        /// <summary>
        /// Exceptions are stored on the worker and its ExecContext instead of leaving OnDoWork.
        /// </summary>
        protected override void OnDoWork(DoWorkEventArgs e)
        {
            // Process the passed 'Source' to generate a list of spell errors

            try
            {
                LegacySpellCheck(e.Argument as ITokenizedString);
            }
            catch(Exception exception)
            {
                base.Exception= exception;
                base.ExecContext.LastException= exception;
            }
        }


        /// <summary>
        /// Implements a simple spell check of a piece of (tokenized plain text) Source
        /// </summary>
        /// 
        protected void LegacySpellCheck(ITokenizedString src)
        {
            // Empty text gives no check and no SpellChecked event.
            if(src.IsEmpty) return;

            SpellChecker spellChecker= new SpellChecker();

            // Every check holds the lock on SpellCheckEngineManager.Shared, so checks from several
            // boxes run one at a time.
            lock(SpellCheckEngineManager.Shared)
            {
                spellChecker.IgnoredWords= IgnoredWords;
                spellChecker.DictionaryManager= DictionaryManager;
                spellChecker.AutoChangeDictionary= AutoChangeDictionary;
                spellChecker.PushLanguage(Language);

                SpellErrorList errorList= new SpellErrorList();

                // use a local variable to store the results of the spell check.
                // (the underscore is a visual aid to let us know where the local variable is being used)

                ITokenizedString _source= spellChecker.SpellCheckWords(src, errorList);

                // if the textbox is being disposed, do not change the error list.

                if(TextBox.AbortSpellCheck)
                {
                    // When the box has set AbortSpellCheck, the results are dropped and the box is
                    // marked unchecked, so its OnRender draws no markers.
                    TextBox.SpellChecked= false;
                    return;
                }

                if(SpellErrors != null)
                    spellChecker.RemovedErrorCount+= TextBox.SpellErrors.Count;
                // Only the worker's own list is replaced; the box gets the new list through the
                // SpellChecked event.
                SpellErrors= errorList;

                // raise the event to notify any handlers that the spellcheck is complete ...

                SpellCheckedEventHandler handler= SpellChecked;
                // The event is raised inside the lock and from within OnDoWork, with the
                // SpellChecker as sender.
                if(handler != null)
                    handler(spellChecker, new SpellCheckedEventArgs(SpellCheckedEvent, UndoAction.None, errorList));
                
            }
        }
    }
}
