using System.ComponentModel;
using System.Collections.Generic;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.LingoMdiEditorApi;
using TELTATRO.TextUtilitiesKit;
using System.Windows.Forms;

namespace TELTATRO.LingoMachineTranslationKit
{    
    /// <summary>
    /// Asynchronous lingo machine translation suggestion call.
    /// </summary>
    public class MTSuggestionBackgroundWorker : CustomBackgroundWorker
    {
        /// <summary>
        /// Gets or sets the lingo machine translation controller.
        /// </summary>
        /// <value>
        /// The lingo MT controller.
        /// </value>
        protected IMTController MTController { get; set; }

        /// <summary>
        /// Gets or sets the source language to translate into target language.
        /// </summary>
        /// <value>
        /// The source language.
        /// </value>
        protected string SourceLanguage { get; set; }

        /// <summary>
        /// Gets or sets the target language to translate source language into.
        /// </summary>
        /// <value>
        /// The target language.
        /// </value>
        protected string TargetLanguage { get; set; }

        /// <summary>
        /// Gets the segment to translate.
        /// </summary>
        /// <value>
        /// The segment.
        /// </value>
        public ITokenizedString Segment { get; protected set; }

         /// <summary>
        /// Gets the previous segment.
        /// </summary>
        /// <value>
        /// The previous segment.
        /// </value>
        public ITokenizedString PrevSegment { get; protected set; }

        /// <summary>
        /// Gets the post segment.
        /// </summary>
        /// <value>
        /// The post segment.
        /// </value>
        public ITokenizedString PostSegment { get; protected set; }


        /// <summary>
        /// Gets or sets the resulting list of suggestions.
        /// </summary>
        /// <value>
        /// The results.
        /// </value>
        public Dictionary<ITokenizedString, string> Results { get; set; }

        /// <summary>
        /// Gets the row index.
        /// </summary>
        /// <value>
        /// The index of the row.
        /// </value>
        public int RowIndex { get; protected set;}

        /// <summary>
        /// Initializes a new instance of the <see cref="MTSuggestionBackgroundWorker"/> class.
        /// </summary>
        /// <param name="controller">The global controller.</param>
        /// <param name="rowIndex">The row index.</param>
        /// <param name="sourceLanguage">The source language.</param>
        /// <param name="segment">The segment.</param>
        /// <param name="prevSeg">The previous segment.</param>
        /// <param name="postSeg">The post segment.</param>
        /// <param name="targetLanguage">The target language.</param>
        /// <param name="context">The execution context.</param>
        public MTSuggestionBackgroundWorker(IMTController controller, int rowIndex, string sourceLanguage,
            ITokenizedString segment, ITokenizedString prevSeg, ITokenizedString postSeg, string targetLanguage, ExecContext context)
            : base(context)
        {
            // The arguments are stored as given, with no null or range checks, so a null segment
            // or controller only fails once the background work runs.
            SourceLanguage = sourceLanguage;
            Segment = segment;
            TargetLanguage = targetLanguage;
            RowIndex = rowIndex;
            PrevSegment = prevSeg;
            PostSegment = postSeg;
            MTController = controller;
            // Results starts as an empty dictionary so it is never null before the work runs. If
            // GetMTSuggestions throws, the assignment below never happens and this empty
            // dictionary stays in place.
            Results = new Dictionary<ITokenizedString, string>();
        }

        /// <summary>
        /// Called when [do custom work].
        /// </summary>
        /// <param name="e">The <see cref="System.ComponentModel.DoWorkEventArgs"/> instance containing the event data.</param>
        protected override void OnDoCustomWork(DoWorkEventArgs e)
        {
            // This replaces the dictionary created in the constructor rather than adding to it, so
            // Results holds only what the controller returned. Only Segment is passed;
            // PrevSegment, PostSegment and the two languages are kept on the worker but do not
            // reach the controller in this call.
            Results = MTController.GetMTSuggestions(Segment);
        }

    }
}
