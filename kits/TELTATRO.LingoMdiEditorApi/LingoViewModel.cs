/*
 * Builds the control entries for a ribbon and its menus as static read-only properties, each a
 * single call to CommonViewModel.GetControlData. Four call shapes appear: a text alone; a command
 * type with a text; a command type plus a control kind (MenuItemData, ButtonData or
 * SplitMenuItemData) with a text; and that last form with a second string. The class has no
 * fields, so every property read makes a fresh call and no order of reads is needed. Several
 * command types back more than one property. Typically one property uses the one-type-argument
 * form and another uses MenuItemData.
 */
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.RibbonKit;

namespace TELTATRO.LingoMdiEditorApi
{
    /// <summary>
    /// Holds no instance state, so callers read members straight off the type, for example
    /// LingoViewModel.Export.
    /// </summary>
    public static class LingoViewModel
    {
        /// <summary>
        /// This is the pattern most members follow. The first type argument is the command, the
        /// second is the control kind, and the string is the text passed through unchanged.
        /// </summary>
        public static ControlData Export
        {
            get { return CommonViewModel.GetControlData<FileExportProjectCommand, MenuItemData>("Export"); }
        }

        public static ControlData ComputeStatistics
        {
            get {  return CommonViewModel.GetControlData<ToolsComputeStatisticsCommand,MenuItemData>("Compute Statistics"); }
        }

        public static ControlData UpdateProject
        {
            get { return CommonViewModel.GetControlData<ProjectRunDiffCommand, MenuItemData>("Update Project"); }
        }

        public static ControlData SaveForReview
        {
            get { return CommonViewModel.GetControlData<FileSendForReviewCommand, MenuItemData>("Save for review"); }
        }

        public static ControlData ProjectProperties { get { return CommonViewModel.GetControlData<ProjectPropertiesCommand, MenuItemData>("Project Properties"); } }

        public static ControlData ProjectChangeLanguages
        {
            get { return CommonViewModel.GetControlData<ProjectChangeLanguagesCommand, MenuItemData>("Change Languages");}
        }
         
        public static ControlData Edit
        {
            // This uses the text-only overload, with no command or control kind. View, Pane,
            // Resources, Preview and the Tools-related group entries further down use the same
            // form.
            get { return CommonViewModel.GetControlData("Edit"); }
        }

        public static ControlData UndoRedo
        {
            get { return CommonViewModel.GetControlData("Undo Redo"); }
        }

        public static ControlData TorbeTra
        {
            get
            {
                // NavigateMelneRelCommand is given here without a control kind. MelneRel below
                // passes the same command with ButtonData, so the two differ only in overload and
                // text.
                return CommonViewModel.GetControlData<NavigateMelneRelCommand>("TorbeTra");
            }
        }
        
        public static ControlData Translate
        {
            get { return CommonViewModel.GetControlData("Translate"); }
        }

        public static ControlData TranslationMemory
        {
            // EditDatabaseCommand also backs EditTranslationMemory and EditTranslationMemoryCon.
            // This is the only one of the three that passes no control kind.
            get { return CommonViewModel.GetControlData<EditDatabaseCommand>("Translation Memory"); }
        }

        public static ControlData UtilizeTranslationMemory
        {
            // This shares ToolsSuggestProjectStringsCommand with ApplyTM, which adds MenuItemData
            // and a different text.
            get {return CommonViewModel.GetControlData<ToolsSuggestProjectStringsCommand>("Utilize TM"); }
        }

        public static ControlData TMX
        {
            // This shares ToolsImportTMXCommand with ImportTMX, which is the MenuItemData form of
            // the same command.
            get {return CommonViewModel.GetControlData<ToolsImportTMXCommand>("TMX"); }
        }

        public static ControlData MelneRel
        {
            get { return CommonViewModel.GetControlData<NavigateMelneRelCommand, ButtonData>("MelneRel"); }
        }

        public static ControlData Translation
        {
            get
            {
                // EditInsertTranslationMoveDownCommand appears again in ConfirmTranslation as a
                // MenuItemData entry.
                return CommonViewModel.GetControlData<EditInsertTranslationMoveDownCommand>("Translation");
            }
        }

        public static ControlData Segment
        {
            // EditCopySourceCommand is reused by RevertSource with MenuItemData and a different
            // text.
            get { return CommonViewModel.GetControlData<EditCopySourceCommand>("Segment"); }
        }

        public static ControlData AddTerms
        {
            // The plural AddTerms and the singular AddTerm below both use
            // ToolsUploadTermbaseTermCommand. They differ only in overload and text.
            get {return CommonViewModel.GetControlData<ToolsUploadTermbaseTermCommand>("Add Terms"); }
        }

        public static ControlData Bundle
        {
            // FileCreateBundleCommand is also used by CreateBundle, which passes MenuItemData and
            // two strings.
            get { return CommonViewModel.GetControlData<FileCreateBundleCommand>("Bundle"); }
        }

        public static ControlData EditTranslationMemory
        {
            // This is the only SplitMenuItemData entry here. The second string is a shortened
            // text, "Edit TM" against "Edit Translation Memory".
            get { return CommonViewModel.GetControlData<EditDatabaseCommand, SplitMenuItemData>("Edit Translation Memory", "Edit TM"); }

        }

        /// <summary>
        /// Unlike the properties, this takes arguments, so one entry can be built per connection.
        /// dbName fills the first string slot, and connection.ToString() fills the second, where
        /// other members put a short text. A null connection throws NullReferenceException before
        /// GetControlData is reached. Nothing is cached here, so two calls with the same arguments
        /// make two GetControlData calls.
        /// </summary>
        public static ControlData EditTranslationMemoryCon(IUrl connection, string dbName)
        {
            return CommonViewModel.GetControlData<EditDatabaseCommand, MenuItemData>(dbName, connection.ToString());
        }

        public static ControlData InstallTranslationMemory
        {
            // This entry and the next two follow one pattern: a long text and a short one ("Create
            // TM", "Server TM", "Local TM"). Each uses a different command type.
            get { return CommonViewModel.GetControlData<CreateTranslationMemoryCommand, MenuItemData>("Create Translation Memory", "Create TM"); }
        }

        public static ControlData InstallTranslationMemoryServer
        {
            get { return CommonViewModel.GetControlData<ToolsInstallServerTranslationMemoryCommand, MenuItemData>("Create Server Translation Memory", "Server TM"); }
        }

        public static ControlData InstallTranslationMemoryLocal
        {
            get { return CommonViewModel.GetControlData<ToolsCreateLocalTranslationMemoryCommand, MenuItemData>("Create Local Translation Memory", "Local TM"); }
        }

        public static ControlData ChooseTranslationMemory
        {
            get { return CommonViewModel.GetControlData<ToolsPickProviderCommand,MenuItemData>("Choose Translation Memory", "Choose TM"); }
        }

        public static ControlData ApplyTM {
            // This is the MenuItemData twin of UtilizeTranslationMemory, on the same
            // ToolsSuggestProjectStringsCommand.
            get { return CommonViewModel.GetControlData<ToolsSuggestProjectStringsCommand,MenuItemData>("Apply TM to Project"); }
        }

        public static ControlData UploadSelected {
            get { return CommonViewModel.GetControlData<ToolsUploadStringsCommand,MenuItemData>("Upload Selected"); }
        }

        public static ControlData ImportTMX {
            get { return CommonViewModel.GetControlData<ToolsImportTMXCommand,MenuItemData>("Import TMX"); }
        }

        public static ControlData ExportTMX {
            get { return CommonViewModel.GetControlData<ToolsExportTMXCommand,MenuItemData>("Export TMX"); }
        }

        public static ControlData ConfirmTranslation
        {
            // The three navigation entries map to different commands. Confirm uses MoveDown, "next
            // segment" uses MoveNext and "previous segment" uses MoveUp.
            get { return CommonViewModel.GetControlData<EditInsertTranslationMoveDownCommand, MenuItemData>("Confirm Translation"); }
        }
        public static ControlData MoveToNextSegment
        {
            get {
                return CommonViewModel.GetControlData<EditInsertTranslationMoveNextCommand, MenuItemData>("Move to next segment"); }
        }
        public static ControlData MoveToPreviousSegment
        {
            get {
                return CommonViewModel.GetControlData<EditInsertTranslationMoveUpCommand, MenuItemData>("Move to previous segment"); }
        }

        public static ControlData AddTerm
        {
            get { return CommonViewModel.GetControlData<ToolsUploadTermbaseTermCommand, MenuItemData>("Add Term"); }
        }

        public static ControlData QuickAddTerm
        {
            get
            {
                // This uses a separate command from AddTerm, ToolsQuickAddTermbaseTermsCommand,
                // although both are MenuItemData entries.
                return CommonViewModel.GetControlData<ToolsQuickAddTermbaseTermsCommand, MenuItemData>("Quick Add Term");
            }
        }

        /// <summary>
        /// The member names do not match the texts passed. AddTagsFromSource passes "Add Next Tag"
        /// and AddNumbersFromSource passes "Add Next Number", so search by text and by member name
        /// separately.
        /// </summary>
        public static ControlData AddTagsFromSource { get { return CommonViewModel.GetControlData<EditRetrieveTagCommand,MenuItemData>("Add Next Tag"); } }
        public static ControlData AddNumbersFromSource {get {return CommonViewModel.GetControlData<EditRetrieveNumberCommand,MenuItemData>("Add Next Number");}}
        public static ControlData ClearTargetSegment {get {return CommonViewModel.GetControlData<EditClearTargetSegmentCommand,MenuItemData>("Clear Target Segment");}}
        public static ControlData RevertSource {get {return CommonViewModel.GetControlData<EditCopySourceCommand,MenuItemData>("Revert Source to Original");}}
        /// <summary>
        /// The command type is written with its full TELTATRO.AppKit namespace. That binds it to
        /// the AppKit type even if CoreKit or RibbonKit declared a type of the same name.
        /// </summary>
        public static ControlData DeleteRow {get {return CommonViewModel.GetControlData<TELTATRO.AppKit.EditDeleteRowCommand,MenuItemData>("Delete Row"); }}

        public static ControlData CreateBundle
        {
            get { return CommonViewModel.GetControlData<FileCreateBundleCommand, MenuItemData> ("Create a bundle","Create Bundle");}
        }

        public static ControlData MergeBundle
        {
            get { return  CommonViewModel.GetControlData<FileMergeBundleCommand,MenuItemData> ("Merge a bundle","Merge Bundle");}
        }

        /// <summary>
        /// These four and the Tool, Segmentation, Manage, Launch and Option entries below all use
        /// the text-only overload, with no command.
        /// </summary>
        public static ControlData View { get {return CommonViewModel.GetControlData("View"); } }
        public static ControlData Pane { get {return CommonViewModel.GetControlData("Pane"); } }
        public static ControlData Resources { get {return CommonViewModel.GetControlData("Resources"); } }
        public static ControlData Preview { get {return CommonViewModel.GetControlData("Preview"); } }

        public static ControlData FileListPane
        {
            get { return CommonViewModel.GetControlData<ViewOpenFileListCommand,MenuItemData>("File List");}
        }
        
        public static ControlData TermbasePane
        {
            get { return CommonViewModel.GetControlData<ViewOpenTermbasePaneCommand,MenuItemData>("Termbase Pane"); }
        }

        public static ControlData ConcordancePane { get { return CommonViewModel.GetControlData<ViewOpenConcordancePaneCommand,MenuItemData>("Concordance Search Pane"); } }
        public static ControlData SwitchToPreviewMode{ get {return CommonViewModel.GetControlData<ViewTogglePreviewModeCommand,MenuItemData>("Switch to Preview Mode"); }}

        /// <summary>
        /// The member is named Tool but passes "Tools" as its text.
        /// </summary>
        public static ControlData Tool {get{ return CommonViewModel.GetControlData("Tools"); } }
        public static ControlData Segmentation { get {return CommonViewModel.GetControlData("Segmentation"); } }
        public static ControlData Manage { get {return CommonViewModel.GetControlData("Manage"); } }
        public static ControlData Launch { get {return CommonViewModel.GetControlData("Launch"); } }
        public static ControlData Option { get {return CommonViewModel.GetControlData("Option"); } }

        public static ControlData SRXEditor
        {
            // This entry and ManageTermbases are the only entries after MelneRel to use ButtonData
            // rather than MenuItemData.
            get{ return CommonViewModel.GetControlData<ToolsSegmentationRuleEditorCommand, ButtonData>("Segmentation Rules Editor"); }
        }

        public static ControlData ManageTermbases
        {
            get { return CommonViewModel.GetControlData<ToolsManageTermbasesCommand, ButtonData>("Manage Termbases"); }
        }

        public static ControlData TorbetraAlign
        {
            // As with DeleteRow, the command type is namespace-qualified to AppKit.
            get {return CommonViewModel.GetControlData<TELTATRO.AppKit.ToolsLaunchAlignCommand,MenuItemData>("TorbeTra Align"); }
        }

        public static ControlData ReplaceBackgroundImage
        {
            get {return CommonViewModel.GetControlData<FileReplaceBackgroundImageCommand,MenuItemData>("Replace Background"); }
        }

        public static ControlData CopyCorrectedToTarget
        {
            // The text "Copy fixed source" differs from the command name
            // FileCopyCorrectedToTargetCommand. Keep that in mind when matching UI text to
            // commands.
            get { return CommonViewModel.GetControlData<FileCopyCorrectedToTargetCommand,MenuItemData>("Copy fixed source"); }
        }

        public static ControlData JoinSegments
        {
            get {return CommonViewModel.GetControlData<EditJoinSegmentsCommand,MenuItemData>("Join Segments"); }
        }

        public static ControlData RetrieveSuggestion
        {
            get {return CommonViewModel.GetControlData<EditRetrieveSuggestionCommand, MenuItemData>("Retrieve Suggestion"); }
        }

        public static ControlData RetrieveTermbaseTerm
        {
            get {return CommonViewModel.GetControlData<EditRetrieveTermbaseTermCommand,MenuItemData>("Retrieve Term"); }
        }

        public static ControlData SplitSegment
        {
            get {return CommonViewModel.GetControlData<EditSplitSegmentCommand,MenuItemData>("Split Segment"); }
        }

        public static ControlData TranslateSelection
        {
            get {return CommonViewModel.GetControlData<EditTranslateSelectionCommand,MenuItemData>("Translate Selection"); }
        }

        public static ControlData AddTranslationNote
        {
            get {return CommonViewModel.GetControlData<EditAddTranslationNoteCommand,MenuItemData>("Add a note to this segment "); }
        }

        public static ControlData ExportTBX
        {
            get { return CommonViewModel.GetControlData<ToolsExportTBXCommand, MenuItemData>("Export TBX-Basic"); }
        }

        public static ControlData ImportTBX
        {
            get { return CommonViewModel.GetControlData<ToolsImportTBXCommand, MenuItemData>("Import TBX-Basic"); }
        }

        public static ControlData SuggestStrings
        {
            // The text "Leverage TM" differs from the member name SuggestStrings.
            get { return CommonViewModel.GetControlData<ToolsSuggestStringsCommand, MenuItemData>("Leverage TM"); }
        }

        public static ControlData UpdateDatabase
        {
            // This entry and the three that follow pass an empty string where other members pass
            // their text. Whatever GetControlData does with that value applies alike to all four.
            get { return CommonViewModel.GetControlData<ToolsUpdateDatabaseCommand, MenuItemData>("");}
        }

        public static ControlData UploadAllStrings
        {
            get { return CommonViewModel.GetControlData<ToolsUploadAllStringsCommand, MenuItemData>("");}
        }

        public static ControlData UploadProjectStrings
        {
            get { return CommonViewModel.GetControlData<ToolsUploadProjectStringsCommand, MenuItemData>("");}
        }

        public static ControlData VerifyStrings
        {
            get { return CommonViewModel.GetControlData<ToolsVerifyStringsCommand, MenuItemData>("");}
        }
    }
}
