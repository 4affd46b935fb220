/*
 * Specializes the inherited XLIFF segment editor for index keywords. The base class does the
 * loading, editing and saving. This class supplies only a registry key, a type label, an icon, an
 * info-bar note and a fixed window title.
 */
using System;
using System.Diagnostics;
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.LingoMdiEditorApi;
using TELTATRO.LingoProjectKit;
using TELTATRO.LingoTranslationMemoryInterfaceKit;
using TELTATRO.XliffKit;
using TELTATRO.XmlKit;

namespace TELTATRO.LingoEditorKit
{
    public class LingoIndexEditor : LingoXliffEditor
    {
        public override string RegistryRoot
        {
            [DebuggerStepThrough]
            get { return "LingoIndexEditor"; }
        }

        public override string TypeLabel
        {
            [DebuggerStepThrough]
            get { return "Index Keyword Editor"; }
        }

        public LingoIndexEditor(LingoProject proj)
            : base(proj)
        {
            // The icon comes from the command that opens this editor, and the type icon reuses
            // that same image.
            SmallImage = new ViewOpenIndexEditorCommand().Image;
            SmallTypeImage = SmallImage;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns a constant, so the title stays "Keywords" whichever file is open.
        /// </summary>
        public override string ComputeTitleFile()
        {
            return "Keywords";
        }

        public override void Init()
        {
            base.Init();
        }

        protected override void InitInfoBar()
        {
            InfoBar.InfoText =
                "Note: Index keywords are embedded within XHTML files, such as Snippets and Topics.  When you close this editor, those files will be updated with the translations.";
        }
    }
}
