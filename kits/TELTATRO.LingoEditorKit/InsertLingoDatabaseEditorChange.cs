/*
 * An undoable change that adds one translation unit to the segment table of the editor that
 * started the operation. Do appends the unit, and Undo removes that same instance.
 */
using System.Collections.Generic;

using TELTATRO.AppKit;
using TELTATRO.LingoTranslationMemoryInterfaceKit;

namespace TELTATRO.LingoEditorKit
{
    public class InsertLingoDatabaseEditorChange : Change
    {
        private TranslationUnit mUnit;
        public InsertLingoDatabaseEditorChange(TranslationUnit unit)
        {
            mUnit = unit;
        }

        public override void Do()
        {
            // Do and Undo each look up the editor from the operation's originator when they run,
            // rather than keeping a reference to it.
            LingoDatabaseEditor dbEditor = Operation.Originator as LingoDatabaseEditor;
            
            dbEditor.SegmentTable.TranslationUnits.Add(mUnit);
        }

        public override void Undo()
        {
            LingoDatabaseEditor dbEditor = Operation.Originator as LingoDatabaseEditor;
            
            dbEditor.SegmentTable.TranslationUnits.Remove(mUnit);
        }
    }
}
