/*
 * Declares the shared contracts and small types for Lingo editor panes. It covers the pane view
 * interface, which exposes the segment table, the source and translation strings, the languages,
 * and calls for loading suggestions and notes and for highlighting. It also defines enums for
 * inline formatting tags and find options, handler delegates for spell-check and tokenized-string
 * change events, and the interface for editors that hold source and target XML documents.
 */
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.LingoControlsKit;
using TELTATRO.LingoMachineTranslationKit;
using TELTATRO.LingoProjectKit;
using TELTATRO.LingoTranslationMemoryInterfaceKit;
using TELTATRO.TextUtilitiesKit;
using TELTATRO.XmlKit;
using TELTATRO.XmlTextApi;
using TELTATRO.XmlTextKit;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Security.Policy;
using System.Threading;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Xml;

namespace TELTATRO.LingoEditorKit
{
    using Timer = System.Windows.Forms.Timer;
    using RichTextBox = System.Windows.Controls.RichTextBox;

    /// <summary>
    /// Combines the pane, key routing, responder, disposal and container contracts, so any
    /// implementer must satisfy every one of them.
    /// </summary>
    public interface ILingoEditorPaneView : IPaneView, IKeyRouter, IResponder, IDisposable, IContainerControl
    {
        BaseLingoGVPaneView SegmentTable { get; }

        ITokenizedString Original { get; set; }
        ITokenizedString NewTranslation { get; set; }
        DockStyle Dock { get; set; }
        string SourceLanguage { get; set; }
        string TargetLanguage { get; set; }

        void Init(LingoEditor editor);

        void LoadSuggestions(bool cacheSuggestions);
        void LoadNotes(object focused);
        void Highlight(bool? p, bool accepted);
    }

    public enum InlineWYSIWYGTags
    {
        Bold,
        Italic,
        Underline,
        Foreground,
        Background,
        Superscript,
        Subscript,
        FontSize
    }

    public delegate void SpellCheckedEventHandler(object sender, SpellCheckedEventArgs e);
    public delegate void TokenizedStringChangeHandler(object sender, TokenizedStringChangedArgs e);

    /// <summary>
    /// Marked as flags, so the options combine bitwise: MatchCase | MatchWholeWord gives 3, and
    /// None (0) means neither is set.
    /// </summary>
    [Flags]
    public enum FindOptions
    {
        None = 0,
        MatchCase = 1,
        MatchWholeWord = 2
    }

    /// <summary>
    /// Exposes the target and source XML documents and the root editor, alongside a ClearUI call.
    /// </summary>
    public interface ILingoPreviewingEditor : IOperationOriginator
    {
        XmlDocument TargetDocument { get; }
        XmlDocument SourceDocument { get; }
        Editor RootEditor { get; }

        void ClearUI();
    }
}
