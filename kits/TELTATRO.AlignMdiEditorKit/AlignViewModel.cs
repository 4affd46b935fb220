/*
 * Exposes the align editor's ribbon and menu entries as static properties, each resolved by label
 * through CommonViewModel.GetControlData on every read, since no getter stores its result. Entries
 * that run an action pair a command type with MenuItemData, while label-only entries such as Edit,
 * View or Tools take no type arguments.
 */
using TELTATRO.AlignMdiEditorApi;
using TELTATRO.AppKit;
using TELTATRO.RibbonKit;
using TELTATRO.LingoMdiEditorApi;

namespace TELTATRO.AlignMdiEditorKit
{
    public static class AlignViewModel
    {
        public static ControlData NewProject
        {
            get { return CommonViewModel.GetControlData<FileAlignProjectCommand, MenuItemData>("New Align Project"); }
        }

        /// <summary>
        /// The control is looked up under the label "Export" but is bound to
        /// FileSetStartUpFileCommand, so renaming either side breaks that pairing.
        /// </summary>
        public static ControlData StartUpFile { get { return CommonViewModel.GetControlData<FileSetStartUpFileCommand, MenuItemData>("Export"); } }

        /// <summary>
        /// Label-only overload, so no command type is attached to this entry.
        /// </summary>
        public static ControlData Edit { get { return CommonViewModel.GetControlData("Edit"); } }

        public static ControlData UndoRedo { get { return CommonViewModel.GetControlData("Undo Redo"); } }

        public static ControlData Translate { get { return CommonViewModel.GetControlData("Translate"); } }

        public static ControlData TranslationMemory { get { return CommonViewModel.GetControlData("Translation Memory"); } }

        public static ControlData ChooseTranslationMemory
        {
            // Uses the overload taking two strings, passing the same "Choose TM" text to both.
            get { return CommonViewModel.GetControlData<ToolsPickProviderCommand, MenuItemData>("Choose TM", "Choose TM"); }
        }

        public static ControlData UploadSelected
        {
            get { return CommonViewModel.GetControlData<ToolsUploadStringsCommand, MenuItemData>("Upload Selected"); }
        }

        public static ControlData UploadThisFile
        {
            get { return CommonViewModel.GetControlData<ToolsUploadAllStringsCommand, MenuItemData>("Upload this file"); }
        }

        public static ControlData View { get { return CommonViewModel.GetControlData("View"); } }

        public static ControlData PaneControl { get { return CommonViewModel.GetControlData("Pane"); } }

        public static ControlData FileMap
        {
            get { return CommonViewModel.GetControlData<ViewOpenFileMapCommand, MenuItemData>("File Map"); }
        }

        public static ControlData Tool { get { return CommonViewModel.GetControlData("Tools"); } }

        /// <summary>
        /// Resolved under the label "Control" rather than the property name.
        /// </summary>
        public static ControlData ToolControl { get { return CommonViewModel.GetControlData("Control"); } }
    }
}
