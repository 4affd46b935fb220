/*
 * Specializes the inherited XLIFF segment editor for concept keywords. The base class does the
 * loading, editing and saving, and this class supplies only a registry key, a type label, an icon,
 * an info-bar note and a fixed window title.
 */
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
    public class LingoConceptEditor : LingoXliffEditor
    {
        public override string RegistryRoot
        {
            [DebuggerStepThrough]
            get { return "LingoConceptEditor"; }
        }

        public override string TypeLabel
        {
            [DebuggerStepThrough]
            get { return "Concept Keyword Editor"; }
        }

        public LingoConceptEditor(LingoProject proj)
            : base(proj)
        {
            // The icon comes from the command that opens this editor, so the editor and that
            // command show the same image.
            SmallImage = new ViewOpenConceptEditorCommand().Image;
            SmallTypeImage = SmallImage;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        protected override void InitInfoBar()
        {
            InfoBar.InfoText = "Note: Concept terms are embedded within XHTML files, such as Snippets and Topics.  When you close this editor, those files will be updated with the translations.";
        }

        /// <summary>
        /// Returns a constant, so the title is the same whichever file is open.
        /// </summary>
        public override string ComputeTitleFile()
        {
            return "Concepts";
        }
    }
}
