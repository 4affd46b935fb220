using B3.AppKit;
using B3.AppKit.DocumentModelKit.Xliff;
using B3.AppKit.DocumentModelKit.Xliff.Attributes;
using B3.AppKit.Extensions;
using B3.AppKit.XmlText;
using B3.AppKit.XmlText.Dialogs.Models.Package.B3.AppKit.Dialogs;
using B3.AppKit.XmlText.Dialogs.Models.Package.B3.AppKit.Dialogs.Comments;
using B3.AppKit.XmlText.Dialogs.Models.Package.B3.AppKit.Dialogs.Inline;
using B3.AppKit.XmlText.Dialogs.Models.Package.B3.AppKit.Dialogs.ProtectedText;
using B3.AppKit.XmlText.Layout;
using B3.AppKit.XmlText.Modules;
using B3.CoreKit;
using B3.CoreKit.Timer;
using B3.Extensions;
using TELTATRO.LingoControlsKit;
using TELTATRO.LingoControlsKit.LingoCatapultclassification.Manager;
using TELTATRO.LingoControlsKit.LingoRelatedTerms;
using TELTATRO.LingoControlsKit.LingoTermview.TermListView.Model;
using TELTATRO.LingoControlsKit.LingoTermview.TermListView.Model.Manager;
using TELTATRO.LingoControlsKit.Properties;
using TELTATRO.LingoControlsKit.TS;
using TELTATRO.LingoControlsKit.TS.Controls;
using TELTATRO.LingoControlsKit.UserControls;
using TELTATRO.LingoControlsKit.UserControls.Controls;
using TELTATRO.LingoControlsKit.UserControls.Controls.ImageView;
using TELTATRO.LingoControlsKit.UserControls.LingoControll;
using TELTATRO.LingoControlsKit.Utils;
using TELTATRO.LingoControlsKit.WordSTTView;
using TELTATRO.LingoMachineTranslationKit;
using TELTATRO.LingoMdiEditorApi.EarlyEditorBase;
using B3.LingoProjectKit;
using TELTATRO.LingoTermbaseKit;
using TELTATRO.LingoTermbaseKit.ATA;
using TELTATRO.LingoTermbaseKit.ATA.ConnectionManager;
using B3.LingoTranslationMemoryInterfaceKit;
using B3.LingoTranslationMemoryInterfaceKit.Extensions;
using B3.LingoTranslationMemoryInterfaceKit.Matches;
using B3.LingoTranslationMemoryInterfaceKit.TranslationMemoryKit;
using B3.LingoTranslationMemoryInterfaceKit.TranslationMemoryKit.TermSearch;
using B3.TextMetricsKit;
using B3.TextUtilitiesKit;
using B3.UtilitiesKit.ProcessKit;
using B3.XmlKit;
using B3.XmlTextApi;
using B3.XmlTextKit;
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

    [Flags]
    public enum FindOptions
    {
        None = 0,
        MatchCase = 1,
        MatchWholeWord = 2
    }

    public interface ILingoPreviewingEditor : IOperationOriginator
    {
        XmlDocument TargetDocument { get; }
        XmlDocument SourceDocument { get; }
        Editor RootEditor { get; }

        void ClearUI();
    }
}
