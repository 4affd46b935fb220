/*
 * Edits a translation-memory database as a table of translation units, where entry 0 of a unit is
 * the source and entry 1 is the translation. The database is reached through a controller built
 * for the current URL alone. Saving does not write cells one by one. It wraps every unit in a TMX
 * file object and imports it through the TMX importer, which also receives the units queued for
 * removal. The class also creates new rows as TMX tu markup, answers property lookups by row and
 * column, and lists translated units as suggestions.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.LingoMdiEditorApi;
using TELTATRO.LingoProjectKit;
using TELTATRO.LingoTranslationMemoryInterfaceKit;
using TELTATRO.TextUtilitiesKit;
using TELTATRO.XliffKit;
using TELTATRO.XmlKit;

using XmlNode = System.Xml.XmlNode;
using TranslationUnit = TELTATRO.LingoTranslationMemoryInterfaceKit.TranslationUnit;

namespace TELTATRO.LingoEditorKit
{
    public class LingoTranslationMemoryDatabaseEditor : LingoDatabaseEditor
    {
        public override string TypeLabel
        {
            get { return "Translation Memory Editor"; }
        }

        public override string RegistryRoot
        {
            get { return "LingoTranslationMemoryDatabaseEditor"; }
        }

        /// <summary>
        /// These units are handed to the importer on Save and cleared only after a successful
        /// import. A failed save keeps them queued.
        /// </summary>
        public List<TranslationUnit> UnitsToRemove { get; set; }

        public LingoTranslationMemoryDatabaseEditor()
        {
            HideExtension = false;
            EnableInfoBar = true;
            UnitsToRemove = new List<TranslationUnit>();
            HelpSystemCSHID = "Translation_Memory_Editor";
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        public override void Init()
        {
            base.Init();
        }

        protected override void InitInfoBar()
        {
            InfoBar.InfoText =
                "This editor is used to work with a translation memory (TM) database in various ways. " +
                "You can add, edit, or delete segments in the database. " +
                "You can also import or export segments via Translation Memory eXchange (TMX) files.";
        }

        protected override void PostInitCapabilities()
        {
            base.PostInitCapabilities();
            CanSaveAs = false;
            CanSaveTo = false;
            CanSave = true;
        }

        protected override IDatabaseWrapper CreateDatabaseWrapper()
        {
            // The controller is built for this one URL, with an empty flag list. If it or its
            // database wrapper is missing, the exception stops the open, so the editor never runs
            // without a database.
            TranslationMemoryController tmController = LingoTranslationMemoryController.Create(new List<IUrl>(new[] { CurrentUrl }), new List<bool>());
            if (tmController == null || tmController[CurrentUrl].DatabaseWrapper == null)
                throw new ApplicationException(string.Format("Failed to connect to the Translation Memory {0}", TranslationMemoryController.DisplayString(CurrentUrl)));
            return tmController[CurrentUrl].DatabaseWrapper;
        }

        protected override void Open1(IUrl url)
        {
        }

        public override bool Opens(string openAs)
        {
            // Adds "lidb" to the kinds of file the base editor already accepts.
            if (openAs == "lidb")
                return true;
            return base.Opens(openAs);
        }

        protected override void BuildStandardToolStripItems(ToolStrip strip)
        {
            base.BuildStandardToolStripItems(strip);
            Command.AddSeparatorTo(strip);
            new ToolsImportTMXCommand().AddTo(this, strip);
            new ToolsExportTMXCommand().AddTo(this, strip);
        }

        protected override void BuildContextMenu(ToolStrip strip)
        {
            //empty routine here
        }

        protected override void OnOpened()
        {
            base.OnOpened();
            // Both icons are taken from the shared image manager, based on the file's extension.
            SmallImage = SmallTypeImage = ApplicationResources.Shared.ExternalImageManager.GetSmallImageForExtension(CurrentUrl.ToExtension("lidb"));
        }

        protected override bool OnFilePropertiesCommand(CommandContext cc)
        {
            return base.OnFilePropertiesCommand(cc);
        }

        /// <summary>
        /// The editor acts only when exactly one row is selected and that row's unit has both a
        /// source and a translation. The returned dictionary is always empty. Both set operations
        /// are queued under one "Translation" operation and run together.
        /// </summary>
        public override Dictionary<int, SegmentStatus> InsertTranslation(bool propagate)
        {
            Dictionary<int, SegmentStatus> ret = new Dictionary<int, SegmentStatus>();
            if (SegmentTable.SelectedRows.Count != 1 || SegmentTable.TranslationUnits[SegmentTable.FirstSelectedRowIndex].Count < 2)
                return ret;
            ITokenizedString Org = SegmentTable.TranslationUnits[SegmentTable.FirstSelectedRowIndex][0].TokenizedString;
            ITokenizedString Trns = SegmentTable.TranslationUnits[SegmentTable.FirstSelectedRowIndex][1].TokenizedString;

            Operation op = StartOperation("Translation");
            // Example: if the row's source already equals Original, only the translation is set. A
            // null Original or NewTranslation leaves that side unchanged.
            if (Org == null || !Org.Equals(Original))
            {
                if (Original != null)
                    SegmentTable.RunSetOperation(SegmentTable.FirstSelectedRowIndex, "Source", Original, this);
            }
            if (Trns == null || !Trns.Equals(NewTranslation))
            {
                if (NewTranslation != null)
                    SegmentTable.RunSetOperation(SegmentTable.FirstSelectedRowIndex, "Translation", NewTranslation, this);
            }
            op.Run();
            return ret;
        }

        public override object TryGetProperty(PropertyPath path, object defValue)
        {
            // Four-token paths are read as row index in token 1 and column in token 3. For
            // example, a path whose token 1 is "3" and token 3 is "Source" returns row 3's entry
            // 0. Any other four-token path returns defValue without asking the base class, and
            // int.Parse throws if token 1 is not a number.
            if (path != null && path.Count == 4)
            {
                if (path.Tokens[3] == "Translation")
                    return SegmentTable.TranslationUnits[int.Parse(path.Tokens[1])][1].TokenizedString;
                if (path.Tokens[3] == "Source")
                    return SegmentTable.TranslationUnits[int.Parse(path.Tokens[1])][0].TokenizedString;
            }
            else
                return base.TryGetProperty(path, defValue);
            return defValue;
        }

        // The memory's translated units, as suggestions to upload elsewhere.
        public override IEnumerable<ITranslationSuggestion> Translations
        {
            get
            {
                // num counts only the units that are yielded, so the indices are consecutive.
                // Example: rows 0 and 2 are translated and row 1 is empty, so the suggestions get
                // indices 0 and 1, not 0 and 2.
                int num = 0;
                foreach (TranslationUnit unit in SegmentTable.TranslationUnits)
                {
                    if (unit.Count > 1 && unit[1].TokenizedString != null && !unit[1].TokenizedString.IsEmpty)
                        yield return new TranslationSuggestion(unit[0].TokenizedString, unit[1].TokenizedString, unit.Context ?? "", unit.PostContext ?? "", num++, "");
                }
            }
        }

        protected override string CreateNewItemSource()
        {
            // Registry defaults win, and the editor's own languages serve as fallbacks. For
            // example, with "en" and "de" the source tuv gets xml:lang "en" and the target tuv
            // gets "de", with placeholder segment text.
            string sourceLanguage = Registry.Shared.GetString("DefaultLanguages/SourceLanguage", SourceLanguage);
            string targetLanguage = Registry.Shared.GetString("DefaultLanguages/TargetLanguage", TargetLanguage);
            return string.Format("<tu srclang=\"{0}\"><tuv xml:lang=\"{0}\"><seg>New Source</seg></tuv><tuv xml:lang=\"{1}\"><seg>New Target</seg></tuv></tu>", sourceLanguage, targetLanguage);
        }

        public void ReloadSearch(string updatedSearch, string displayString)
        {
            // LoadNodes runs while Filter holds the real query. Afterwards the registry keeps the
            // display string instead.
            Registry.SetAttribute("Filter", updatedSearch);
            LoadNodes();
            Registry.SetAttribute("Filter", displayString);
        }

        public override bool Save()
        {
            try
            {
                // The whole table is imported. On success the removal queue is cleared, the file's
                // write time becomes AskReloadTime, and Modified is reset. Any exception returns
                // false and leaves all three unchanged.
                TMXFile output = new TMXFile();
                output.TranslationUnits = SegmentTable.TranslationUnits;
                TMXImportController importer = new TMXImportController(output, CurrentUrl, DatabaseWrapper)
                {
                    UnitsToRemove = UnitsToRemove,
                    LogProgress = false
                };
                importer.Import();
                UnitsToRemove.Clear();
                AskReloadTime = CurrentUrl.ToUrl().TryGetLastWriteTime();
                Modified = 0;
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
